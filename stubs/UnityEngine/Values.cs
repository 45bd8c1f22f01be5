// A plain stand-in for Unity's engine: vectors, colours, time, input, settings and the application.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        /// <summary>
        /// Moves current toward target by at most maxDistanceDelta, without overshooting.
        /// </summary>
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y;
            var distance = (float)Math.Sqrt(dx * dx + dy * dy);
            if (distance <= maxDistanceDelta || distance == 0)
            {
                return target;
            }
            return new Vector2(current.x + dx / distance * maxDistanceDelta, current.y + dy / distance * maxDistanceDelta);
        }

        /// <summary>
        /// This prints three components, ending in 0.00, where Unity's Vector2 prints two.
        /// </summary>
        public override string ToString() => ((Vector3)this).ToString();
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public static class ColorUtility
    {
        /// <summary>
        /// Reads #RRGGBB or #RRGGBBAA; anything else gives false and the default colour.
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default;
            // Only the six- and eight-digit forms are read. Unity also accepts #RGB, #RGBA and
            // colour names such as "red".
            if (htmlString?.Length is not (7 or 9) || htmlString[0] != '#' ||
                !uint.TryParse(htmlString.Substring(1), NumberStyles.AllowHexSpecifier, null, out var v))
            {
                return false;
            }
            v = htmlString.Length == 7 ? v << 8 | 0xFF : v;
            color = new Color((v >> 24) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// The version is fixed here. Unity takes it from the project's settings.
        /// </summary>
        public static string version = "1.0";

        public static void Quit()
        {
            Host.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public enum KeyCode
    {
        Escape,
        R
    }

    public static class Input
    {
        /// <summary>
        /// True during the one frame after the key was pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale = 1;
    }

    /// <summary>
    /// Saved settings, kept as key, kind and value lines in PlayerPrefs.txt in the working directory.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, object> _prefs;

        private static Dictionary<string, object> Prefs => _prefs ??= !File.Exists(FileName)
            ? new Dictionary<string, object>()
            : File.ReadAllLines(FileName).Select(l => l.Split('\t')).ToDictionary(p => p[0], p =>
                p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2]);

        private static T Get<T>(string key, T defaultValue) => Prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static int GetInt(string key) => Get(key, 0);
        public static float GetFloat(string key) => Get(key, 0f);
        public static string GetString(string key) => Get(key, "");
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value;

        public static void DeleteAll()
        {
            _prefs = new Dictionary<string, object>();
        }

        /// <summary>
        /// Only Save writes the file. Unity also saves on quitting, so a value set without Save
        /// survives a run there but not here.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" +
                Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }
}
