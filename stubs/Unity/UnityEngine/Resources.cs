// Part of the Unity engine stand-in: Resources.Load (prefab files and text assets under Engine.ResourcesRoot) and TextAsset.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class Resources
    {
        /// <summary>A prefab asset for "&lt;path&gt;.prefab", else a TextAsset for another file of that name;
        /// nothing found: a blank prefab asset.</summary>
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>As Load(path), restricted to the type; a missing GameObject gives a blank prefab asset,
        /// a missing AudioClip a blank clip, anything else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            bool wantsPrefab = type.IsAssignableFrom(typeof(GameObject));
            if (wantsPrefab && File.Exists(Prefab.FileOf(path))) return Prefab.Load(path);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (wantsPrefab) return Prefab.Load(path);
            if (type == typeof(AudioClip)) return new AudioClip { name = path.Substring(path.LastIndexOf('/') + 1) };
            return null;
        }

        // A file "<path>.<any extension but prefab>" under the resources folder.
        static string FindFile(string path)
        {
            string full = Path.Combine(Engine.ResourcesRoot, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(full);
            return Directory.GetFiles(dir, name + ".*").Where(f => !f.EndsWith(".prefab")).OrderBy(f => f).FirstOrDefault();
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] mBytes;

        internal TextAsset(byte[] bytes) { mBytes = bytes; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(mBytes); } }
        public byte[] bytes { get { return mBytes; } }
    }
}
