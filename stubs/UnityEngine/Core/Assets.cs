// Stand-in for Unity's Resources, AssetBundle, ScriptableObject and async operations: assets are what the host added.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Done from the first frame after it was started (Unity loads take at least a frame).</summary>
    public class AsyncOperation : YieldInstruction
    {
        readonly int m_DoneFrame = Time.frameCount + 1;

        public bool isDone { get { return Time.frameCount >= m_DoneFrame; } }
        public float progress { get { return isDone ? 1 : 0; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return isDone ? m_Asset : null; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object[] m_Assets;
        public Object asset { get { return isDone && m_Assets.Length > 0 ? m_Assets[0] : null; } }
        public Object[] allAssets { get { return isDone ? m_Assets : null; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return isDone ? m_Bundle : null; } }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { var o = (ScriptableObject)Activator.CreateInstance(type, true); o.name = ""; return o; }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        /// <summary>Host: makes an asset loadable at a Resources path (no extension, e.g. "prefab/UI/GameViewUI"); a game object leaves the scene (a prefab).</summary>
        public static void Add(string path, Object asset) { s_Assets[Norm(path)] = Asset(asset); }

        internal static void Clear() { s_Assets.Clear(); }

        /// <summary>A game object (or a component's) given as an asset leaves the scene, as a prefab is not in it.</summary>
        internal static Object Asset(Object asset)
        {
            GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
            if (go != null) UnityHost.MakeAsset(go);
            return asset;
        }

        static string Norm(string p) { return p.Replace('\\', '/').Trim('/'); }

        /// <summary>The asset as that type: a game object asked for as a component gives its component (as Unity does for prefabs).</summary>
        internal static Object As(Object o, Type type)
        {
            if (o == null || type.IsInstanceOfType(o)) return o;
            var go = o as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o;
            return s_Assets.TryGetValue(Norm(path), out o) && o ? As(o, systemTypeInstance) : null;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { m_Asset = Load(path, type) }; }

        /// <summary>Only checks the argument as Unity does: host-added assets stay loadable.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            if (assetToUnload is GameObject || assetToUnload is Component) throw new ArgumentException("UnloadAsset may only be used on individual assets");
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class AssetBundle : Object
    {
        static readonly Dictionary<string, AssetBundle> s_Files = new Dictionary<string, AssetBundle>();
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
        readonly List<KeyValuePair<string, Object>> m_Assets = new List<KeyValuePair<string, Object>>();
        readonly List<string> m_Scenes = new List<string>();

        /// <summary>Host: a bundle to fill with AddAsset and register with AddBundle.</summary>
        public AssetBundle(string name) { this.name = name; }

        /// <summary>Host: an asset of the bundle, by its asset path ("assets/res/car.prefab") or name; a name ending in ".unity" is a scene path.</summary>
        public void AddAsset(string name, Object asset)
        {
            if (name.EndsWith(".unity", StringComparison.OrdinalIgnoreCase)) m_Scenes.Add(name);
            else m_Assets.Add(new KeyValuePair<string, Object>(name, Resources.Asset(asset)));
        }

        /// <summary>Host: LoadFromFile/LoadFromFileAsync of this path answer with the bundle.</summary>
        public static void AddBundle(string filePath, AssetBundle bundle) { s_Files[Norm(filePath)] = bundle; }

        internal static void Clear()
        {
            s_Files.Clear();
            s_Loaded.Clear();
        }

        static string Norm(string p) { return Path.GetFullPath(p.Replace("file://", "")).Replace('\\', '/'); }

        /// <summary>The registered bundle at that path; null (with an error, as Unity) when absent or already loaded.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            AssetBundle b;
            if (!s_Files.TryGetValue(Norm(path), out b))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            if (s_Loaded.Contains(b))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            b.m_Destroyed = false;
            s_Loaded.Add(b);
            return b;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest { m_Bundle = LoadFromFile(path) }; }

        bool Matches(string key, string name)
        {
            return string.Equals(key, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(key), name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileName(key), name, StringComparison.OrdinalIgnoreCase);
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            foreach (KeyValuePair<string, Object> kv in m_Assets)
            {
                Object o = Matches(kv.Key, name) ? Resources.As(kv.Value, type) : null;
                if (o != null) return o;
            }
            return null;
        }

        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            Object o = LoadAsset(name, type);
            return new AssetBundleRequest { m_Assets = o != null ? new[] { o } : new Object[0] };
        }

        public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
        public T[] LoadAllAssets<T>() where T : Object { return Array.ConvertAll(LoadAllAssets(typeof(T)), o => (T)o); }

        public Object[] LoadAllAssets(Type type)
        {
            var list = new List<Object>();
            foreach (KeyValuePair<string, Object> kv in m_Assets)
            {
                Object o = Resources.As(kv.Value, type);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        public string[] GetAllScenePaths() { return m_Scenes.ToArray(); }

        /// <summary>Unloads the bundle (it can be loaded again); with true, its loaded assets are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            s_Loaded.Remove(this);
            if (unloadAllLoadedObjects)
            {
                foreach (KeyValuePair<string, Object> kv in m_Assets) if (kv.Value) DestroyImmediate(kv.Value);
            }
            m_Destroyed = true;
        }
    }
}
