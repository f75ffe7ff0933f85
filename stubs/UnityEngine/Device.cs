// Stand-in for Unity's device side: screen, input, IMGUI buttons, audio, screenshots and the
// Android Java bridge of the game's activity. Plain code for a console player, not Unity's source.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Portrait
    }

    public enum KeyCode
    {
        Escape
    }

    /// <summary>A phone's screen; settable.</summary>
    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 420;
        public static ScreenOrientation orientation;
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }
    }

    public static class Time
    {
        public static float realtimeSinceStartup { get { return (float)(DateTime.Now - Process.GetCurrentProcess().StartTime).TotalSeconds; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("ERROR " + message);
        }
    }

    public static class Input
    {
        /// <summary>True in the frame for which the player pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return PlayerLoop.keys.Contains(key);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class GUI
    {
        /// <summary>Draws the label on the console screen; true in the frame in which the player clicked it.</summary>
        public static bool Button(Rect position, string text)
        {
            PlayerLoop.GUILabels.Add(text);
            return PlayerLoop.clicks.Contains(text);
        }
    }

    public class AudioClip : Object
    {
        public readonly byte[] bytes;

        public AudioClip(string name, byte[] bytes = null)
        {
            this.name = name;
            this.bytes = bytes ?? new byte[0];
        }
    }

    /// <summary>Prints the clip it plays instead of sounding it.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound: " + clip?.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip?.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class ScreenCapture
    {
        // A blank 1x1 PNG: nothing is rendered here.
        static readonly byte[] blankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

        /// <summary>Writes the file to persistentDataPath at the end of the frame.</summary>
        public static void CaptureScreenshot(string filename)
        {
            PlayerLoop.endOfFrame.Add(() =>
                File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), blankPng));
        }
    }

    /// <summary>
    /// The device's Java side. The static "currentActivity" of com.unity3d.player.UnityPlayer is the
    /// game's activity with the GDT ad SDK; any other class, member or method throws.
    /// </summary>
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
            var ids = string.Join(", ", args);
            switch (methodName)
            {
                case "ShowBannerAd":
                    Console.WriteLine("GDT banner requested: " + ids);
                    // The SDK fits a 6.4:1 banner to the screen's width and reports its height.
                    var height = (Screen.width * 10 / 64).ToString();
                    PlayerLoop.NextFrame(() => GameObject.Find("GDTMobBorker").SendMessage("OnBannerLoad", height));
                    break;
                case "ShowInterstitialAd":
                    Console.WriteLine("GDT interstitial shows: " + ids);
                    break;
                default:
                    throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            if (className != "com.unity3d.player.UnityPlayer")
                throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new()
        {
            if (fieldName != "currentActivity")
                throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
            return new T();
        }
    }
}
