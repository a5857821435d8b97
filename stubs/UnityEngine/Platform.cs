// A plain stand-in of the Unity engine, not Unity itself: saved prefs, web requests, resources,
// input, the platform and the sound and animation components, with only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Kept in a file of the working folder, so that they last from one run to the next.</summary>
    public static class PlayerPrefs
    {
        private const string file = "playerprefs.json";
        private static Dictionary<string, string> prefs;

        private static Dictionary<string, string> Prefs =>
            prefs ??= File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

        private static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(Prefs));

        public static string GetString(string key) => Prefs.GetValueOrDefault(key, string.Empty);
        public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>A real HTTP POST of the form, url-encoded; it is done by the time the routine resumes.</summary>
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public readonly string error;
        public readonly string text = string.Empty;

        public WWW(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage answer = client.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) });
                text = answer.Content.ReadAsStringAsync().Result;
                if (!answer.IsSuccessStatusCode)
                    error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    /// <summary>Loads from the Resources folder beside the program: a TextAsset or a Sprite, named
    /// after its file; null where there is no such file.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            if (file == null)
                return null;
            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) } : new Sprite();
            asset.name = path;
            return (T)asset;
        }
    }

    /// <summary>The host completes the open keyboard (text, status Done) or dismisses it (Canceled).</summary>
    public class TouchScreenKeyboard
    {
        public enum Status { Visible, Done, Canceled, LostFocus }

        public static TouchScreenKeyboard open;
        public string text;
        public Status status;

        public static TouchScreenKeyboard Open(string text) => open = new TouchScreenKeyboard { text = text, status = Status.Visible };
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static KeyCode? down;

        /// <summary>For the host: the key is down for the next frame.</summary>
        public static void Press(KeyCode key) => down = key;

        public static bool GetKeyDown(KeyCode key) => down == key;
    }

    public enum SystemLanguage { Chinese, English, Portuguese, Spanish, Unknown }

    public static class Application
    {
        public static event Action<string> urlOpened;
        public static event Action quitting;

        public static bool isMobilePlatform => false;

        /// <summary>The language of the machine's culture; Unknown where it names none of the enum's.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                while (!culture.Parent.Equals(CultureInfo.InvariantCulture))
                    culture = culture.Parent;
                return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url) => urlOpened?.Invoke(url);
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public class AndroidJavaClass
    {
        /// <summary>The static fields, "class.field", that the host or a test fills.</summary>
        public static readonly Dictionary<string, object> statics = new();
        private readonly string className;

        public AndroidJavaClass(string className) => this.className = className;

        public T GetStatic<T>(string fieldName) => statics.TryGetValue(className + "." + fieldName, out object value) ? (T)value : default;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => name == state;
    }

    /// <summary>Its current state is the one that the host set.</summary>
    public class Animator : Behaviour
    {
        public string state = string.Empty;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }
}
