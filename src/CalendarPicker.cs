/*
 * Reads the selected date from the middle value of the year, month and day pickers, and lets
 * callers install one date callback on all three.
 */
using System;
using Com.Game.Utils;
using ProtoBuf;
using UnityEngine;

public class CalendarPicker : SingletonMono<CalendarPicker>
{
	[SerializeField] private DayUI m_DayUI;
	[SerializeField] private MonthUI m_MouthUI;
	[SerializeField] private YearUI m_YearUI;

	// Use this for initialization
	void Start () {
		
	}

	public int GetYear()
	{
		return m_YearUI.t2;
	}

	public int GetMounth()
	{
		return m_MouthUI.t2;
	}

	public int GetDay()
	{
		return m_DayUI.t2;
	}

	public string GetCalestr()
	{
		// Values are not zero-padded, so year 2001, month 2, day 5 gives "2001-2-5".
		return StringUtil.AppendFormat("{0}-{1}-{2}",GetYear(),GetMounth(),GetDay());
	}

	/// <summary>
	/// Assigns the same callback to every picker that is set, replacing any earlier one; null
	/// pickers are skipped.
	/// </summary>
	public void SetCallBackAction(Action<string,string> cb)
	{
		if (m_DayUI != null)
		{
			m_DayUI.DateAction = cb;
		}

		if (m_YearUI != null)
		{
			m_YearUI.DateAction = cb;
		}
		
		if (m_MouthUI != null)
		{
			m_MouthUI.DateAction = cb;
		}
	}
}
