// Stand-in for UnityEngine assets and Resources: blank assets with a name, no asset pipeline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object { public string text { get; internal set; } = ""; }

    // trigger -> state table, filled by the host like Unity's animator asset
    public class RuntimeAnimatorController : Object
    {
        public Dictionary<string, string> Triggers = new Dictionary<string, string>();
        public string EntryState = "Entry point";
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> s_cache = new Dictionary<(string, Type), Object>();


        // a host-registered asset, else a blank T for a file Resources/<path>.*, else null
        public static T Load<T>(string path) where T : Object
        {
            if (EngineHost.s_assets.TryGetValue(path, out var asset) && asset)
            {
                if (asset is T t) return t;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
            }
            var type = typeof(T);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            if (s_cache.TryGetValue((path, type), out var cached)) return (T)cached;
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            var file = Path.GetFileName(full);
            var found = Directory.Exists(dir) ? Directory.EnumerateFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file) : null;
            if (found == null) return null;
            var blank = (T)Activator.CreateInstance(type, true);
            blank.name = file;
            if (blank is TextAsset text) text.text = File.ReadAllText(found);
            s_cache[(path, type)] = blank;
            return blank;
        }

        public static void UnloadUnusedAssets() { }
    }
}
