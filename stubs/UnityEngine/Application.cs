// Stand-in for Unity's Application, Resources, TextAsset, Debug and the inspector attributes, written from
// what src/ calls. Resources reads the Resources/ folder beside the program; art loads give blank placeholders.
using System;
using System.IO;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { }

    public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 43 }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        /// <summary>What Quit and OpenURL were asked for: the stand-in records them.</summary>
        public static bool quitRequested;
        public static string openedURL;

        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity, which builds this path from the company and product names, the
                // stub reads PERSISTENT_DATA_PATH or falls back to a fixed folder, and creates the
                // folder on every read.
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static void Quit() { quitRequested = true; }

        public static void OpenURL(string url) { openedURL = url; }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(byte[] data) { this.data = data; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }

        public byte[] bytes { get { return data; } }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static string Root
        {
            get
            {
                for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return Path.Combine(d.FullName, "Resources");
                return Path.Combine(AppContext.BaseDirectory, "Resources");
            }
        }

        public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            // Any type other than TextAsset gives a new blank object named after the path, even
            // where no such asset exists, where Unity returns null.
            if (systemTypeInstance != typeof(TextAsset) && systemTypeInstance != typeof(Object))
            {
                Object placeholder = (Object)Activator.CreateInstance(systemTypeInstance, true);
                placeholder.name = Path.GetFileName(path);
                return placeholder;
            }
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
                    return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            return null;
        }
    }
}
