// Stand-in for the engine (see README.md): assets by path: registered prefabs, then files under Resources/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type);
        }
    }

    public static class Resources
    {
        static readonly string[] extensions = { ".json", ".txt", ".ccf" };
        static readonly Dictionary<string, List<Object>> loaded = new Dictionary<string, List<Object>>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// A registered prefab, else a file: a ScriptableObject filled from JSON when the type (or the
        /// file's "$type") is one, else a TextAsset. The same asset is returned each time, whatever type it is
        /// asked for as (Load(path) and Load&lt;T&gt;(path) give one object); missing gives null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            GameObject prefab = Engine.FindPrefab(path);
            if (prefab != null)
            {
                if (type.IsInstanceOfType(prefab)) return prefab;
                if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
                return null;
            }
            string file = FindFile(path);
            if (file == null) return null;
            if (!loaded.TryGetValue(file, out List<Object> assets)) loaded[file] = assets = new List<Object>();
            Object cached = assets.Find(type.IsInstanceOfType);
            if (cached != null) return cached;
            Object asset = LoadFile(file, type);
            if (asset != null) assets.Add(asset);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        static string FindFile(string path)
        {
            foreach (string ext in extensions)
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ext);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        static Object LoadFile(string file, Type type)
        {
            string text = File.ReadAllText(file);
            // Unity loads a .json or .txt file under Resources only as a TextAsset; here the file
            // becomes a ScriptableObject filled from the JSON when a ScriptableObject type is
            // asked for or named by "$type".
            Type assetType = typeof(ScriptableObject).IsAssignableFrom(type) ? type : null;
            if (assetType == null || assetType == typeof(ScriptableObject))
            {
                assetType = NamedScriptableObjectType(text) ?? assetType;
            }
            Object asset;
            if (assetType != null && !assetType.IsAbstract)
            {
                asset = ScriptableObject.CreateInstance(assetType);
                JsonConvert.PopulateObject(text, asset, AssetSettings);
            }
            else
            {
                asset = new TextAsset(text);
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        static Type NamedScriptableObjectType(string text)
        {
            try
            {
                string typeName = (string)(JToken.Parse(text) as JObject)?["$type"];
                if (typeName == null) return null;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = a.GetType(typeName.Split(',')[0].Trim());
                    if (t != null && typeof(ScriptableObject).IsAssignableFrom(t)) return t;
                }
            }
            catch (JsonException)
            {
            }
            return null;
        }

        static readonly JsonSerializerSettings AssetSettings = new JsonSerializerSettings
        {
            ContractResolver = new SerializedFieldsResolver(),
            Converters = { new StringEnumConverter(), new ObjectReferenceConverter() },
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
        };

        /// <summary>Fields as the engine serializes them: public ones and [SerializeField] ones, no properties.</summary>
        class SerializedFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)) members.Add(f);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        /// <summary>An engine object in an asset's JSON is a resource path or a name.</summary>
        class ObjectReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType != JsonToken.String) return null;
                string path = (string)reader.Value;
                Object found = Load(path, objectType);
                if (found != null) return found;
                // A path that loads nothing still gives a blank placeholder for Sprite, Texture2D,
                // AudioClip or Material, named after the path's last part, where Unity leaves a
                // missing reference null; other types get null.
                Object placeholder = null;
                if (objectType == typeof(Sprite)) placeholder = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
                else if (objectType == typeof(Texture2D)) placeholder = new Texture2D(1, 1);
                else if (objectType == typeof(AudioClip)) placeholder = AudioClip.Create(path, 44100, 1, 44100, false);
                else if (objectType == typeof(Material)) placeholder = new Material();
                if (placeholder != null) placeholder.name = Path.GetFileName(path);
                return placeholder;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(((Object)value).name);
            }
        }
    }
}
