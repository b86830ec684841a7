using UnityEngine.UI;

/// <summary>
/// 扩展的输入框（注册给 Lua）
/// </summary>
public class UGUIInputField : InputField
{
}
