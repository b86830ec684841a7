using UnityEngine.UI;

/// <summary>
/// 扩展的 ScrollRect，EventTriggerDragListener 把拖动转给它
/// </summary>
public class UGUIScrollRect : ScrollRect
{
}
