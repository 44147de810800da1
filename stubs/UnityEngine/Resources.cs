// Stand-in for Unity's Resources and the asset files behind them: src/Resources/<path>.<ext>, the asset
// type given by the extension (text -> TextAsset, .prefab -> GameObject description, .sprite/.png ->
// Sprite, audio -> AudioClip, .texture -> Texture2D, .mat -> Material). Loaded assets are cached per file.
// Missing Sprite/AudioClip/Texture give blank named placeholders, a missing GameObject a blank art object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            Object o = LoadAsset(path, typeof(T));
            if (o != null) return (T)o;
            return (T)Placeholder(typeof(T), path);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            List<T> list = new List<T>();
            IEnumerable<string> files = Directory.Exists(dir)
                ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                : Enumerable.Empty<string>();
            foreach (string f in files)
                if (LoadFile(f) is T t) list.Add(t);
            return list.ToArray();
        }

        // The asset at a Resources path whose type fits, or null.
        internal static Object LoadAsset(string path, Type type)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, name + ".*").OrderBy(f => f, StringComparer.Ordinal))
            {
                if (Path.GetFileNameWithoutExtension(f) != name) continue;
                Object o = LoadFile(f);
                if (o != null && type.IsInstanceOfType(o)) return o;
            }
            return null;
        }

        // Missing art: a blank placeholder named after the last path part (none for text).
        static Object Placeholder(Type type, string path)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(GameObject))
            {
                GameObject go = new GameObject(name, true, true);
                EngineHost.RemoveRoot(go);
                go.m_asset = true;
                return go;
            }
            if (type == typeof(TextAsset) || type.IsAbstract || type == typeof(Object)) return null;
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        // Drops a file's cached asset (AssetBundle.Unload(true)); the object becomes null.
        internal static void Forget(string file)
        {
            Object o;
            if (!s_cache.TryGetValue(file, out o)) return;
            s_cache.Remove(file);
            o.DestroyNow();
        }

        // One asset file, by extension; cached.
        internal static Object LoadFile(string file)
        {
            Object o;
            if (s_cache.TryGetValue(file, out o)) return o;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt": case ".json": case ".xml": case ".bytes": case ".csv":
                    o = new TextAsset { m_bytes = File.ReadAllBytes(file) };
                    break;
                case ".prefab":
                    o = Descriptions.LoadPrefab(File.ReadAllText(file), name, file);
                    break;
                case ".sprite": case ".png": o = new Sprite(); break;
                case ".audio": case ".ogg": case ".wav": case ".mp3": o = new AudioClip(); break;
                case ".texture": o = new Texture2D(); break;
                case ".mat": o = new Material(); break;
                default: return null;
            }
            o.name = name;
            s_cache[file] = o;
            return o;
        }
    }
}
