// Stand-in for UnityEngine.Resources (Unity engine): JSON data assets and PNGs from the Resources folder, host prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object)).ToArray();
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        internal static void Reset() => cache.Clear();
        internal static void Register(string path, Object asset) => cache[path] = asset;

        // A PNG is a Texture2D, or a Sprite when a Sprite is asked for; each is cached under its own key.
        static string Key(string path, Type type) => type == typeof(Sprite) ? path + "#Sprite" : path;

        // null for a missing path (or an asset of another type).
        static Object Load(string path, Type type)
        {
            string key = Key(path, type), file = Path.Combine(Root, path);
            if (!cache.TryGetValue(key, out var asset) || !asset)
            {
                asset = null;
                if (File.Exists(file + ".json")) asset = LoadJson(key, file + ".json");
                else if (File.Exists(file + ".png"))
                {
                    asset = type == typeof(Sprite) ? new Sprite() : new Texture2D();
                    asset.name = Path.GetFileName(path);
                    cache[key] = asset;
                }
            }
            return asset && type.IsInstanceOfType(asset) ? asset : null;
        }

        // Assets in the folder, in file-name order.
        static IEnumerable<Object> LoadAll(string folder, Type type)
        {
            string dir = Path.Combine(Root, folder);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).Where(f => f.EndsWith(".json") || f.EndsWith(".png"))
                .Select(Path.GetFileNameWithoutExtension).Distinct().OrderBy(n => n, StringComparer.Ordinal)
                .Select(n => Load(folder + "/" + n, type)).Where(o => o).ToArray();
        }

        // {"m_Script": "Type", field: value...}: registered before its fields are read and before OnEnable,
        // so a load of the same path from OnEnable (or from a field) gets this same object.
        static Object LoadJson(string key, string file)
        {
            var json = (JsonObject)JsonNode.Parse(File.ReadAllText(file));
            string typeName = (string)json["m_Script"];
            var type = FindType(typeName);
            if (type == null) { Debug.LogError("Resources: no script type '" + typeName + "' for " + file); return null; }
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileNameWithoutExtension(file);
            cache[key] = asset;
            JsonUtility.Fill(json, asset, asset: true);
            if (asset is ScriptableObject so) Player.Enable(so);
            return asset;
        }

        static Type FindType(string name)
        {
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    var t = a.GetType(name, false);
                    if (t != null && typeof(Object).IsAssignableFrom(t)) return t;
                }
                // Not loaded yet: load the program's own assemblies and look again.
                foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
            }
            return null;
        }

        // A field of a data asset that holds an object: the asset at that path, or else a blank
        // placeholder of the field's type named by the path (missing art), shared by later loads.
        internal static Object LoadRef(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var asset = Load(path, type);
            if (asset) return asset;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var g = new GameObject(path);
                Player.MarkAsset(g);
                asset = type == typeof(GameObject) ? g : (Object)g.AddComponent(type);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type);
                asset.name = path;
            }
            if (!cache.ContainsKey(Key(path, type)) || !cache[Key(path, type)]) cache[Key(path, type)] = asset;
            return asset;
        }
    }
}
