/*
 * Shared fields for the date pickers: three values with their labels, drag start and end
 * positions, and a date callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DateBaseUI : MonoBehaviour {
	public Action<string, string> DateAction;
	public Text text1;
	public Text text2;
	public Text text3;
	public int t1;
	public int t2;
	public int t3;
	public Vector2 first = Vector2.zero;
	public Vector2 second = Vector2.zero;
}
