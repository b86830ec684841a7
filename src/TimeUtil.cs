/// <summary>
/// 时间工具（注册给 Lua）
/// </summary>
public static class TimeUtil
{
}
