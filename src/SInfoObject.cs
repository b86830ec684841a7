using System;
using UnityEngine;

/// <summary>
/// Plain serializable data with no logic, so Unity stores it inline in whatever asset or component
/// holds it.
/// </summary>
[Serializable]
public class SInfoObject
{
    /// <summary>
    /// 目标对象
    /// </summary>
    public UnityEngine.Object Object;

    /// <summary>
    /// 资源名称
    /// </summary>
    public string AssetName;

    /// <summary>
    /// 资源包名称
    /// </summary>
    public string BundleName;

    /// <summary>
    /// 资源类型
    /// </summary>
    public AssetType Type;

    /// <summary>
    /// Sprite对应的rect
    /// </summary>
    public Rect SpriteRect;

    /// <summary>
    /// Sprite对应的锚点
    /// </summary>
    public Vector2 SpritePivot;

    /// <summary>
    /// 九宫格的数据
    /// </summary>
    public Vector4 SpriteBorder;

    /// <summary>
    /// 是否是图集
    /// </summary>
    public bool IsAtlas;

    /// <summary>
    /// Sp名称，用于Editor快速访问
    /// </summary>
    public string SpName;
}
