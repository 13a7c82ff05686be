// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): Resources.Load reads the files in
// the Resources folder beside the program. Images are not decoded and sounds are not played, so a texture,
// sprite or clip only carries its name and size; art or sound with no file is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Loads assets by path (relative to Resources, without extension).</summary>
    public static class Resources
    {
        /// <summary>Size of the blank texture used for missing art.</summary>
        private const int PlaceholderSize = 64;

        private static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();

        /// <summary>
        /// TextAsset: the text of Resources/&lt;path&gt;.* (null when there is no such file).
        /// Texture2D / Sprite: a blank texture of the PNG's size, or a blank placeholder when there is no PNG.
        /// AudioClip: a silent clip. Images and clips are named after the last part of the path.
        /// The same path gives the same object again, as in Unity.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            var key = (typeof(T), path);
            lock (cache)
            {
                if (cache.TryGetValue(key, out Object found)) return (T)found;
                Object loaded = LoadNew(typeof(T), path);
                if (loaded != null) cache[key] = loaded;
                return (T)loaded;
            }
        }

        private static Object LoadNew(Type type, string path)
        {
            string assetName = path.Substring(path.LastIndexOf('/') + 1);

            if (type == typeof(TextAsset))
            {
                string file = FindFile(path, false);
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = assetName };
            }
            if (type == typeof(Texture2D))
            {
                return LoadTexture(path, assetName);
            }
            if (type == typeof(Sprite))
            {
                Texture2D texture = Load<Texture2D>(path);
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                sprite.name = assetName;
                return sprite;
            }
            if (type == typeof(AudioClip))
            {
                return new AudioClip { name = assetName };
            }
            return null;
        }

        /// <summary>A blank texture with the size of the PNG, or a small placeholder when there is none.</summary>
        private static Texture2D LoadTexture(string path, string assetName)
        {
            int width = PlaceholderSize, height = PlaceholderSize;
            string file = FindFile(path, true);
            if (file != null && TryReadPngSize(file, out int w, out int h))
            {
                width = w;
                height = h;
            }
            return new Texture2D(width, height) { name = assetName };
        }

        /// <summary>Finds Resources/&lt;path&gt;.* beside the program: a .png when png is set, else any other file.</summary>
        private static string FindFile(string path, bool png)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string file = Path.GetFileName(full);
            if (string.IsNullOrEmpty(file) || !Directory.Exists(dir)) return null;

            var candidates = new List<string>(Directory.GetFiles(dir, file + ".*"));
            candidates.Sort(StringComparer.Ordinal);
            foreach (string candidate in candidates)
            {
                // The pattern also matches longer names ("a.b.txt" for "a"); only one extension is allowed.
                if (Path.GetFileNameWithoutExtension(candidate) != file) continue;
                string ext = Path.GetExtension(candidate).ToLowerInvariant();
                if (ext == ".meta") continue;
                if (png == (ext == ".png")) return candidate;
            }
            return null;
        }

        /// <summary>Reads width and height from the IHDR chunk that opens every PNG file.</summary>
        private static bool TryReadPngSize(string file, out int width, out int height)
        {
            width = height = 0;
            byte[] head = new byte[24];
            try
            {
                using (var stream = File.OpenRead(file))
                {
                    int read = 0;
                    while (read < head.Length)
                    {
                        int n = stream.Read(head, read, head.Length - read);
                        if (n <= 0) return false;
                        read += n;
                    }
                }
            }
            catch (IOException)
            {
                return false;
            }
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            for (int i = 0; i < signature.Length; i++)
                if (head[i] != signature[i]) return false;
            if (head[12] != 'I' || head[13] != 'H' || head[14] != 'D' || head[15] != 'R') return false;
            width = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
            height = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
            return width > 0 && height > 0;
        }
    }
}
