/// <summary>
/// Download manager registered for Lua; nothing calls members of it yet.
/// </summary>
public class DownLoadManager
{
}
