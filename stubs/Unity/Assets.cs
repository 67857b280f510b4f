// Stand-in for the Unity engine (UnityEngine): assets (Material, Sprite, Texture2D with a blank
// PNG encoder, TextAsset, AudioClip), SpriteRenderer, AudioSource, Animator and Resources. Plain
// replacement that lets the game's scripts run without Unity; it renders nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3
    }

    public enum FilterMode
    {
        Point,
        Bilinear
    }

    public class Material : Object
    {
        /// <summary>
        /// This stub does nothing and always answers true; Unity activates the given shader pass
        /// for rendering and can answer false.
        /// </summary>
        public bool SetPass(int pass)
        {
            return true;
        }
    }

    public sealed class Texture2D : Object
    {
        private readonly int textureWidth;
        private readonly int textureHeight;

        public FilterMode filterMode = FilterMode.Bilinear;

        public Texture2D(int width, int height)
        {
            textureWidth = width;
            textureHeight = height;
        }

        /// <summary>
        /// The format and mipChain arguments are dropped here, while Unity creates the texture in
        /// that format, with or without mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        public int width
        {
            get { return textureWidth; }
        }

        public int height
        {
            get { return textureHeight; }
        }

        /// <summary>
        /// This stub has an empty body, so no pixels are copied; Unity copies this area of the
        /// screen into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// This stub has an empty body; Unity uploads the texture's pixel changes to the GPU here.
        /// </summary>
        public void Apply()
        {
        }

        // A valid PNG of width x height, all black (nothing is rendered).
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)textureWidth);
            WriteBigEndian(header, 4, (uint)textureHeight);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + textureWidth * 3];
                for (int y = 0; y < textureHeight; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] buffer = new byte[12 + data.Length];
            WriteBigEndian(buffer, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buffer, 4);
            Array.Copy(data, 0, buffer, 8, data.Length);
            WriteBigEndian(buffer, 8 + data.Length, Crc32(buffer, 4, 4 + data.Length));
            s.Write(buffer, 0, buffer.Length);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint Crc32(byte[] data, int offset, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return crc ^ 0xFFFFFFFF;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = pivot;
            sprite.name = texture == null ? "" : texture.name;
            return sprite;
        }
    }

    public sealed class TextAsset : Object
    {
        private readonly string content;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            content = text ?? "";
        }

        public string text
        {
            get { return content; }
        }
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class AudioSource : Behaviour
    {
        // The name of every clip played (PlayOneShot), in order; "(none)" for a null clip.
        public static readonly List<string> playedClips = new List<string>();

        public void PlayOneShot(AudioClip clip)
        {
            string clipName = clip == null ? "(none)" : clip.name;
            playedClips.Add(clipName);
            Engine.Print("Sound: " + clipName);
        }
    }

    // Records triggers and bools; its clips are missing. With showByActivation set (by the host), the
    // triggers "Show"/"Open" activate its object and "Hide"/"Exit" deactivate it; with
    // showChildrenByActivation they do that to its children, and its own object's scripts run on.
    public sealed class Animator : Behaviour
    {
        public bool showByActivation;

        public bool showChildrenByActivation;

        [NonSerialized]
        public List<string> triggers = new List<string>();

        [NonSerialized]
        public string lastTrigger;

        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            lastTrigger = name;
            bool show = name == "Show" || name == "Open";
            if (!show && name != "Hide" && name != "Exit")
            {
                return;
            }
            if (showByActivation)
            {
                gameObject.SetActive(show);
            }
            else if (showChildrenByActivation)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(show);
                }
            }
        }

        /// <summary>
        /// The value is stored but nothing in this stub reads it; in Unity it sets an Animator
        /// parameter that state transitions can use.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    // Objects the host registered (Engine.RegisterResource) first, else files shipped with the game
    // in the folder "Resources" next to the running assembly: a TextAsset from a text file, a blank
    // Sprite or Texture2D (named after the file) from an image; null when missing. Loaded files are
    // cached, so loading twice gives the same object.
    public static class Resources
    {
        private static readonly string[] textExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html", ".htm", ".yaml" };
        private static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg" };
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        private static Object Load(string path, Type type)
        {
            Object registered;
            if (Engine.resources.TryGetValue(path, out registered) && type.IsInstanceOfType(registered))
            {
                return registered;
            }
            string key = type.FullName + ":" + path;
            Object cached;
            if (loaded.TryGetValue(key, out cached))
            {
                return cached;
            }
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string fileName = Path.GetFileName(path);
            Object result = null;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in textExtensions)
                {
                    if (File.Exists(basePath + ext))
                    {
                        result = new TextAsset(File.ReadAllText(basePath + ext));
                        break;
                    }
                }
            }
            if (result == null && (type == typeof(Sprite) || type.IsAssignableFrom(typeof(Texture2D))))
            {
                foreach (string ext in imageExtensions)
                {
                    if (File.Exists(basePath + ext))
                    {
                        Texture2D texture = new Texture2D(1, 1);
                        texture.name = fileName;
                        result = type == typeof(Sprite) ? Sprite.Create(texture, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f)) : (Object)texture;
                        break;
                    }
                }
            }
            if (result != null)
            {
                result.name = fileName;
                loaded[key] = result;
            }
            return result;
        }

        internal static void ResetState()
        {
            loaded.Clear();
        }
    }
}
