/// <summary>
///  版本信息
/// </summary>
public class VersionInfo
{
    /// <summary>
    /// Each field starts empty or zero, except VerState, which takes its enum default.
    /// </summary>
    public string RelaPath = string.Empty;

    public string FileMd5 = string.Empty;

    public long FileSize = 0;

    public VersionState VerState;

}
