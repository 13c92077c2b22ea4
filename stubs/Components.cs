// Stand-in for the rest of the Unity engine that the game calls: camera, audio, text, renderers,
// the UI button, input and screen (set by the host), and PlayerPrefs kept in a file. Nothing is
// drawn or heard; an AudioSource plays for its clip's length of real time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask = -1;
    }

    public class AudioClip : Object
    {
        public readonly float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;
        float playedAt = float.NegativeInfinity;

        public bool isPlaying { get { return clip != null && Time.unscaledTime - playedAt < (loop ? float.PositiveInfinity : clip.length); } }

        public void Play() { playedAt = Time.unscaledTime; }

        public void Stop() { playedAt = float.NegativeInfinity; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }

    public class MeshRenderer : Component
    {
    }

    public class ParticleSystem : Component
    {
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        // Set by the host: the held steering and the touches on the screen.
        public static float horizontal;
        public static List<Touch> touches = new List<Touch>();

        public static float GetAxisRaw(string axisName) { return axisName == "Horizontal" ? horizontal : 0f; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class Screen
    {
        public static int width = 1080;
    }

    public static class Application
    {
        public static bool isMobilePlatform;
        public static int targetFrameRate;
    }

    /// <summary>
    /// Whole numbers by key, written to the file at path on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        static string file = "playerprefs.txt";
        static Dictionary<string, int> values;

        public static string path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;

            public void AddListener(Action call) { listeners += call; }

            public void Invoke()
            {
                if (listeners != null)
                {
                    listeners();
                }
            }
        }
    }
}
