// Stands in for the engine's assets: textures (PNG in and out), sprites, text assets, audio clips
// (WAV in), meshes, materials, shaders, physic materials and asset bundles read from a folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 = 5 }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }
        /// <summary>
        /// The format and mipChain arguments are ignored, so pixels are always kept as Color32 with
        /// no mip levels, whereas Unity uses both.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public Color[] GetPixels() { return pixels.Select(c => (Color)c).ToArray(); }
        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { for (int i = 0; i < pixels.Length; i++) pixels[i] = colors[i]; }
        /// <summary>
        /// Empty in this stub because pixel calls act on the array at once, whereas Unity's Apply
        /// uploads the changes to the GPU.
        /// </summary>
        public void Apply() { }

        int Flip(int i) { return (height - 1 - i / width) * width + i % width; }

        public byte[] EncodeToPNG()
        {
            byte[] d = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                Color32 c = pixels[Flip(i)];
                d[i * 4] = c.r; d[i * 4 + 1] = c.g; d[i * 4 + 2] = c.b; d[i * 4 + 3] = c.a;
            }
            var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(d, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }

        internal static Texture2D Load(string path)
        {
            var img = StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(path), StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            var tex = new Texture2D(img.Width, img.Height) { name = Path.GetFileNameWithoutExtension(path) };
            byte[] d = img.Data;
            for (int i = 0; i < tex.pixels.Length; i++)
            {
                int p = tex.Flip(i) * 4;
                tex.pixels[i] = new Color32(d[p], d[p + 1], d[p + 2], d[p + 3]);
            }
            return tex;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Bounds bounds { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
            var center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f);
            return new Sprite { texture = texture, rect = rect, bounds = new Bounds(center, size), name = texture.name };
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; } = "";
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
    }

    public class AudioClip : Object
    {
        float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => samples / (float)frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++) data[i] = this.data[(offsetSamples * channels + i) % this.data.Length];
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length; i++) this.data[(offsetSamples * channels + i) % this.data.Length] = data[i];
            return true;
        }

        internal static AudioClip Load(string path)
        {
            byte[] b = File.ReadAllBytes(path);
            int ch = 1, freq = 44100, bits = 16;
            for (int pos = 12; pos + 8 <= b.Length;)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                pos += 8;
                if (id == "fmt ")
                {
                    ch = BitConverter.ToInt16(b, pos + 2);
                    freq = BitConverter.ToInt32(b, pos + 4);
                    bits = BitConverter.ToInt16(b, pos + 14);
                }
                else if (id == "data")
                {
                    int step = bits / 8, n = Math.Min(size, b.Length - pos) / step / ch * ch;
                    AudioClip clip = Create(Path.GetFileNameWithoutExtension(path), n / ch, ch, freq, false);
                    for (int i = 0, p = pos; i < n; i++, p += step)
                        clip.data[i] = bits == 8 ? (b[p] - 128) / 128f : bits == 16 ? BitConverter.ToInt16(b, p) / 32768f : BitConverter.ToSingle(b, p);
                    return clip;
                }
                pos += size + (size & 1);
            }
            return null;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        /// <summary>
        /// Both do nothing in this stub, which stores no normals or bounds, whereas Unity computes
        /// them from the vertices and triangles.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { values = new Dictionary<string, object>(source.values); name = source.name; }

        public void SetInt(string name, int value) { values[name] = (float)value; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public float GetFloat(string name) { return values.TryGetValue(name, out object v) ? (float)v : 0f; }
        public void SetColor(string name, Color value) { values[name] = value; }
        public Color GetColor(string name) { return values.TryGetValue(name, out object v) ? (Color)v : default; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { values[name + "_ST"] = value; }
    }

    public class MaterialPropertyBlock
    {
        /// <summary>
        /// Values are only stored and no member reads them back, whereas Unity passes them to the
        /// renderer.
        /// </summary>
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetColor(string name, Color value) { values[name] = value; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Globals are only stored and nothing reads them, whereas Unity makes them visible to
        /// every shader.
        /// </summary>
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
        public static void SetGlobalTexture(string name, Texture value) { globals[name] = value; }
    }

    public class PhysicMaterial : Object
    {
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Unlike Unity, which loads a built bundle file, this stub reads loose files under a
        /// folder in sorted path order. It keeps only .png, .wav, .json and .txt files and keys
        /// each by its path relative to the folder, with forward slashes.
        /// </summary>
        public AssetBundle(string folder)
        {
            name = Path.GetFileName(folder);
            foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f))
            {
                string ext = Path.GetExtension(f).ToLowerInvariant();
                Object a = ext == ".png" ? Texture2D.Load(f) : ext == ".wav" ? AudioClip.Load(f)
                    : ext == ".json" || ext == ".txt" ? new TextAsset(File.ReadAllText(f)) : null;
                if (a == null) continue;
                a.name = Path.GetFileNameWithoutExtension(f);
                assets[Path.GetRelativePath(folder, f).Replace('\\', '/')] = a;
            }
        }

        /// <summary>
        /// A name matches the relative key, that key without its extension, or the asset's file
        /// name. The first match of type T in dictionary order wins, and no match gives null.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            return assets.Where(p => p.Key == name || Path.ChangeExtension(p.Key, null) == name || p.Value.name == name)
                .Select(p => p.Value).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Names keep their case and are relative to the folder, unlike Unity, which gives
        /// lowercase project paths.
        /// </summary>
        public string[] GetAllAssetNames() { return assets.Keys.ToArray(); }
    }
}
