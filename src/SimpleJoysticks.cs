/// <summary>
/// 注册给 Lua 的类型，代码未调用其成员
/// </summary>
public class SimpleJoysticks
{
}
