/// <summary>
/// Another name of SDKManager.
/// </summary>
public static class SdkManager
{
    public static SDKManager Instance
    {
        get { return SDKManager.Instance; }
    }
}
