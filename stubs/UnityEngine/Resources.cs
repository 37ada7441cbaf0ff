/*
 * A stand-in for Unity's own Resources and TextAsset: reads the folder Resources beside the
 * running program. A .asset file is a ScriptableObject stored as JSON of its public fields,
 * any other file is a TextAsset; a path names the file without its extension.
 */
using System;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly JsonSerializerOptions assetFormat = new JsonSerializerOptions() { IncludeFields = true };


        public static Object Load(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder))
            {
                return null;
            }

            foreach (string file in Directory.GetFiles(folder))
            {
                if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path))
                {
                    continue;
                }
                bool isAsset = Path.GetExtension(file) == ".asset";
                if (isAsset && typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance))
                {
                    return (Object)JsonSerializer.Deserialize(File.ReadAllText(file), systemTypeInstance, assetFormat);
                }
                if (!isAsset && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                {
                    return new TextAsset(File.ReadAllBytes(file));
                }
            }
            return null;
        }


        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }
    }


    public class TextAsset : Object
    {
        public byte[] bytes { get; }

        public string text
        {
            get
            {
                return Encoding.UTF8.GetString(bytes);
            }
        }


        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }
    }
}
