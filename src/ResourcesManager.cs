using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Loads assets from Resources or asset bundles (GameSettingUtil.IsAssetBundle), data and files from
/// disk, and net images into RawImages with a memory and a disk cache.
/// </summary>
public class ResourcesManager : SingletonMono<ResourcesManager>
{
    /// <summary>
    /// Assets PreLoad loads; Init prepares it.
    /// </summary>
    public DependScripteObjcet PreLoadList;
    private string m_ResLocalPath;
    private string m_ResSyncPath;
    private readonly Dictionary<string, AssetBundle> m_Bundles = new Dictionary<string, AssetBundle>();
    private readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
    private readonly Dictionary<string, Texture2D> m_NetTextures = new Dictionary<string, Texture2D>();
    private readonly Dictionary<string, int> m_NetSizes = new Dictionary<string, int>();
    private readonly HashSet<Texture> m_NetLoaded = new HashSet<Texture>();

    /// <summary>
    /// Folder of the local resources and bundles (default dataPath/Res).
    /// </summary>
    public string ResLocalPath
    {
        get { return m_ResLocalPath ?? (m_ResLocalPath = Application.dataPath + "/Res"); }
        set { m_ResLocalPath = value; }
    }

    /// <summary>
    /// Folder of the resources and bundles got from the net, ending with "/" (default persistentDataPath/Res/).
    /// </summary>
    public string ResSyncPath
    {
        get { return m_ResSyncPath ?? (m_ResSyncPath = Application.persistentDataPath + "/Res/"); }
        set { m_ResSyncPath = value; }
    }

    /// <summary>
    /// Folder of the net image cache.
    /// </summary>
    public string NetCachePath
    {
        get { return Path.Combine(ResSyncPath, "NetTexture"); }
    }

    public void Init()
    {
        m_Assets.Clear();
        if (PreLoadList != null)
        {
            PreLoadList.Init();
        }
    }

    /// <summary>
    /// Loads every asset of PreLoadList into the cache; onProgress gets the loaded share (0..1).
    /// </summary>
    public void PreLoad(Action<float> onProgress = null, Action onLoad = null)
    {
        var list = new List<DependSingle>();
        if (PreLoadList != null)
        {
            foreach (var info in PreLoadList.InfoList)
            {
                list.AddRange(info.AssetsList);
            }
        }
        StartCoroutine(PreLoadRoutine(list, onProgress, onLoad));
    }

    private IEnumerator PreLoadRoutine(List<DependSingle> list, Action<float> onProgress, Action onLoad)
    {
        for (int i = 0; i < list.Count; i++)
        {
            yield return null;
            if (list[i].Type == AssetType.Data || list[i].Type == AssetType.File)
            {
                LoadFile(list[i].AssetBundleName, list[i].AssetName, list[i].Type, false, false);
            }
            else
            {
                LoadAssetNow(list[i].AssetBundleName, list[i].AssetName, GetSystemType(list[i].Type), false, false, false);
            }
            if (onProgress != null)
            {
                onProgress((i + 1f) / list.Count);
            }
        }
        if (list.Count == 0 && onProgress != null)
        {
            onProgress(1);
        }
        if (onLoad != null)
        {
            onLoad();
        }
    }

    /// <summary>
    /// Reads the bytes at path (a file path or URL) and hands them to callBack.
    /// </summary>
    public void WWWLoadStremFilebytes(string path, Action<byte[]> callBack)
    {
        StartCoroutine(ReadBytes(path, callBack));
    }

