/// <summary>
/// Download manager, a type registered for Lua.
/// </summary>
public class DownLoadManager
{
}
