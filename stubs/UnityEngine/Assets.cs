// Stands in for the Unity engine: ScriptableObject, art and sound assets (names only), Resources and the host's asset table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.Fill(so);
            Life.ScriptableObjectCreated(so);
            return so;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public Rect rect { get; private set; }

        /// <summary>The pivot in pixels from the rect's bottom left corner.</summary>
        public Vector2 pivot { get; private set; }

        /// <summary>Makes a sprite; pivot is normalized (0.5, 0.5 is the centre), as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.name = texture == null ? "" : texture.name;
            return sprite;
        }

        // A blank sprite that stands for art that is not there.
        internal static Sprite Placeholder(string name)
        {
            Sprite sprite = Create(new Texture2D(100, 100) { name = name }, new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Any name gives a new shader here, even one that does not exist; Unity returns null
            // for a shader it cannot find.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            name = shader == null ? "" : shader.name;
        }

        public Color color { get; set; } = Color.white;

        /// <summary>
        /// The value is not stored here; Unity keeps it on the material, where GetFloat reads it
        /// back.
        /// </summary>
        public void SetFloat(string name, float value)
        {
        }
    }

    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }

        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The host's table of assets, which Resources.Load and Addressables read. A key is a Resources path
    /// ("Monetization Settings"), an Addressables key, label or GUID (AssetReference.AssetGUID).
    /// </summary>
    public static class AssetTable
    {
        private static readonly Dictionary<string, List<Object>> assets = new Dictionary<string, List<Object>>();
        private static readonly Dictionary<string, long> downloadSizes = new Dictionary<string, long>();

        /// <summary>Adds an asset under a key; several assets of different types may share a key.</summary>
        public static void Register(string key, Object asset)
        {
            List<Object> list;
            if (!assets.TryGetValue(key, out list))
            {
                list = new List<Object>();
                assets[key] = list;
            }
            list.Remove(asset);
            list.Insert(0, asset);
        }

        /// <summary>Sets what Addressables.GetDownloadSizeAsync answers for a key (default 0: already cached).</summary>
        public static void SetDownloadSize(string key, long bytes)
        {
            downloadSizes[key] = bytes;
        }

        internal static long GetDownloadSize(string key)
        {
            long bytes;
            return key != null && downloadSizes.TryGetValue(key, out bytes) ? bytes : 0L;
        }

        internal static void Downloaded(string key)
        {
            if (key != null)
            {
                downloadSizes.Remove(key);
            }
        }

        public static Object Find(string key, Type type)
        {
            List<Object> list;
            if (key == null || !assets.TryGetValue(key, out list))
            {
                return null;
            }
            foreach (Object asset in list)
            {
                if (asset != null && type.IsInstanceOfType(asset))
                {
                    return asset;
                }
            }
            return null;
        }

        internal static IEnumerable<Object> AllAssets()
        {
            foreach (List<Object> list in assets.Values)
            {
                foreach (Object asset in list)
                {
                    yield return asset;
                }
            }
        }

        // Art and sound that are not in the table come as blank placeholders.
        internal static Object Placeholder(string key, Type type)
        {
            string name = key == null ? "" : key.Substring(key.LastIndexOf('/') + 1);
            if (type == typeof(Sprite))
            {
                return Sprite.Placeholder(name);
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D(100, 100) { name = name };
            }
            if (type == typeof(AudioClip))
            {
                return AudioClip.Create(name, 0, 1, 44100, false);
            }
            if (type == typeof(U2D.SpriteAtlas))
            {
                return new U2D.SpriteAtlas { name = name };
            }
            return null;
        }

        public static void Reset()
        {
            assets.Clear();
            downloadSizes.Clear();
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            // An art or sound path that is not in the table gives a blank placeholder here; Unity
            // returns null when nothing is found at the path.
            return AssetTable.Find(path, systemTypeInstance) ?? AssetTable.Placeholder(path, systemTypeInstance);
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<Object> found = new List<Object>();
            Life.Find(typeof(T), true, found);
            return found.ConvertAll(o => (T)o).ToArray();
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        /// <summary>The sprite of that name; a missing one comes as a blank placeholder.</summary>
        public Sprite GetSprite(string name)
        {
            Sprite sprite;
            // A name not in the atlas gives a blank sprite, kept so each later call returns that
            // same object; Unity's SpriteAtlas returns null for an unknown name and a new clone on
            // each call.
            if (!sprites.TryGetValue(name, out sprite))
            {
                sprite = Sprite.Placeholder(name);
                sprites[name] = sprite;
            }
            return sprite;
        }
    }
}
