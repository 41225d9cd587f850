// Stands in for Unity's Resources (UnityEngine.Resources): assets are JSON files under the Resources folder
// (001_Steam/Resources, copied next to the program). A file is read into its class ("$type", else the type
// asked for), fields as Unity serializes them (public or [SerializeField]); a field that refers to another asset
// holds that asset's path or the asset itself inline. A prefab (GameObject or component) may list "$components"
// for its own object and "$children" (prefabs) under it; a GameObject or component written inline in a prefab's
// fields is a part of it, a child of its object (so Instantiate copies it); a fixed-point number (FP) is a plain
// number. Unity's own asset files are not available here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static string root;
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        /// <summary>The prefab object whose fields are being read: their inline objects are its children.</summary>
        static GameObject prefab;

        /// <summary>The Resources folder: next to the program, else 001_Steam/Resources above it.</summary>
        public static string Root
        {
            get
            {
                if (root != null) return root;
                var next = Path.Combine(AppContext.BaseDirectory, "Resources");
                if (Directory.Exists(next)) return root = next;
                for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                {
                    var p = Path.Combine(d.FullName, "001_Steam", "Resources");
                    if (Directory.Exists(p)) return root = p;
                }
                return root = next;
            }
            set { root = value; cache.Clear(); }
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (cache.TryGetValue(path, out var cached)) return type.IsInstanceOfType(cached) ? cached : null;
            var file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file)) return null;
            var outer = prefab; prefab = null;
            var obj = Read(JObject.Parse(File.ReadAllText(file)), type);
            prefab = outer;
            if (obj is null) return null;
            if (string.IsNullOrEmpty(obj.name)) obj.name = Path.GetFileName(path);
            cache[path] = obj;
            return type.IsInstanceOfType(obj) ? obj : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var result = new List<T>();
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return result.ToArray();
            var files = Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var f in files)
            {
                var rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
                if (Load(rel.Substring(0, rel.Length - 5), typeof(Object)) is T t) result.Add(t);
            }
            return result.ToArray();
        }

        static Type Resolve(JObject o, Type asked)
        {
            var name = (string)o["$type"];
            if (name == null) return asked;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = a.GetType(name);
                if (t != null) return t;
            }
            throw new JsonException($"Unknown asset type {name}");
        }

        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            Converters = { new AssetConverter(), new FPConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
        });

        /// <summary>Creates an asset from its JSON: plain objects and ScriptableObjects, or a prefab.</summary>
        static Object Read(JObject o, Type asked)
        {
            var type = Resolve(o, asked);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject((string)o["name"] ?? type.Name, true);
                go.transform.SetParent(prefab?.transform, false);
                var main = ReadPrefab(go, o, type);
                return type == typeof(GameObject) ? go : (Object)main;
            }
            if (type.IsAbstract) return null;
            var obj = (Object)Activator.CreateInstance(type, true);
            obj.name = (string)o["name"];
            var outer = prefab; prefab = null;
            Populate(o, obj);
            prefab = outer;
            if (obj is ScriptableObject) { Object.SendMessageTo(obj, "Awake"); Object.SendMessageTo(obj, "OnEnable"); }
            return obj;
        }

        static Component ReadPrefab(GameObject go, JObject o, Type type)
        {
            Component main = null;
            var outer = prefab; prefab = go;
            if (type != typeof(GameObject))
            {
                main = go.GetComponent(type) ?? go.AddComponent(type);
                Populate(o, main);
            }
            if (o["$components"] is JArray comps)
                foreach (JObject c in comps)
                {
                    var ct = Resolve(c, null);
                    var comp = go.GetComponent(ct) ?? go.AddComponent(ct);
                    Populate(c, comp);
                }
            if (o["$children"] is JArray children)
                foreach (JObject c in children)
                {
                    var child = new GameObject((string)c["name"] ?? "Child", true);
                    child.transform.SetParent(go.transform, false);
                    ReadPrefab(child, c, Resolve(c, typeof(GameObject)));
                }
            prefab = outer;
            return main;
        }

        static void Populate(JObject o, object target)
        {
            var copy = (JObject)o.DeepClone();
            foreach (var meta in new[] { "$type", "$components", "$children" }) copy.Remove(meta);
            using (var reader = copy.CreateReader()) serializer.Populate(reader, target);
        }

        /// <summary>Unity's rule: fields only, public or [SerializeField], not [NonSerialized].</summary>
        class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var members = new List<MemberInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                            members.Add(f);
                return members;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        class FPConverter : JsonConverter
        {
            public override bool CanWrite => false;
            public override bool CanConvert(Type t) => t == typeof(Photon.Deterministic.FP);
            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer s) =>
                new Photon.Deterministic.FP { RawValue = (long)Math.Round(JToken.Load(reader).Value<double>() * 65536) };
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer s) => throw new NotSupportedException();
        }

        /// <summary>A field that refers to an asset: its path (a string), or the asset inline (an object).</summary>
        class AssetConverter : JsonConverter
        {
            public override bool CanWrite => false;
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer s)
            {
                var token = JToken.Load(reader);
                if (token.Type == JTokenType.String) return Load((string)token, t);
                return token is JObject o ? Read(o, t) : null;
            }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer s) => throw new NotSupportedException();
        }
    }
}
