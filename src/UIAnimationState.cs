/// <summary>
/// 界面打开/关闭动画
/// </summary>
public enum UIAnimationState
{
    Fade,
    Move,
}
