/*
 * Wraps ResourcesManager loading as typed data; Init calls the empty LoadData.
 */
using UnityEngine;



public class DataMagager : Singleton<DataMagager>
{
    public void Init()
    {
        LoadData();
    }

    public void LoadData()
    {
    }




    public T GetData<T>(string path, string name)
    {
        T data = default(T);
        ResourcesManager.I.Load(path, name, (object _data) =>
        {
            data = (T)_data;
        },AssetType.Data, false, true, false);
        // Non-default only when Load invokes the callback before returning.
        return data;
    }
}
