/*
 * Month picker driven by vertical drags. t1, t2 and t3 show three consecutive months with t2
 * selected, wrapping from 12 to 1 and back. After each drag it stores the month in DayUI and
 * resets the day window to 1,2,3 when that window no longer fits the new month. It then redraws
 * the days and passes the date and the Util.GetAge result to DateAction.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Com.Game.Utils;

public class MonthUI : DateBaseUI,IBeginDragHandler,IDragHandler {

    private Color black = new Color32(1, 1, 1, 255);          
	private Color mohu = new Color32(1,1,1,125);
	public static MonthUI instance;
    public int touchinterval = 10;
    /// <summary>
    /// Starts with February selected and publishes the static instance that DayUI and YearUI read.
    /// </summary>
    void Awake () {
		t1 = 1;
		t2 =2;
		t3 =3;
		instance = this;
    }
	// Use this for initialization
	void Start () {
        text1.color = mohu;
        text2.color = black;
        text3.color = mohu;
        ShowMonthNum();
    }

    public void OnBeginDrag (PointerEventData eventData) {
        first = Input.mousePosition;
    }
    
    /// <summary>
    /// Same stepping as DayUI.OnDrag: every touchinterval pixels of vertical movement changes the
    /// month by one.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {

        second = Input.mousePosition;
        //如果上次位置-现在位置为正 则应该是从上往下滑 month-1
        if (first.y - second.y >= touchinterval)           //如果上次位置-现在位置为正 则应该是从上往下滑 month-1
        {
            ChangeMonthSub();
            first = second;
        }

        //如果上次位置-现在位置为负 则应该是从下往上滑 month+1
        if (second.y - first.y >= touchinterval)
        {
            ChangeMonthAdd();
            first = second;
        }
        ShowMonthNum();
        DayUI.instance.monthnum = t2;     //记录月份
        MonthToDay();                    //检查DayUI的日期是否溢出
        DayUI.instance.ShowDayNum();
        if (DateAction != null)
        {
	        DateAction(StringUtil.AppendFormat("{0}-{1}-{2}",YearUI.instance.t2,instance.t2,DayUI.instance.t2),Util.GetAge(YearUI.instance.t2,instance.t2,DayUI.instance.t2).ToString());
        }
    }
    // Update is called once per frame
    void Update () {
        if (Time.frameCount % 60 == 0)
        {
            first = second;
        }
    }
	/// <summary>
	/// 如果闰月则29天
	/// 否则28天
	/// 否则30天
	/// 否则31天
	/// </summary>
    void MonthToDay()            //月对日的影响
    {
        // For February the leap rule uses the selected year; for example, 29,30,1 is reset because
        // 30 exceeds the month even in a leap year.
        if (t2 == 2)        //2月     //2月29号天与非闰月28号天的区别
        {
            if (YearUI.instance.t2 % 4 == 0 && YearUI.instance.t2 % 100 != 0 || YearUI.instance.t2 % 400 == 0)
            {
                if (DayUI.instance.t1 >= 30 || DayUI.instance.t2 >= 30 || DayUI.instance.t3 >= 30)  //判断上次数据(避免溢出)
                {
                    SetDay();              //更改数据
                }
            }
            else 
            {
                if (DayUI.instance.t1 >= 29 || DayUI.instance.t2 >= 29 || DayUI.instance.t3 >= 29)
                {
                    SetDay();
                }      
            }

        }
        else if(t2 == 4 || t2 == 6 || t2 == 9 || t2 == 11)   //4 6 9 11月30号天与1 3 5 7 8 10 12月31号天的区别
        {
            if (DayUI.instance.t1 >= 31 || DayUI.instance.t2 >= 31 || DayUI.instance.t3 >= 31)
            {
                SetDay();
            }
            else if((DayUI.instance.t1 <= 29 && DayUI.instance.t2 == 1) || (DayUI.instance.t2 <= 29 && DayUI.instance.t3 == 1))
            {
                SetDay();
            }
        }
        else
        {
            // For 31-day months the wrap must come after 31: 30,1,2 and 29,30,1 are reset, while
            // 30,31,1 and 31,1,2 are kept.
            if ((DayUI.instance.t1 <= 30 && DayUI.instance.t2 == 1) || (DayUI.instance.t2 <= 30 && DayUI.instance.t3 == 1))
            {
                SetDay();
            }
        }
    }
    void SetDay()
    {
        DayUI.instance.t1 = 1;
        DayUI.instance.t2 = 2;
        DayUI.instance.t3 = 3;
    }
    
    void ChangeMonthAdd()
    {
        t1 = t2;
        t2 = t3;
        t3 = t3 + 1;    //考虑边界值    
        // The loop body sets t3 to 1, so it runs at most once: 11,12,13 becomes 11,12,1.
        while (t3 >= 13)
        {
            t1 = 11;
            t2 = 12;
            t3 = 1;
        }
    }

    void ChangeMonthSub()
    {
        t3 = t2;
        t2 = t1;
        t1 = t1 - 1;         //考虑边界值
        // Stepping down from 1,2,3 gives 0,1,2, which is rewritten to 12,1,2.
        while (t1 <= 0)
        {
            t1 = 12;
            t2 = 1;
            t3 = 2;
        }
    }

    void ShowMonthNum()
    {
        text1.text = t1.ToString();
        text2.text = t2.ToString();
        text3.text = t3.ToString();
    }
}
