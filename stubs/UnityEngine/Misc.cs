// Stand-in for the rest of UnityEngine that the scripts call: Random, Debug, Application, WWW,
// PlayerPrefs (a plain text file in the working folder), Camera, Renderer, Material, Texture and
// audio (AudioClip, AudioSource, AudioListener) timed in simulated seconds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>The upper bound is excluded; with max below min a value in (max, min] is given.</summary>
        public static int Range(int min, int max)
        {
            if (max == min) return min;
            return max > min ? random.Next(min, max) : max + 1 + random.Next(min - max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble is always below 1, so max itself is never returned. Unity's float Range
            // includes both min and max.
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Errors go to standard output like ordinary logs in this stub. Unity keeps a separate
        /// error log type, which shows in the console and log handlers.
        /// </summary>
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, IPhonePlayer, Android }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// The platform is fixed as LinuxPlayer whatever machine runs the code. Unity reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
    }

    /// <summary>Reads a file path or file:// URL; done from the frame after it was made.</summary>
    public class WWW
    {
        readonly int startFrame;
        public byte[] bytes;
        public string error;

        public WWW(string url)
        {
            startFrame = Time.frameCount;
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone { get { return Time.frameCount > startFrame; } }
        public string text { get { return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    /// <summary>Ints and strings kept in PlayerPrefs.txt in the working folder, one key a line.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        public static string file = "PlayerPrefs.txt";

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(file)) return values;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    values[parts[0]] = parts[1] == "i" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : parts[2];
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values)
            {
                lines.Add(pair.Key + (pair.Value is int i ? "\ti\t" + i.ToString(CultureInfo.InvariantCulture) : "\ts\t" + pair.Value));
            }
            File.WriteAllLines(file, lines);
        }
    }

    /// <summary>A camera without projection: screen and world points are the same.</summary>
    public class Camera : Behaviour
    {
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Material : Object
    {
        public int renderQueue = 2000;
    }

    public class Renderer : Component
    {
        Material instance;
        public Material material { get { return instance ?? (instance = new Material()); } }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays while not stopped or paused and the clip has not run out, unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        float playTime;
        float startedAt = -1;

        public float time
        {
            get { return startedAt < 0 ? playTime : playTime + Time.time - startedAt; }
            set { playTime = value; if (startedAt >= 0) startedAt = Time.time; }
        }

        public bool isPlaying
        {
            get { return startedAt >= 0 && clip != null && (loop || time < clip.length); }
        }

        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = -1; playTime = 0; }

        public void Pause()
        {
            playTime = time;
            startedAt = -1;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
