using System;
using UnityEngine;

public class SelectObject
{
    /// <summary>
    /// Receives a camera, a tag and a callback for a picked object.
    /// </summary>
    public void Init(Camera cam , string tag, Action<GameObject> cb)
    {
        
    }

    /// <summary>
    /// Takes no arguments.
    /// </summary>
    public void ResetPos()
    {
       
    }
}
