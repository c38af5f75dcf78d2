/*
 * Engine stand-in: assets. ScriptableObject is a data asset created from code or loaded from JSON;
 * TextAsset holds a text file. Resources.Load returns the asset the host registered under a path,
 * else reads "<path>.json" into a ScriptableObject, or "<path>.txt", ".json" or ".bytes" into a
 * TextAsset, from the Resources folder beside the program; it returns null when nothing fits.
 */
using System;
using System.Collections.Generic;
using System.IO;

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
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Call(instance, "Awake");
            Engine.Call(instance, "OnEnable");
            return instance;
        }
    }

    /// <summary>
    /// Unity's TextAsset also has a bytes property, which this stub lacks; a .bytes file is read as
    /// text here.
    /// </summary>
    public class TextAsset : Object
    {
        private readonly string Text;

        public TextAsset(string text)
        {
            Text = text;
        }

        public string text
        {
            get { return Text; }
        }
    }

    public class Resources
    {
        internal static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();
        private static readonly Dictionary<(string, Type), Object> Loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Registered.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (!Loaded.TryGetValue((path, systemTypeInstance), out asset) || !asset)
            {
                asset = LoadFile(path, systemTypeInstance);
                if (asset != null)
                {
                    asset.name = Path.GetFileName(path);
                    Loaded[(path, systemTypeInstance)] = asset;
                }
            }
            return asset;
        }

        private static Object LoadFile(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && File.Exists(file + ".json"))
            {
                ScriptableObject data = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file + ".json"), data);
                return data;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string extension in new[] { ".txt", ".json", ".bytes" })
                {
                    if (File.Exists(file + extension))
                    {
                        return new TextAsset(File.ReadAllText(file + extension));
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Nothing is freed here and the operation comes back already done, while Unity unloads the
        /// assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { progress = 1f, isDone = true };
        }

        internal static void Reset()
        {
            Registered.Clear();
            Loaded.Clear();
        }
    }
}
