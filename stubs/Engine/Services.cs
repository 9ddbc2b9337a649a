// Stand-in for Unity's PlayerPrefs, Resources, WWW and SceneManager. PlayerPrefs live in a file under
// Application.persistentDataPath (the setting UNITY_DATA_PATH). WWW fetches for real; the setting
// WWW_REWRITE="FROM=TO" replaces the address prefix FROM with TO before fetching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }

        static void Set(string key, object value)
        {
            values[key] = JsonSerializer.SerializeToElement(value);
            // Each set rewrites the whole file at once. Unity instead keeps changes in memory
            // until PlayerPrefs.Save or a normal quit, and this stub has no public Save.
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (values.Remove(key)) Save();
        }

        /// <summary>Every saved key and value, for the host's prefs command.</summary>
        public static IEnumerable<KeyValuePair<string, JsonElement>> All() { return values; }
    }

    public static class Resources
    {
        /// <summary>A TextAsset from Resources/PATH.xml beside the game assembly, or null.</summary>
        public static Object Load(string path)
        {
            // Only an XML file is found here, and it always comes back as a TextAsset. Unity's
            // Resources.Load finds any asset type in the build's Resources folders.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
        }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        byte[] bytes;

        public string url { get; }
        public string error { get; }
        public bool isDone { get { return true; } }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

        public WWW(string url)
        {
            this.url = url;
            string rewrite = Environment.GetEnvironmentVariable("WWW_REWRITE");
            int eq = rewrite?.IndexOf('=') ?? -1;
            if (eq > 0 && url.StartsWith(rewrite.Substring(0, eq)))
                url = rewrite.Substring(eq + 1) + url.Substring(eq);
            try
            {
                var uri = new Uri(url);
                // The fetch blocks the constructor until it is done, so isDone is always true.
                // Unity's WWW downloads in the background and reports isDone false until it
                // finishes.
                bytes = uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : client.GetByteArrayAsync(uri).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture) { texture.Load(bytes); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int index) { Engine.RequestScene(s => s.index == index, index.ToString()); }
        public static void LoadScene(string name) { Engine.RequestScene(s => s.name == name, name); }

        public static AsyncOperation LoadSceneAsync(int index)
        {
            var op = new AsyncOperation();
            Engine.RequestScene(s => s.index == index, index.ToString(), op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.RequestScene(s => s.name == name, name, op);
            return op;
        }
    }
}
