/*
 * Holds a serialized list of path entries, each naming its assets with their bundle and type.
 * After Init has indexed the list, entries are looked up by path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DependSingle
{
    public AssetType Type;
    public string AssetBundleName = string.Empty;
    public string AssetName = string.Empty;
}

[Serializable]
public class DependInfo
{
    public string Path = string.Empty;
    public List<DependSingle> AssetsList = new List<DependSingle>();
}

[Serializable]
public class DependScripteObjcet : ScriptableObject
{
    public List<DependInfo> InfoList = new List<DependInfo>();
    private readonly Dictionary<string, DependInfo> infoDic = new Dictionary<string, DependInfo>();
    /// <summary>
    /// Must run before Find. When a Path repeats, the later entry overwrites the earlier one in the
    /// index.
    /// </summary>
    public void Init()
    {
        for (var i = 0; i < InfoList.Count; i++)
            infoDic[InfoList[i].Path] = InfoList[i];
    }
    
    public DependInfo Find(string path)
    {
        DependInfo result = null;
        if (infoDic.TryGetValue(path,out result))
        {
            
        }
        // Returns null and logs an error when the path was not indexed.
        if (result == null)
        {
            Debug.LogError("没有发现加载的依赖关系");
        }
        return result;
    }
}
