/*
 * Formats like string.Format through a reusable StringBuilder for each thread. Because the field
 * is ThreadStatic, the builder is created lazily on each thread and cleared before each use.
 */
using System.Text;

/// <summary>
/// 字符串工具
/// </summary>
public static class StringUtil
{
    [System.ThreadStatic]
    private static StringBuilder m_Builder;

    /// <summary>
    /// 按 string.Format 的规则格式化，复用同一个 StringBuilder
    /// </summary>
    public static string AppendFormat(string format, params object[] args)
    {
        if (m_Builder == null)
        {
            m_Builder = new StringBuilder();
        }
        m_Builder.Length = 0;
        return m_Builder.AppendFormat(format, args).ToString();
    }
}

namespace Com.Game.Utils
{
}
