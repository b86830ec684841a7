/// <summary>
/// Message hub, a type registered for Lua.
/// </summary>
public class MessageCenter
{
}
