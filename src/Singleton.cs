/// <summary>
/// Lazily creates one shared T through its parameterless constructor on the first read of I.
/// </summary>
public class Singleton<T> where T :new()
{
    protected static T mInstance;
    public Singleton(){}
    public static T I
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new T();
            }
            return mInstance;
        }
    }
}
