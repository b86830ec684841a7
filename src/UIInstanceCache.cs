/*
 * ScriptableObject asset holding LangSettingindex and a list of UIInstance entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UIInstanceCache : ScriptableObject
{
    public int LangSettingindex;
    public List<UIInstance> UIList = new List<UIInstance>();
}
