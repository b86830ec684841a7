/*
 * Serializable pair linking a UI Text component with a string key.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LangClass
{
    public Text Text;
    public string Key;
}
