using UnityEngine;

public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    public SingletonMono(){}
    public static T I
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null)
                {
                    Debug.LogWarning(typeof(T) + " is nothing");
                }
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        CheckInstance();
    }

    /// <summary>
    /// Returns true when this component is the cached instance. Otherwise it destroys only this
    /// component, not its GameObject, and returns false.
    /// </summary>
    protected bool CheckInstance()
    {
        if (this == I)
        {
            return true;
        }
        Destroy(this);
        return false;
    }

    /// <summary>
    /// Unlike I, this never searches the scene, so it returns false until some lookup has cached an
    /// instance.
    /// </summary>
    public static bool IsValid()
    {
        return instance != null;
    }
}
