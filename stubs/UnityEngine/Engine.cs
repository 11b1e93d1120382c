// Stand-in for the rest of the Unity engine that src/ calls: time, logging, the application,
// Resources, PlayerPrefs, the animator, the camera and audio. There is no screen and no sound device:
// a camera and audio sources only keep their state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        // One frame is a fiftieth of a second.
        public static float unscaledDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static float deltaTime => unscaledDeltaTime * timeScale;
        internal static float time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        // A player setting; the host sets it.
        public static string bundleIdentifier;

        // There is no browser or store app here: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // A file of that name, whatever its extension, in the Resources folder beside the program.
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*") : new string[0];
            return files.Length == 0 ? null : new TextAsset { name = path, text = File.ReadAllText(files[0]) };
        }
    }

    public static class PlayerPrefs
    {
        // The file that keeps the values from one run to the next; a setting, so tests use their own.
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static string s_LoadedPath;
        static Dictionary<string, string> s_Values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_LoadedPath != path)
                {
                    s_LoadedPath = path;
                    s_Values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Values));
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public bool applyRootMotion;
        // The controller's part, which the host sets: the entry state, and the one-shot states with
        // their lengths in seconds.
        public string entryState;
        public Dictionary<string, float> oneShots = new Dictionary<string, float>();
        string m_State;
        float m_Time;

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            m_State = stateName;
            m_Time = 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_Name = m_State ?? entryState };

        // A one-shot state goes back to the entry state once it has played through.
        void Update()
        {
            if (m_State != null && oneShots.TryGetValue(m_State, out float length) && (m_Time += Time.deltaTime * speed) >= length)
            {
                m_State = entryState;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public bool IsName(string name) => name == m_Name;
    }

    public class Camera : Behaviour
    {
        // The first active camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                GameObject g = GameObject.s_All.Find(o => o.activeInHierarchy && o.tag == "MainCamera" && o.GetComponent<Camera>() != null);
                return g?.GetComponent<Camera>();
            }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;
        bool m_IsPaused;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = m_IsPaused = false;
        public void PlayOneShot(AudioClip clip) { }

        public void Pause()
        {
            m_IsPaused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= m_IsPaused;
            m_IsPaused = false;
        }
    }
}
