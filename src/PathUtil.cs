using System.Text.RegularExpressions;

/// <summary>
/// 路径工具
/// </summary>
public static class PathUtil
{
    /// <summary>
    /// 反斜杠换成正斜杠
    /// </summary>
    public static string ToForwardSlash(string path)
    {
        return path.Replace('\\', '/');
    }

    /// <summary>
    /// 连续的正斜杠合并成一个
    /// </summary>
    public static string ToSingleForwardSlash(string path)
    {
        return Regex.Replace(path, "/{2,}", "/");
    }
}
