using UnityEngine;

/// <summary>
/// The program's start and the object the Lua coroutines run on: initializes the managers found in the scene.
/// </summary>
public class App : SingletonMono<App>
{
    private void Start()
    {
        ResourcesManager resources = FindObjectOfType<ResourcesManager>();
        if (resources != null)
        {
            resources.Init();
        }
        UIManager ui = FindObjectOfType<UIManager>();
        if (ui != null)
        {
            ui.Init();
        }
        SoundManager sound = FindObjectOfType<SoundManager>();
        if (sound != null)
        {
            sound.Init();
        }
    }
}
