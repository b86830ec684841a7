using System;
using System.Xml.Serialization;
using UnityEngine;
using XLua;
using Object = System.Object;
using UnityEngine.SceneManagement;

public partial class SpeedModularScoreCheck
{
    /// <summary>
    /// Exposed to Lua as an integer through the generated wrapper; no range is enforced here, so
    /// any int Lua passes is stored as is.
    /// </summary>
    public int CheckType
    {
        get { return checkType; }
        set { checkType = value; }
    }

    public int Speed
    {
        get { return speed; }
        set { speed = value; }
    }
}
