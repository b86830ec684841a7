/// <summary>
/// 界面ID
/// </summary>
public enum UIID
{
    None,
    Login,
    Game,
    SelectMatch,
    MapEditor,
}
