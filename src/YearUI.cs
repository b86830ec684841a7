/*
 * Year picker driven by vertical drags. t1, t2 and t3 show three consecutive years with t2
 * selected, bounded at both ends. After each drag it stores the year in DayUI and resets the day
 * window when a February date no longer fits. It then redraws the days and passes the date and the
 * Util.GetAge result to DateAction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Com.Game.Utils;

public class YearUI : DateBaseUI,IBeginDragHandler,IDragHandler {
    private Color black = new Color32(1, 1, 1, 255);
	private Color mohu = new Color32(1,1,1,125);
	public static YearUI instance;
    public int touchinterval = 10;
	/// <summary>
	/// Starts at 2000, 2001, 2002 and publishes the static instance that the other pickers read.
	/// </summary>
	void Awake () {
		t1 = 2000;
		t2 =2001;
		t3 =2002;
		instance = this;
	}
	// Use this for initialization
	void Start () {
        text1.color = mohu;
        text2.color = black;
        text3.color = mohu;
        ShowYearNum();
    }

    public void OnBeginDrag (PointerEventData eventData) {
		first = Input.mousePosition;
	}

	public void OnDrag (PointerEventData eventData) {
		second = Input.mousePosition;
		//如果上次位置-现在位置为正 则应该是从上往下滑 year-1
		if (first.y - second.y >= touchinterval)           //如果上次位置-现在位置为正 则应该是从上往下滑 year-1
        {
            ChangeYearSub();
            first = second;
        }

		//如果上次位置-现在位置为负 则应该是从下往上滑 year+1
		if (second.y - first.y >= touchinterval)
        {
            ChangeYearAdd();
            first = second;
         }

        ShowYearNum();
        DayUI.instance.yearnum = t2;     //年计入
        YearToDay();                    //年对日的影响
        DayUI.instance.ShowDayNum();
        if (DateAction != null)
        {
	        DateAction(StringUtil.AppendFormat("{0}-{1}-{2}",instance.t2,MonthUI.instance.t2,DayUI.instance.t2),Util.GetAge(instance.t2,MonthUI.instance.t2,DayUI.instance.t2).ToString());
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
/// 年代上年份属性判断
/// </summary>
    void YearToDay()
    {
        if (MonthUI.instance.t2 == 2)
        {
            if (t2 % 4 == 0 && t2 % 100 != 0 || t2 % 400 == 0)  //2月29天
            {
                if (DayUI.instance.t1 >= 30 || DayUI.instance.t2 >= 30 || DayUI.instance.t3 >= 30)//考虑边界值
                {
                    SetDay();
                }
                else if((DayUI.instance.t1 == 28 && DayUI.instance.t2 == 1) || (DayUI.instance.t2 == 28 && DayUI.instance.t3 == 1)){
                    SetDay();
                }
            }
            else                                            //2月28天
            {
                // In a common year any day of 29 or more resets the window; for example, 28,29,1
                // is reset after moving away from 2000.
                if (DayUI.instance.t1 >= 29 || DayUI.instance.t2 >= 29 || DayUI.instance.t3 >= 29)
                {
                    SetDay();
                }
            }
        }
    
    }

    void SetDay()
    {
        DayUI.instance.t1 = 1;
        DayUI.instance.t2 = 2;
        DayUI.instance.t3 = 3;
    }
    
    void ChangeYearAdd()
    {
    	// The check is on t3 before the shift, so t3 can reach one past the current year and t2
    	// can reach the current year.
    	if (t3 > DateTime.Now.Year)
    	{
    		return;
    	}
        t1 = t2;
        t2 = t3;
        t3 = t3 + 1;
    }

    void ChangeYearSub()
    {
    	// A t1 equal to 1996 still steps down, so the lowest window is 1995,1996,1997.
    	if (t1 < 1996)
    	{
    		return;
    	}
        t3 = t2;
        t2 = t1;
        t1 = t1 - 1;
    }

    void ShowYearNum()
    {
        text1.text = t1.ToString();
        text2.text = t2.ToString();
        text3.text = t3.ToString();
    }
}
