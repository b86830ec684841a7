/*
 * Declares three base pieces: a serializable pairing of a name with a Unity object, a holder for
 * uint message identifiers, and the abstract controller contract. Controller subclasses implement
 * that contract to link a model with a view and to release assets.
 */
using System;
using UnityEngine;


/// <summary>
/// Unity can serialize this pair, so a list of named object references can be filled in the
/// inspector.
/// </summary>
[Serializable]
public class SerializeObject
{
    public string Name;
    public UnityEngine.Object Value;


}

public class MessegerID
{
    /// <summary>
    /// 准备登录游戏
    /// </summary>
    public const uint Login = 0u;
    public MessegerID()
    {
    }
}

// 控制器基类
public abstract class BaseController
{
    public string ABName = string.Empty;
    public string AssetName = string.Empty;
    public abstract void Init();
    public abstract void RegisterModel(BaseModle model);
    public abstract void RefreshModel(BaseModle model);
    public abstract void RegisterView(BaseView view);
    public abstract void UnregisterView();
    public abstract void Clear();
    public abstract void UnLoad();   // 资源等卸载

    protected BaseController ()
    {
    }

}
