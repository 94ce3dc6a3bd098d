// Stand-in for the Unity engine, written for this project: SceneManager (loads at the end of the
// frame through the host's scene builders) and Resources (TextAssets from the Resources folder, and
// the prefabs, sprites and assets that the host registered under a path).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, TextAsset> s_Texts = new Dictionary<string, TextAsset>();
        /// <summary>
        /// Only these three extensions load as a TextAsset here; Unity also reads other text files,
        /// such as .json and .csv, as text assets.
        /// </summary>
        static readonly string[] s_Extensions = { ".xml", ".txt", ".bytes" };

        static TextAsset LoadText(string path)
        {
            if (s_Texts.TryGetValue(path, out TextAsset t)) return t;
            foreach (string ext in s_Extensions)
            {
                string file = Path.Combine(Engine.ResourcesFolder, path + ext);
                if (File.Exists(file)) { t = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) }; break; }
            }
            return s_Texts[path] = t;
        }

        public static Object Load(string path)
        {
            List<Object> list = Engine.Assets(path);
            return list != null ? list[0] : LoadText(path);
        }

        public static Object Load(string path, Type type)
        {
            List<Object> list = Engine.Assets(path);
            if (list != null) foreach (Object o in list) if (type.IsInstanceOfType(o)) return o;
            Object text = LoadText(path);
            return type.IsInstanceOfType(text) ? text : null;
        }

        public static Object[] LoadAll(string path)
        {
            List<Object> all = new List<Object>(Engine.Assets(path) ?? new List<Object>());
            string dir = Path.Combine(Engine.ResourcesFolder, path);
            if (Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir))
                    if (Array.IndexOf(s_Extensions, Path.GetExtension(file)) >= 0)
                        all.Add(LoadText(path + "/" + Path.GetFileNameWithoutExtension(file)));
            return all.ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadScene(sceneName); }
    }
}
