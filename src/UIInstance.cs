/*
 * Serializable record of one UI entry: its Name, UIID value and IsCreate flag.
 */
using UnityEngine;

[System.Serializable]
public class UIInstance
{
    public string Name;
    public UIID ID;
    public bool IsCreate;
}
