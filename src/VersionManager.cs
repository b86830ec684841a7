/// <summary>
/// Version manager, a type registered for Lua.
/// </summary>
public class VersionManager
{
}
