/// <summary>
/// Message hub registered for Lua; nothing calls members of it yet.
/// </summary>
public class MessageCenter
{
}
