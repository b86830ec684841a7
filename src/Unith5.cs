/// <summary>
/// Path helpers.
/// </summary>
public static class Unith5
{
    /// <summary>
    /// Backslashes become slashes and doubled slashes after the scheme collapse, e.g.
    /// "file:///C:\a//b" gives "file:///C:/a/b".
    /// </summary>
    public static string FormatPath(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return path;
        }
        path = path.Replace("\\", "/");
        int start = path.IndexOf("://");
        start = start < 0 ? 0 : start + 3;
        while (start < path.Length && path[start] == '/')
        {
            start++;
        }
        string head = path.Substring(0, start);
        string rest = path.Substring(start);
        while (rest.Contains("//"))
        {
            rest = rest.Replace("//", "/");
        }
        return head + rest;
    }
}
