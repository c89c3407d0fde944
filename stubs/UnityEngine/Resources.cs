// Stand-in for the Unity engine (not the engine): prefabs are plain data files, Resources/<path>.json beside the program.
// A game object has a name, optionally a tag, a layer, a position, a scale, components and children; a component has
// its type's name and values for its public and [SerializeField] fields: numbers, booleans, strings, [x, y] or
// [x, y, z] for vectors, and "@<path>" for a reference to a prefab.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

        /// <summary>Builds the prefab once, as an asset that belongs to no scene; null when there is no such file.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out var asset)) return asset as T;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            using var document = JsonDocument.Parse(File.ReadAllText(file));
            World.assetDepth++;
            try { return Build(document.RootElement, null, path) as T; }
            finally { World.assetDepth--; }
        }

        static GameObject Build(JsonElement data, Transform parent, string path)
        {
            var go = new GameObject(data.GetProperty("name").GetString());
            if (path != null) assets[path] = go;
            if (data.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (data.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            go.transform.parent = parent;
            if (data.TryGetProperty("position", out var position)) go.transform.localPosition = (Vector3)Value(position, typeof(Vector3));
            if (data.TryGetProperty("scale", out var scale)) go.transform.localScale = (Vector3)Value(scale, typeof(Vector3));
            if (data.TryGetProperty("components", out var components))
                foreach (var c in components.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    var type = AppDomain.CurrentDomain.GetAssemblies()
                        .Select(a => a.GetType(typeName) ?? a.GetType("UnityEngine." + typeName))
                        .FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t))
                        ?? throw new InvalidDataException($"{path}: no component type {typeName}");
                    var component = World.AddComponent(go, type);
                    var fields = World.SerializedFields(type).ToList();
                    foreach (var field in c.EnumerateObject().Where(p => p.Name != "type"))
                    {
                        var f = fields.FirstOrDefault(x => x.Name == field.Name) ?? throw new InvalidDataException($"{path}: {typeName} has no field {field.Name}");
                        f.SetValue(component, Value(field.Value, f.FieldType));
                    }
                }
            if (data.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray()) Build(child, go.transform, null);
            return go;
        }

        static object Value(JsonElement v, Type type)
        {
            if (type == typeof(GameObject)) return Load<GameObject>(v.GetString().TrimStart('@'));
            if (type == typeof(Vector2)) return new Vector2(v[0].GetSingle(), v[1].GetSingle());
            if (type == typeof(Vector3)) return new Vector3(v[0].GetSingle(), v[1].GetSingle(), v.GetArrayLength() > 2 ? v[2].GetSingle() : 0);
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            return Convert.ChangeType(v.GetDouble(), type);
        }
    }
}
