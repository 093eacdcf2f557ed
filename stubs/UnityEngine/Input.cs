// Stand-in for Unity's Input and PlayerPrefs. Input holds what the player does in the next frame:
// the host sets it and Engine.RunFrame clears it after that frame. PlayerPrefs keeps its values
// in a small text file in the working folder.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode { Escape }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static List<int> mouseButtons = new List<int>();
        public static List<KeyCode> keys = new List<KeyCode>();

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mouseButtons.Contains(button);
        }

        public static bool GetMouseButton(int button)
        {
            // Same as GetMouseButtonDown here: true only in the one frame the host sets it, while
            // Unity's stays true as long as the button is held.
            return mouseButtons.Contains(button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        internal static void Clear()
        {
            touches = new Touch[0];
            mouseButtons.Clear();
            keys.Clear();
        }
    }

    public static class PlayerPrefs
    {
        private const string path = "PlayerPrefs.txt";

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Load().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pref in prefs)
            {
                lines.Add(pref.Key + "=" + pref.Value);
            }
            // The file is rewritten on every SetInt; Unity keeps changes in memory until Save or
            // quit.
            File.WriteAllLines(path, lines);
        }

        private static Dictionary<string, int> Load()
        {
            Dictionary<string, int> prefs = new Dictionary<string, int>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int split = line.LastIndexOf('=');
                    prefs[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                }
            }
            return prefs;
        }
    }
}