    private IEnumerator ReadBytes(string path, Action<byte[]> callBack)
    {
        WWW www = new WWW(path.Contains("://") ? path : "file://" + path);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("ResourcesManager: cannot read " + path + ": " + www.error);
            yield break;
        }
        if (callBack != null)
        {
            callBack(www.bytes);
        }
    }

    /// <summary>
    /// Gives callback the asset assetName of bundleName: Data as the file's text and File as its bytes
    /// (at once), other types from Resources or the bundle file (the next frame). isNet reads under
    /// ResSyncPath instead of ResLocalPath; isRemoveCache keeps no copy in the cache; isGlobalRemove
    /// unloads the bundle afterwards. A missing asset logs an error and callback is not called.
    /// </summary>
    public void Load(string bundleName, string assetName, Action<object> callback, AssetType assetType, bool isNet = false, bool isRemoveCache = false, bool isGlobalRemove = false)
    {
        if (assetType == AssetType.Data || assetType == AssetType.File)
        {
            object data = LoadFile(bundleName, assetName, assetType, isNet, isRemoveCache);
            if (data != null && callback != null)
            {
                callback(data);
            }
            return;
        }
        StartCoroutine(LoadRoutine(bundleName, assetName, callback, GetSystemType(assetType), isNet, isRemoveCache, isGlobalRemove));
    }

    private IEnumerator LoadRoutine(string bundleName, string assetName, Action<object> callback, Type type, bool isNet, bool isRemoveCache, bool isGlobalRemove)
    {
        yield return null;
        Object asset = LoadAssetNow(bundleName, assetName, type, isNet, isRemoveCache, isGlobalRemove);
        if (asset != null && callback != null)
        {
            callback(asset);
        }
    }

    /// <summary>
    /// Loads the asset at once from the bundle file (or Resources when bundles are off).
    /// </summary>
    public T LoadAbResSync<T>(string bundleName, string assetName) where T : Object
    {
        return LoadAssetNow(bundleName, assetName, typeof(T), false, false, false) as T;
    }

    private object LoadFile(string bundleName, string assetName, AssetType assetType, bool isNet, bool isRemoveCache)
    {
        string path = Path.Combine(Path.Combine(isNet ? ResSyncPath : ResLocalPath, bundleName ?? ""), assetName ?? "");
        if (!File.Exists(path))
        {
            Debug.LogError("ResourcesManager: no file " + path);
            return null;
        }
        if (assetType == AssetType.Data)
        {
            return File.ReadAllText(path);
        }
        return File.ReadAllBytes(path);
    }

    private Object LoadAssetNow(string bundleName, string assetName, Type type, bool isNet, bool isRemoveCache, bool isGlobalRemove)
    {
        bool fromBundle = GameSettingUtil.IsAssetBundle || isNet;
        string key = AssetKey(bundleName, assetName, isNet);
        Object asset;
        if (m_Assets.TryGetValue(key, out asset) && asset != null && type.IsInstanceOfType(asset))
        {
            return asset;
        }
        if (fromBundle)
        {
            string path = BundlePath(bundleName, isNet);
            AssetBundle bundle = GetBundle(path);
            if (bundle == null)
            {
                Debug.LogError("ResourcesManager: no asset bundle " + path);
                return null;
            }
            asset = bundle.LoadAsset(assetName, type);
            if (isGlobalRemove)
            {
                bundle.Unload(false);
                m_Bundles.Remove(path);
            }
        }
        else
        {
            asset = Resources.Load(bundleName + "/" + assetName, type);
        }
        if (asset == null)
        {
            Debug.LogError("ResourcesManager: no asset " + assetName + " in " + bundleName);
            return null;
        }
        if (!isRemoveCache)
        {
            m_Assets[key] = asset;
        }
        return asset;
    }

    private AssetBundle GetBundle(string path)
    {
        AssetBundle bundle;
        if (m_Bundles.TryGetValue(path, out bundle) && bundle != null)
        {
            return bundle;
        }
        bundle = AssetBundle.LoadFromFile(path);
        if (bundle != null)
        {
            m_Bundles[path] = bundle;
        }
        return bundle;
    }

    private string BundlePath(string bundleName, bool isNet)
    {
        return Path.Combine(isNet ? ResSyncPath : ResLocalPath, bundleName ?? "").Replace('\\', '/');
    }

    private static string AssetKey(string bundleName, string assetName, bool isNet)
    {
        return (isNet ? "net:" : "") + bundleName + "/" + assetName;
    }

    private static Type GetSystemType(AssetType assetType)
    {
        switch (assetType)
        {
            case AssetType.Texture: return typeof(Texture);
            case AssetType.GameObjct: return typeof(GameObject);
            case AssetType.AudioClip: return typeof(AudioClip);
            case AssetType.Mesh: return typeof(Mesh);
            case AssetType.AnimationClip: return typeof(AnimationClip);
            case AssetType.Material: return typeof(Material);
            case AssetType.Shader: return typeof(Shader);
            default: return typeof(Object);
        }
    }

    /// <summary>
    /// Drops the cached asset; isRemoveCache also unloads its bundle (isDelNet: the bundle under ResSyncPath).
    /// </summary>
    public void UnLoadAssetBundleAsset(string bundleName, string resName, bool isDelNet = false, bool isRemoveCache = false)
    {
        m_Assets.Remove(AssetKey(bundleName, resName, isDelNet));
        if (!isRemoveCache)
        {
            return;
        }
        string path = BundlePath(bundleName, isDelNet);
        AssetBundle bundle;
        if (m_Bundles.TryGetValue(path, out bundle))
        {
            if (bundle != null)
            {
                bundle.Unload(false);
            }
            m_Bundles.Remove(path);
        }
    }

    /// <summary>
    /// Drops every cached asset named assetName and unloads unused assets.
    /// </summary>
    public void UnloadResourcesAsset(string assetName)
    {
        foreach (var key in new List<string>(m_Assets.Keys))
        {
            if (key.EndsWith("/" + assetName))
            {
                m_Assets.Remove(key);
            }
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Unloads every bundle (AllUnLoad: with the assets loaded from them) and empties the cache.
    /// </summary>
    public void UnLoadForEveryObjct(bool AllUnLoad = false)
    {
        foreach (var bundle in m_Bundles.Values)
        {
            if (bundle != null)
            {
                bundle.Unload(AllUnLoad);
            }
        }
        m_Bundles.Clear();
        m_Assets.Clear();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Makes a texture from image bytes, shows it on raw (if any) and, when savePath is given, writes the
    /// bytes to that file.
    /// </summary>
    public Texture2D CreateTexture(RawImage raw, byte[] bytes, int width, int height, string savePath)
    {
        Texture2D tex = new Texture2D(Math.Max(width, 1), Math.Max(height, 1));
        if (!tex.LoadImage(bytes))
        {
            Destroy(tex);
            Debug.LogError("ResourcesManager: the bytes are no image");
            return null;
        }
        if (raw != null)
        {
            raw.texture = tex;
        }
        if (!string.IsNullOrEmpty(savePath))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(savePath));
            File.WriteAllBytes(savePath, bytes);
        }
        return tex;
    }

    /// <summary>
    /// Shows the image at url on raw: from memory (isCache), from the disk cache (isSave), else
    /// downloaded (and saved to disk with isSave). progressAction gets the percent, callbackAction the
    /// image's byte count, errorAction the error.
    /// </summary>
    public void LoadNetTextureFile(RawImage raw, string url, int width, int height, Action<string> errorAction = null, bool isCache = true, bool isSave = true, Action<int> progressAction = null, Action<int> callbackAction = null)
    {
        StartCoroutine(LoadNetTexture(raw, url, width, height, errorAction, isCache, isSave, progressAction, callbackAction));
    }

    private IEnumerator LoadNetTexture(RawImage raw, string url, int width, int height, Action<string> errorAction, bool isCache, bool isSave, Action<int> progressAction, Action<int> callbackAction)
    {
        if (string.IsNullOrEmpty(url))
        {
            Fail(errorAction, "empty url");
            yield break;
        }
        Texture2D tex;
        if (isCache && m_NetTextures.TryGetValue(url, out tex) && tex != null)
        {
            if (raw != null)
            {
                raw.texture = tex;
            }
            if (progressAction != null)
            {
                progressAction(100);
            }
            if (callbackAction != null)
            {
                callbackAction(m_NetSizes[url]);
            }
            yield break;
        }
        string cacheFile = CacheFile(url);
        byte[] bytes;
        if (isSave && File.Exists(cacheFile))
        {
            bytes = File.ReadAllBytes(cacheFile);
            cacheFile = null;
        }
        else
        {
            UnityWebRequest req = UnityWebRequest.Get(url);
            var op = req.SendWebRequest();
            int percent = -1;
            while (!op.isDone)
            {
                if (progressAction != null && percent != (int)(req.downloadProgress * 100))
                {
                    percent = (int)(req.downloadProgress * 100);
                    progressAction(percent);
                }
                yield return null;
            }
            if (req.isNetworkError || req.isHttpError)
            {
                Fail(errorAction, url + ": " + req.error);
                req.Dispose();
                yield break;
            }
            bytes = req.downloadHandler.data;
            req.Dispose();
        }
        if (progressAction != null)
        {
            progressAction(100);
        }
        tex = CreateTexture(raw, bytes, width, height, isSave ? cacheFile : null);
        if (tex == null)
        {
            Fail(errorAction, url + ": not an image");
            yield break;
        }
        m_NetLoaded.Add(tex);
        if (isCache)
        {
            m_NetTextures[url] = tex;
            m_NetSizes[url] = bytes.Length;
        }
        if (callbackAction != null)
        {
            callbackAction(bytes.Length);
        }
    }

    private static void Fail(Action<string> errorAction, string error)
    {
        Debug.LogError("ResourcesManager: " + error);
        if (errorAction != null)
        {
            errorAction(error);
        }
    }

    private string CacheFile(string url)
    {
        using (var md5 = MD5.Create())
        {
            var sb = new StringBuilder();
            foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(url)))
            {
                sb.Append(b.ToString("x2"));
            }
            return Path.Combine(NetCachePath, sb.ToString());
        }
    }

    /// <summary>
    /// Takes a net texture off raw and frees it from memory (the disk cache stays).
    /// </summary>
    public void ReleaseNetTexture(RawImage raw)
    {
        if (raw == null || raw.texture == null || !m_NetLoaded.Remove(raw.texture))
        {
            return;
        }
        foreach (var pair in m_NetTextures)
        {
            if (pair.Value == raw.texture)
            {
                m_NetTextures.Remove(pair.Key);
                m_NetSizes.Remove(pair.Key);
                break;
            }
        }
        Destroy(raw.texture);
        raw.texture = null;
    }

    /// <summary>
    /// Removes url's image from the memory and disk caches.
    /// </summary>
    public void DeleteNetCacheTexture(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        m_NetTextures.Remove(url);
        m_NetSizes.Remove(url);
        string file = CacheFile(url);
        if (File.Exists(file))
        {
            File.Delete(file);
        }
    }

    /// <summary>
    /// Empties the memory and disk caches of net images.
    /// </summary>
    public void DeleteAllNetCacheTexture()
    {
        m_NetTextures.Clear();
        m_NetSizes.Clear();
        if (Directory.Exists(NetCachePath))
        {
            Directory.Delete(NetCachePath, true);
        }
    }
}
