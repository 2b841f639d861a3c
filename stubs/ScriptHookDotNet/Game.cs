// Stand-in for ScriptHookDotNet and GTA IV (neither is served by any registry): the game itself, what it shows
// (written to standard output), its textures and the settings files, read through ini-parser-netstandard.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using IniParser;
using IniParser.Model;

namespace GTA
{
    public static class Game
    {
        public static float TimeScale { get; set; } = 1f;

        // The stand-in plays single player only.
        public static bool isMultiplayer => false;

        public static void DisplayText(string text)
        {
            System.Console.WriteLine("[screen] " + text);
        }

        public static void FadeScreenOut(int duration, bool waitUntilFaded)
        {
            System.Console.WriteLine("[screen fades out]");
            if (waitUntilFaded)
            {
                Host.Now += duration;
            }
        }

        public static void FadeScreenIn(int duration)
        {
            System.Console.WriteLine("[screen fades in]");
        }

        public static class Console
        {
            public static void Print(string text)
            {
                System.Console.WriteLine("[console] " + text);
            }
        }
    }

    public enum FontScaling
    {
        ScreenUnits
    }

    public class Texture
    {
        internal Texture(string name, byte[] data)
        {
            Name = name;
            Data = data;
        }

        internal string Name { get; }
        internal byte[] Data { get; }
    }

    public static class Resources
    {
        // Reads the file from the game's folder; a missing one throws.
        public static Texture GetTexture(string file)
        {
            return new Texture(file, File.ReadAllBytes(file));
        }
    }

    public class Graphics
    {
        public FontScaling Scaling { get; set; }

        public void DrawSprite(Texture texture, RectangleF rectangle, Color color)
        {
            System.Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[sprite] {0} {1} at {2} {3} size {4} {5}",
                texture.Name, color.Name, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height));
        }
    }

    // An INI file; a missing file, option or unreadable value gives the caller's default.
    public class SettingsFile
    {
        private readonly string path;
        private IniData data;

        private SettingsFile(string path)
        {
            this.path = path;
        }

        public static SettingsFile Open(string path)
        {
            return new SettingsFile(path);
        }

        public void Load()
        {
            data = File.Exists(path) ? new FileIniDataParser().ReadFile(path) : null;
        }

        private string GetValue(string name, string category)
        {
            if (data == null)
            {
                return null;
            }
            KeyDataCollection keys = category == null ? data.Global : data[category];
            return keys?[name]?.Trim();
        }

        public string GetValueString(string name, string category)
        {
            return GetValue(name, category) ?? "";
        }

        public int GetValueInteger(string name, string category, int defaultValue)
        {
            int value;
            return int.TryParse(GetValue(name, category), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public float GetValueFloat(string name, string category, float defaultValue)
        {
            float value;
            return float.TryParse(GetValue(name, category), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public bool GetValueBool(string name, string category, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetValue(name, category), out value) ? value : defaultValue;
        }

        // An option outside any section.
        public bool GetValueBool(string name, bool defaultValue)
        {
            return GetValueBool(name, null, defaultValue);
        }

        public Keys GetValueKey(string name, string category, Keys defaultValue)
        {
            Keys value;
            return Enum.TryParse(GetValue(name, category), true, out value) ? value : defaultValue;
        }
    }
}

namespace GTA.Native
{
    public static class Function
    {
        // Calls a native of the game by name. The stand-in's world has every path node loaded and no other
        // native state, so a call changes nothing here.
        public static void Call(string name, params object[] arguments)
        {
        }
    }
}
