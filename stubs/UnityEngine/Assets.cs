// Stand-in of the Unity engine: assets and their loading. Resources reads the files under the game's
// Resources folders (the host names them, paths without case as in Unity) and the prefabs that the host builds;
// TextAsset, Texture2D, Sprite, AudioClip and Font are blank assets named after their file. JsonUtility hands on to
// Newtonsoft.Json with Unity's rules (public and [SerializeField] fields, no properties, enums as numbers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; } = new byte[0];
        public string text => new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF');
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        /// <summary>Reads the size from a PNG header; the pixels are not kept. A texture without a name takes that of the
        /// text asset it was read from, so that a sprite made of it (Sprite.Create) shows what it is.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG headers are read: JPEG data returns false and leaves the texture at 0 by 0,
            // whereas Unity's LoadImage decodes both PNG and JPG.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            if (string.IsNullOrEmpty(name)) name = Resources.nameOf(data);
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }

        /// <summary>
        /// Empty body: Unity's Apply uploads the changed pixels to the GPU and can free the CPU
        /// copy.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
    }

    public class Texture3D : Texture { }
    public class RenderTexture : Texture { }
    public class WebCamTexture : Texture { }
    public class AssetBundle : Object { }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is dropped; Unity stores it on the sprite as Sprite.pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture?.name };
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second here; Unity gives the real length of the loaded audio.
        /// </summary>
        public float length { get; } = 1f;
    }

    public class Font : Object { }

    public static class Resources
    {
        /// <summary>Host: the game's Resources folders, searched in order.</summary>
        public static readonly List<string> folders = new List<string>();

        /// <summary>Host: prefabs by Resources path, built on first load (as assets, see Engine.asset).</summary>
        public static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        private static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type>
        {
            [".json"] = typeof(TextAsset), [".txt"] = typeof(TextAsset), [".bytes"] = typeof(TextAsset), [".csv"] = typeof(TextAsset),
            [".png"] = typeof(Texture2D), [".jpg"] = typeof(Texture2D),
            [".wav"] = typeof(AudioClip), [".mp3"] = typeof(AudioClip), [".ogg"] = typeof(AudioClip),
            [".ttf"] = typeof(Font), [".otf"] = typeof(Font),
        };

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = path.Replace('\\', '/');
            if (prefabs.ContainsKey(path) && (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(systemTypeInstance)))
            {
                var prefab = (GameObject)cached("prefab:" + path, () => { using (Engine.asset()) return prefabs[path](); });
                return systemTypeInstance.IsInstanceOfType(prefab) ? prefab : prefab.GetComponent(systemTypeInstance);
            }
            foreach (string folder in folders)
            {
                string dir = Path.GetDirectoryName(Path.Combine(folder, path));
                if (!Directory.Exists(dir)) continue;
                foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*", new EnumerationOptions { MatchCasing = MatchCasing.CaseInsensitive }).OrderBy(f => f))
                {
                    Object asset = loadFile(file, systemTypeInstance);
                    if (asset != null) return asset;
                }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = new List<T>();
            foreach (string folder in folders)
            {
                string dir = Path.Combine(folder, path);
                if (!Directory.Exists(dir)) continue;
                foreach (string file in Directory.GetFiles(dir, "*.*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                    if (loadFile(file, typeof(T)) is T asset) found.Add(asset);
            }
            string prefix = path.TrimEnd('/') + "/";
            foreach (string key in prefabs.Keys.Where(k => k.StartsWith(prefix)).ToList())
                if (Load(key, typeof(T)) is T asset) found.Add(asset);
            return found.ToArray();
        }

        /// <summary>
        /// Only components are found, inactive and prefab ones included; Unity also returns
        /// GameObjects and loaded assets such as textures when T asks for them.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            Engine.objects.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<T>().ToArray();

        /// <summary>
        /// Frees nothing and is done at once, since its task is null; Unity unloads unused assets
        /// over the following frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        /// <summary>
        /// Empty body: the asset stays in the cache and later loads return the same object, whereas
        /// Unity unloads it from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        private static Object loadFile(string file, Type wanted)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (!kinds.TryGetValue(ext, out Type kind)) return null;
            if (wanted == typeof(Sprite) && kind == typeof(Texture2D))
                return cached("sprite:" + file, () =>
                {
                    var tex = (Texture2D)loadFile(file, typeof(Texture2D));
                    return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                });
            if (!wanted.IsAssignableFrom(kind)) return null;
            return cached(file, () =>
            {
                byte[] data = File.ReadAllBytes(file);
                Object asset;
                if (kind == typeof(TextAsset)) asset = new TextAsset { bytes = data };
                else if (kind == typeof(Texture2D)) { var t = new Texture2D(0, 0); t.LoadImage(data); asset = t; }
                else if (kind == typeof(AudioClip)) asset = new AudioClip();
                else asset = new Font();
                asset.name = Path.GetFileNameWithoutExtension(file);
                return asset;
            });
        }

        /// <summary>The name of the loaded text asset that holds these very bytes, else null.</summary>
        internal static string nameOf(byte[] data) => cache.Values.OfType<TextAsset>().FirstOrDefault(a => a.bytes == data)?.name;

        private static Object cached(string key, Func<Object> make)
        {
            if (!cache.TryGetValue(key, out Object asset) || asset == null) cache[key] = asset = make();
            return asset;
        }
    }

    public static class JsonUtility
    {
        private class UnityContract : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    members.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))));
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                Type type = p.PropertyType;
                // Object and delegate fields are skipped; Unity's JsonUtility writes an Object
                // field as its instance ID.
                if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) p.Ignored = true;
                return p;
            }
        }

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContract(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Include,
        };

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (!json.TrimStart().StartsWith("{")) throw new ArgumentException("JSON must represent an object type.");
            return JsonConvert.DeserializeObject(json, type, settings);
        }

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);

        /// <summary>As in Unity, an empty text leaves the object as it is.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!string.IsNullOrEmpty(json)) JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }
    }
}
