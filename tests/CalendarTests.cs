/*
 * Drives a CalendarPicker made of YearUI, MonthUI and DayUI wheels through simulated mouse drags.
 * Each test then checks the three texts each wheel shows, the picker's date string and the age
 * passed to its callback. Every test gets a fresh picker that is wired by field name and has run
 * one frame. The expected values imply a start at 2001-2-2, and each Drag step moves a wheel one
 * place.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CalendarTests
{
    YearUI m_Year;
    MonthUI m_Month;
    DayUI m_Day;
    CalendarPicker m_Picker;

    /// <summary>A picker with its three wheels (three Text children each), after their first frame.</summary>
    public CalendarTests()
    {
        UnityHost.Reset();
        GameObject root = new GameObject("Calendar");
        m_Year = Wheel<YearUI>(root);
        m_Month = Wheel<MonthUI>(root);
        m_Day = Wheel<DayUI>(root);
        m_Picker = root.AddComponent<CalendarPicker>();
        WidgetTests.SetField(m_Picker, "m_YearUI", m_Year);
        WidgetTests.SetField(m_Picker, "m_MouthUI", m_Month);
        WidgetTests.SetField(m_Picker, "m_DayUI", m_Day);
        UnityHost.Step();
    }

    static T Wheel<T>(GameObject root) where T : DateBaseUI
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(root.transform);
        T w = go.AddComponent<T>();
        w.text1 = WidgetTests.Child<Text>(go, "text1");
        w.text2 = WidgetTests.Child<Text>(go, "text2");
        w.text3 = WidgetTests.Child<Text>(go, "text3");
        return w;
    }

    /// <summary>Begins a drag, then moves the mouse by touchinterval once per step (up for +, down for -).</summary>
    static void Drag(DateBaseUI wheel, int steps)
    {
        PointerEventData e = new PointerEventData(null);
        Input.SetMousePosition(new Vector3(100, 300));
        ((IBeginDragHandler)wheel).OnBeginDrag(e);
        for (int i = 1; i <= Math.Abs(steps); i++)
        {
            Input.SetMousePosition(new Vector3(100, 300 + Math.Sign(steps) * 10 * i));
            ((IDragHandler)wheel).OnDrag(e);
        }
    }

    static string Shown(DateBaseUI w)
    {
        return w.text1.text + " " + w.text2.text + " " + w.text3.text;
    }

    [Fact]
    public void DraggingTheWheelsReportsTheDateAndAge()
    {
        string date = null, age = null;
        m_Picker.SetCallBackAction((d, a) => { date = d; age = a; });
        Drag(m_Day, 1);
        Assert.Equal("2001-2-3", date);
        DateTime t = DateTime.Today;
        // Age is the whole years since 2001-2-3, minus one while today is before 3 February; on
        // 2025-01-10 it is 2025 - 2001 - 1 = 23.
        Assert.Equal((t.Year - 2001 - (t < new DateTime(t.Year, 2, 3) ? 1 : 0)).ToString(), age);
        Drag(m_Month, 1);
        Drag(m_Year, -1);
        Assert.Equal("2000-3-3", date);
        Assert.Equal("2000-3-3", m_Picker.GetCalestr());
        Assert.Equal("1999 2000 2001", Shown(m_Year));
        Assert.Equal("2 3 4", Shown(m_Day));
    }

    [Fact]
    public void EachWheelStepsOncePerTouchIntervalOfOneDrag()
    {
        foreach (DateBaseUI wheel in new DateBaseUI[] { m_Year, m_Month, m_Day })
        {
            Input.SetMousePosition(new Vector3(100, 300));
            ((IBeginDragHandler)wheel).OnBeginDrag(new PointerEventData(null));
            // Twenty moves of 2 units total 40 units, so each wheel advances 4 places: the year
            // goes from 2001 to 2005, and the month and day go from 2 to 6.
            for (int y = 302; y <= 340; y += 2)
            {
                Input.SetMousePosition(new Vector3(100, y));
                ((IDragHandler)wheel).OnDrag(new PointerEventData(null));
            }
        }
        Assert.Equal("2004 2005 2006", Shown(m_Year));
        Assert.Equal("5 6 7", Shown(m_Month));
        Assert.Equal("5 6 7", Shown(m_Day));
    }

    /// <summary>
    /// A year step of -1 selects the leap year 2000, whose February has 29 days, and 0 keeps 2001
    /// with 28 days. 27 or 26 steps from day 2 reach the last day with 1 after it, and -1 reaches 1
    /// with the last day before it.
    /// </summary>
    [Theory]
    [InlineData(-1, 27, "28 29 1")]
    [InlineData(0, 26, "27 28 1")]
    [InlineData(-1, -1, "29 1 2")]
    [InlineData(0, -1, "28 1 2")]
    public void FebruaryDayWheelWrapsAtTheYearsLength(int yearSteps, int daySteps, string shown)
    {
        Drag(m_Year, yearSteps);
        Drag(m_Day, daySteps);
        Assert.Equal(shown, Shown(m_Day));
    }

    [Fact]
    public void MonthChangeResetsDaysPastTheNewMonth()
    {
        // January has 31 days, so 28 steps from day 2 reach 30. In February, 30 is past the end,
        // so the day is expected back at 2.
        Drag(m_Month, -1);
        Drag(m_Day, 28);
        Assert.Equal("29 30 31", Shown(m_Day));
        Drag(m_Month, 1);
        Assert.Equal("1 2 3", Shown(m_Day));
        Assert.Equal("2001-2-2", m_Picker.GetCalestr());
    }

    [Theory]
    [InlineData(-1, 27, 1)]
    [InlineData(0, 26, -1)]
    public void YearChangeResetsFebruaryDaysOfTheOtherLength(int yearSteps, int daySteps, int nextYearSteps)
    {
        // Each case ends on February's last day (29 in 2000, 28 in 2001) and then switches year.
        // The day is expected to reset even when 28 would still fit in 2000.
        Drag(m_Year, yearSteps);
        Drag(m_Day, daySteps);
        Drag(m_Year, nextYearSteps);
        Assert.Equal("1 2 3", Shown(m_Day));
    }

    [Fact]
    public void YearStopsAtTheCurrentYearAnd1996()
    {
        // Now.Year - 1990 steps from 2001 would pass the current year by 11, so the wheel must
        // stop there. -60 steps pass the low stop of 1996, yet 1995 still shows beside it.
        Drag(m_Year, DateTime.Now.Year - 1990);
        Assert.Equal(DateTime.Now.Year, m_Picker.GetYear());
        Drag(m_Year, -60);
        Assert.Equal(1996, m_Picker.GetYear());
        Assert.Equal("1995 1996 1997", Shown(m_Year));
    }
}
