using UnityEngine;

/// <summary>
/// The program's start and the object the Lua coroutines run on: initializes the managers found in the scene.
/// </summary>
public class App : SingletonMono<App>
{
    private void Start()
    {
        MainThreadCallBackManger callBack = (MainThreadCallBackManger)FindObjectOfType(typeof(MainThreadCallBackManger));
        if (callBack != null)
        {
            callBack.Init();
        }
    }
}
