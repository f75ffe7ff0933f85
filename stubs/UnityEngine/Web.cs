// Stand-in for Unity's WWW, JsonUtility, PlayerPrefs and Application: real HTTP and files on this
// machine in place of the device's. Not Unity's source.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// A settable field here, under the host's local application data; in Unity it is a
        /// read-only property.
        /// </summary>
        public static string persistentDataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Localism");

        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The device's browser is the host's: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }
    }

    public sealed class WWWForm
    {
    }

    /// <summary>
    /// HTTP over HttpClient, and file:// URLs read from disk. error is null on success and set on a
    /// failed connection or a status of 400 and more, when text holds the body.
    /// </summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        internal static readonly List<WWW> inFlight = new List<WWW>();

        readonly string url;
        readonly Task task;
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("file://"))
            {
                var path = url.Substring("file://".Length);
                if (File.Exists(path))
                    bytes = File.ReadAllBytes(path);
                else
                    error = "file not found: " + path;
                return;
            }
            // Unity's WWW does not consult internetReachability; this stub fails at once with "no
            // network" when it is NotReachable.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                error = "no network";
                return;
            }
            task = Fetch(form);
            inFlight.Add(this);
        }

        async Task Fetch(WWWForm form)
        {
            try
            {
                // Any form is posted as an empty body, since the stub's WWWForm carries no fields;
                // Unity sends the form's data.
                var response = form == null
                    ? await http.GetAsync(url, cancel.Token)
                    : await http.PostAsync(url, new FormUrlEncodedContent(new Dictionary<string, string>()), cancel.Token);
                bytes = await response.Content.ReadAsByteArrayAsync();
                if ((int)response.StatusCode >= 400)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone { get { return task == null || task.IsCompleted; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public AudioClip GetAudioClip()
        {
            // The clip holds the raw downloaded bytes, not decoded audio as Unity's would.
            return new AudioClip(Path.GetFileName(url), bytes);
        }

        public void Dispose()
        {
            cancel.Cancel();
        }

        /// <summary>A request sent in one frame is done by the start of the next one.</summary>
        internal static void AwaitInFlight()
        {
            Task.WaitAll(inFlight.Select(w => w.task).ToArray(), TimeSpan.FromSeconds(15));
            inFlight.RemoveAll(w => w.isDone);
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Public fields; a field missing from the JSON keeps its default.</summary>
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    /// <summary>Kept in a file in persistentDataPath, so values outlive a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return HasKey(key) ? int.Parse(Values[key]) : 0;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key)
        {
            return HasKey(key) ? Values[key] : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Every set writes the file at once; Unity writes PlayerPrefs to disk on Save or on
            // quit.
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
