// Stand-in for the Unity engine's assets and stored data: Texture, Texture2D, Font, Material, AudioClip,
// Resources (placeholder files under the game's Resources folder), PlayerPrefs (a JSON file named by the
// PLAYERPREFS_FILE environment variable) and WWWForm. Only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.Json;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        private byte[] pixels;

        /// <summary>
        /// This constructor leaves the pixel buffer null, unlike Unity, which allocates one; only
        /// the four-argument constructor gives pixels to read into or encode.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
            pixels = new byte[width * height * 3];
        }

        // No renderer here, so the screen read back is blank.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Array.Clear(pixels, 0, pixels.Length);
        }

        /// <summary>
        /// Empty here, while Unity uploads the pixels to the graphics card.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int row = 0; row < height; row++)
            {
                raw.WriteByte(0);
                raw.Write(pixels, row * width * 3, width * 3);
            }
            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
                raw.WriteTo(zlib);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var chunk = new byte[data.Length + 12];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++)
                chunk[4 + i] = (byte)type[i];
            data.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            WriteInt(chunk, data.Length + 8, (int)~crc);
            png.Write(chunk, 0, chunk.Length);
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
        public Color color;
        public Vector2 mainTextureOffset;
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // A PNG gives a Texture2D of its size, a .guiskin a GUISkin, a .ttf a Font; each named by its path.
        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset))
                return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".png"))
            {
                byte[] png = File.ReadAllBytes(file + ".png");
                asset = new Texture2D(ReadInt(png, 16), ReadInt(png, 20));
            }
            else if (File.Exists(file + ".guiskin"))
                asset = new GUISkin();
            else if (File.Exists(file + ".ttf"))
                asset = new Font();
            else
                return null;
            asset.name = path;
            loaded[path] = asset;
            return asset;
        }

        private static int ReadInt(byte[] buffer, int offset)
        {
            return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
        }
    }

    public static class PlayerPrefs
    {
        private class Store
        {
            /// <summary>
            /// Ints and floats sit in separate maps, so one key can hold both, unlike Unity, where
            /// a key keeps only the last value set.
            /// </summary>
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
        }

        private static string loadedPath;
        private static Store store;

        private static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.GetFullPath("playerprefs.json"); }
        }

        private static Store Data
        {
            get
            {
                string path = FilePath;
                if (path != loadedPath)
                {
                    loadedPath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        /// <summary>
        /// Every SetInt and SetFloat rewrites the file at once, unlike Unity, which writes on quit
        /// or on PlayerPrefs.Save.
        /// </summary>
        private static void Save() { File.WriteAllText(loadedPath, JsonSerializer.Serialize(store)); }

        public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Data.Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data.Ints[key] = value;
            Save();
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return Data.Floats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Data.Floats[key] = value;
            Save();
        }
    }

    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        internal readonly Dictionary<string, byte[]> data = new Dictionary<string, byte[]>();

        public void AddField(string fieldName, string value) { fields[fieldName] = value; }

        /// <summary>
        /// The file name is ignored here, while Unity sends it with the data.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { data[fieldName] = contents; }
    }
}
