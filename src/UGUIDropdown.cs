using UnityEngine.UI;

/// <summary>
/// 扩展的下拉框（注册给 Lua）
/// </summary>
public class UGUIDropdown : Dropdown
{
}
