/// <summary>
/// Another name of ResourcesManager.
/// </summary>
public static class LoadManager
{
    public static ResourcesManager GetInstance()
    {
        return ResourcesManager.I;
    }
}
