// Stand-in for Unity's assets and their loading: Texture, Texture2D, AudioClip, Material, TextAsset, Resources, AssetBundle, WWW, Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal Texture()
        {
        }
    }

    public sealed class Texture2D : Texture
    {
        internal Texture2D()
        {
        }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    /// <summary>Holds the values set on it.</summary>
    public sealed class Material : Object
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        internal Material()
        {
        }

        public Texture mainTexture { get; set; }

        public void SetColor(string name, Color color)
        {
            _properties[name] = color;
        }

        public void SetFloat(string name, float value)
        {
            _properties[name] = value;
        }
    }

    /// <summary>A data file shipped under Resources/.</summary>
    public sealed class TextAsset : Object
    {
        private readonly string _text;

        internal TextAsset(byte[] bytes)
        {
            _text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        }

        public string text { get { return _text; } }
    }

    /// <summary>
    /// Resources.Load: a TextAsset is the file under (output folder)/Resources/path.(any extension); a GameObject is the prefab
    /// registered with EngineHost.RegisterPrefab, else a blank GameObject asset; any other asset (art, sound) is a blank placeholder.
    /// The same path gives the same asset until it is unloaded.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        internal static void Reset()
        {
            _loaded.Clear();
        }

        public static Object Load(string path)
        {
            return (Object)LoadText(path) ?? EngineHost.Prefab(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(TextAsset))
            {
                return LoadText(path);
            }
            if (systemTypeInstance == typeof(Object))
            {
                return Load(path);
            }
            if (systemTypeInstance == typeof(GameObject))
            {
                return EngineHost.Prefab(path) ?? Placeholder(path, typeof(GameObject));
            }
            if (typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                GameObject prefab = EngineHost.Prefab(path);
                return prefab == null ? null : prefab.GetComponent(systemTypeInstance);
            }
            return Placeholder(path, systemTypeInstance);
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> entry in new List<KeyValuePair<string, Object>>(_loaded))
            {
                if ((object)entry.Value == assetToUnload)
                {
                    _loaded.Remove(entry.Key);
                }
            }
        }

        private static TextAsset LoadText(string path)
        {
            return (TextAsset)Cached("text:" + path, () =>
            {
                string file = FindFile(path);
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            });
        }

        // Resources/<path>.<any extension>; names match without regard to case, as in Unity.
        private static string FindFile(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir))
                {
                    return null;
                }
                bool last = i == parts.Length - 1;
                string next = null;
                foreach (string entry in last ? Directory.GetFiles(dir) : Directory.GetDirectories(dir))
                {
                    string entryName = last ? Path.GetFileNameWithoutExtension(entry) : Path.GetFileName(entry);
                    if (string.Equals(entryName, parts[i], StringComparison.OrdinalIgnoreCase) && !entry.EndsWith(".meta", StringComparison.Ordinal))
                    {
                        if (next == null || entryName == parts[i])
                        {
                            next = entry;
                        }
                    }
                }
                if (next == null)
                {
                    return null;
                }
                dir = next;
            }
            return dir;
        }

        private static Object Placeholder(string path, Type type)
        {
            return Cached(type.FullName + ":" + path, () => BlankAsset(Path.GetFileName(path), type));
        }

        // the asset loaded under key, else the one make gives (kept unless null).
        private static Object Cached(string key, Func<Object> make)
        {
            Object asset;
            if (!_loaded.TryGetValue(key, out asset))
            {
                asset = make();
                if ((object)asset != null)
                {
                    _loaded[key] = asset;
                }
            }
            return asset;
        }

        internal static Object BlankAsset(string name, Type type)
        {
            if (type == typeof(GameObject))
            {
                return Runtime.AsAsset(() => new GameObject(name));
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }

    /// <summary>The game's level art is not here: every object asked of a bundle is the prefab registered under that name, else a blank GameObject asset.</summary>
    public sealed class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
        private readonly List<Object> _blanks = new List<Object>();

        internal AssetBundle()
        {
        }

        public Object LoadAsset(string name)
        {
            Object asset;
            if (!_assets.TryGetValue(name, out asset))
            {
                asset = EngineHost.Prefab(name);
                if (asset == null)
                {
                    asset = Resources.BlankAsset(name, typeof(GameObject));
                    _blanks.Add(asset);
                }
                _assets[name] = asset;
            }
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in _blanks)
                {
                    asset._destroyed = true;
                }
            }
            _assets.Clear();
            _blanks.Clear();
            _destroyed = true;
        }
    }

    /// <summary>A finished download. The game's asset bundles are art, which is not here: any bundle URL gives a bundle of blank placeholders named after its file.</summary>
    public sealed class WWW : IDisposable
    {
        private WWW()
        {
        }

        public string error { get; private set; }

        public AssetBundle assetBundle { get; private set; }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            WWW www = new WWW();
            www.assetBundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(url) };
            return www;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Nothing is ever cached.</summary>
    public static class Caching
    {
        public static bool IsVersionCached(string url, int version)
        {
            return false;
        }
    }
}
