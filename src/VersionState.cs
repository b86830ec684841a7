/// <summary>
/// 版本文件状态
/// </summary>
public enum VersionState
{
}
