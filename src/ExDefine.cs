/// <summary>
/// Names of the events sent through DispatchManager.
/// </summary>
public static class ExDefine
{
    /// <summary>
    /// A video finished playing.
    /// </summary>
    public const string MSG_VIDEO_OVER = "MSG_VIDEO_OVER";
}
