/*
 * Day picker driven by vertical drags. t1, t2 and t3 hold three consecutive days, with t2 as the
 * selection, and each drag step shifts this window by one day, wrapping at the month's length. The
 * month and year that set that length come from monthnum and yearnum: Start copies them from
 * MonthUI and YearUI, and those pickers update them on their own drags. After each drag the labels
 * are refreshed, and DateAction, if set, receives the date string and the Util.GetAge result.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Com.Game.Utils;

public class DayUI : DateBaseUI,IBeginDragHandler,IDragHandler
{
    /// <summary>
    /// Opaque colour for the middle label; mohu has alpha 125 and goes on the two outer labels.
    /// </summary>
    private Color black = new Color32(1,1,1,255);
	private Color mohu = new Color32(1,1,1,125);
	public static DayUI instance;
    public int yearnum;      //记录所选取年
    public int monthnum;      //记录所选取月
    /// <summary>
    /// Pixel distance the pointer must move vertically before the day changes by one.
    /// </summary>
    public int touchinterval = 10;    //触摸滑动间隔(防止连续触摸)
	/// <summary>
	/// Publishes the static instance that MonthUI and YearUI write to; if several DayUI objects
	/// wake, the last one is used.
	/// </summary>
	void Awake () {
		t1 = 1;			//attention date modified in one frame
		t2 = 2;
		t3 = 3;
		instance = this;
	}
	// Use this for initialization
	void Start () {
        text1.color = mohu;
        text2.color = black;
        text3.color = mohu;
        ShowDayNum();
        // Relies on YearUI and MonthUI having run Awake, which sets their instance fields.
        yearnum = YearUI.instance.t2;
        monthnum = MonthUI.instance.t2;
    }

	/// <summary>
	/// The loop body resets t3 to 1, so it runs at most once; for example, the window 29,30,31
	/// shifted to 30,31,32 becomes 30,31,1.
	/// </summary>
	void ThirtyOneDayAdd()
	{
		while(t3 >= 32)
		{
			t1 = 30;
			t2 = 31;
			t3 = 1;
		}
	}

	void ThirtyDayAdd()
	{
		while(t3 >= 31)
		{
			t1 = 29;
			t2 = 30;
			t3 = 1;
		}
	}

    /// <summary>
    /// A shift down from 1,2,3 gives 0,1,2, which is rewritten to 31,1,2, so day 1 stays selected
    /// with 31 shown above it.
    /// </summary>
    void ThirtyOneDaySub()     //3、5、7、8、10、12月减法
    {
        while (t1 <= 0)
        {
            t1 = 31;
            t2 = 1;
            t3 = 2;
        }
    }

    void ThirtyDaySub()       //4、6、9、11月减法
    {
        while(t1 <= 0)
        {
            t1 = 30;
            t2 = 1;
            t3 = 2;
        }
    }

    /// <summary>
    /// Shifts the window up one day, then wraps according to the month. A monthnum outside 1 to 12,
    /// such as 0 before Start runs, skips wrapping, so t3 keeps growing.
    /// </summary>
    public void ChangeDayAdd()
    {
        t1 = t2;
        t2 = t3;
        t3 = t3 + 1;      // 注意上溢出
        switch (monthnum)
        {
            case 1:
                ThirtyOneDayAdd();
                break;
            case 2:
                // Gregorian leap rule; && binds tighter than ||, so 2000 and 2004 are leap years
                // and 1900 is not. February then wraps after 29 in a leap year and after 28
                // otherwise.
                if (yearnum % 4 == 0 && yearnum % 100 != 0 || yearnum % 400 == 0)
                {
                    while (t3 >= 30)
                    {
                        t1 = 28;
                        t2 = 29;
                        t3 = 1;
                    }
                }
                else
                {
                    while (t3 >= 29)
                    {
                        t1 = 27;
                        t2 = 28;
                        t3 = 1;
                    }
                }
                break;
            case 3:
                ThirtyOneDayAdd();
                break;
            case 4:
                ThirtyDayAdd();
                break;
            case 5:
                ThirtyOneDayAdd();
                break;
            case 6:
                ThirtyDayAdd();
                break;
            case 7:
                ThirtyOneDayAdd();
                break;
            case 8:
                ThirtyOneDayAdd();
                break;
            case 9:
                ThirtyDayAdd();
                break;
            case 10:
                ThirtyOneDayAdd();
                break;
            case 11:
                ThirtyDayAdd();
                break;
            case 12:
                ThirtyOneDayAdd();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Mirror of ChangeDayAdd: shifts the window down one day and wraps below 1 to the month's last
    /// day.
    /// </summary>
    void ChangeDaySub()
    {
        t3 = t2;
        t2 = t1;
        t1 = t1 - 1;             // 注意下溢出
        switch (monthnum)
        {
            case 1:
                ThirtyOneDaySub();   //31天减法
                break;
            case 2:
                if (yearnum % 4 == 0 && yearnum % 100 != 0 || yearnum % 400 == 0)     //28、29天减法
                {
                    while (t1 <= 0)
                    {
                        t1 = 29;
                        t2 = 1;
                        t3 = 2;
                    }
                }
                else
                {
                    while (t1 <= 0)
                    {
                        t1 = 28;
                        t2 = 1;
                        t3 = 2;
                    }
                }
                break;
            case 3:
                ThirtyOneDaySub();   //31天
                break;
            case 4:
                ThirtyDaySub();     //30天
                break;
            case 5:
                ThirtyOneDaySub();  //31天
                break;
            case 6:
                ThirtyDaySub();
                break;
            case 7:
                ThirtyOneDaySub();
                break;
            case 8:
                ThirtyOneDaySub();
                break;
            case 9:
                ThirtyDaySub();
                break;
            case 10:
                ThirtyOneDaySub();
                break;
            case 11:
                ThirtyDaySub();
                break;
            case 12:
                ThirtyOneDaySub();
                break;
            default:
                break;
        }
    }

	public void OnBeginDrag (PointerEventData eventData) {
		first = Input.mousePosition;
	}

    /// <summary>
    /// Uses Input.mousePosition rather than eventData. A downward move of at least touchinterval
    /// pixels steps back a day, and an upward move steps forward. Because first is moved to second
    /// after a step, each further touchinterval pixels gives another step, and only one branch can
    /// fire per call.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {

        second = Input.mousePosition;
        //如果上次位置-现在位置为正 则应该是从上往下滑 day-1
          if (first.y - second.y >= touchinterval)           //如果上次位置-现在位置为正 则应该是从上往下滑 day-1
         {
             ChangeDaySub();
             first = second;
         }

        //如果上次位置-现在位置为负 则应该是从下往上滑 day+1
        if (second.y - first.y >= touchinterval)
        {
            ChangeDayAdd();
            first = second;
        }
        ShowDayNum();
        if (DateAction != null)
        {
	        // Sends "year-month-day" built from the three pickers' middle values, plus Util.GetAge
	        // of the same date as a string.
	        DateAction(StringUtil.AppendFormat("{0}-{1}-{2}",YearUI.instance.t2,MonthUI.instance.t2,DayUI.instance.t2),Util.GetAge(YearUI.instance.t2,MonthUI.instance.t2,DayUI.instance.t2).ToString());
        }
    }
	// Update is called once per frame
	void Update () {
        // Every 60th frame the drag origin jumps to the last pointer position.
        if (Time.frameCount % 60 == 0)
        {
            first = second;
        }
	}
    /// <summary>
    /// MonthUI and YearUI call this after they reset this window.
    /// </summary>
    public void ShowDayNum()
    {
        text1.text = t1.ToString();
        text2.text = t2.ToString();
        text3.text = t3.ToString();
    }
}
