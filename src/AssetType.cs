/// <summary>
/// 资源类型
/// </summary>
public enum AssetType
{
    None,
    Texture,
    GameObjct,
    AudioClip,
    Mesh,
    AnimationClip,
    Material,
    Shader,
    /// <summary>
    /// File gives bytes and Data gives text, both read straight from disk.
    /// </summary>
    File,
    Data,
}
