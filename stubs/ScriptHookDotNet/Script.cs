// Stand-in for ScriptHookDotNet and GTA IV (neither is served by any registry): the script base class, its
// timer and the types of its events, holding only the members that the two scripts call.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GTA
{
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
    public delegate void GraphicsEventHandler(object sender, GraphicsEventArgs e);
    public delegate void ConsoleCommandDelegate(ParameterCollection Parameter);
    public delegate void PhoneDialDelegate();

    public class KeyEventArgs : EventArgs
    {
        public KeyEventArgs(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; }
    }

    public class GraphicsEventArgs : EventArgs
    {
        public GraphicsEventArgs(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; }
    }

    public class ParameterCollection
    {
        private readonly string[] parameters;

        public ParameterCollection(string[] parameters)
        {
            this.parameters = parameters;
        }

        public int Count => parameters.Length;

        public string[] ToArray()
        {
            return (string[])parameters.Clone();
        }
    }

    // Something the game clock fires: a script's Tick or a running timer.
    internal interface IClocked
    {
        long Due { get; }
        void Fire();
    }

    public class Script : IClocked
    {
        private long lastTick = Host.Now;

        public Script()
        {
            // The script's own INI is named after the script.
            Settings = SettingsFile.Open(GetType().Name + ".ini");
            Settings.Load();
            Host.Scripts.Add(this);
        }

        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event GraphicsEventHandler PerFrameDrawing;

        public int Interval { get; set; }
        public Player Player => World.Player;
        public SettingsFile Settings { get; }

        long IClocked.Due => Interval > 0 ? lastTick + Interval : long.MaxValue;

        void IClocked.Fire()
        {
            lastTick = Host.Now;
            Tick?.Invoke(this, EventArgs.Empty);
        }

        // Game time passes while the script waits.
        public void Wait(int ms)
        {
            // In ScriptHookDotNet, Wait suspends the script while the game keeps running. This
            // stub only moves the clock on and returns at once.
            Host.Now += ms;
        }

        public bool Exists(object obj)
        {
            HandleObject handle = obj as HandleObject;
            return handle != null ? handle.Exists() : obj != null;
        }

        public void BindConsoleCommand(string command, ConsoleCommandDelegate method, string help)
        {
            Host.Commands[command] = method;
        }

        public void BindPhoneNumber(string number, PhoneDialDelegate method)
        {
            Host.PhoneNumbers.Add(new KeyValuePair<string, PhoneDialDelegate>(number, method));
        }

        internal void RaiseKey(Keys key, bool down)
        {
            (down ? KeyDown : KeyUp)?.Invoke(this, new KeyEventArgs(key));
        }

        internal void RaisePerFrameDrawing(Graphics graphics)
        {
            PerFrameDrawing?.Invoke(this, new GraphicsEventArgs(graphics));
        }
    }

    public class Timer : IClocked
    {
        private long started;
        private long lastTick;
        private bool running;

        public Timer()
        {
            Host.Timers.Add(this);
        }

        public event EventHandler Tick;

        public int Interval { get; set; }
        public int ElapsedTime => (int)(Host.Now - started);

        long IClocked.Due => running && Interval > 0 ? lastTick + Interval : long.MaxValue;

        void IClocked.Fire()
        {
            lastTick = Host.Now;
            Tick?.Invoke(this, EventArgs.Empty);
        }

        public void Start()
        {
            started = lastTick = Host.Now;
            running = true;
        }

        public void Stop()
        {
            running = false;
        }
    }
}
