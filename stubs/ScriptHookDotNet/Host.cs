// Stand-in for ScriptHookDotNet and GTA IV (neither is served by any registry): the host side, what the hook
// does for the scripts it has created, with the game clock, plus placing a vehicle and seating the player.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace GTA
{
    public static class Host
    {
        internal static long Now;
        internal static readonly List<Script> Scripts = new List<Script>();
        internal static readonly List<Timer> Timers = new List<Timer>();
        internal static readonly Dictionary<string, ConsoleCommandDelegate> Commands = new Dictionary<string, ConsoleCommandDelegate>();
        internal static readonly List<KeyValuePair<string, PhoneDialDelegate>> PhoneNumbers = new List<KeyValuePair<string, PhoneDialDelegate>>();

        // The blips on the map.
        public static Blip[] Blips => World.Blips.Where(b => b.Exists()).ToArray();

        // Forgets the scripts and makes a new world.
        public static void Reset()
        {
            Now = 0;
            Scripts.Clear();
            Timers.Clear();
            Commands.Clear();
            PhoneNumbers.Clear();
            World.Reset();
            Game.TimeScale = 1f;
        }

        public static void KeyDown(Keys key)
        {
            Scripts.ToList().ForEach(s => s.RaiseKey(key, true));
        }

        public static void KeyUp(Keys key)
        {
            Scripts.ToList().ForEach(s => s.RaiseKey(key, false));
        }

        // Lets game time pass, firing each script's Tick and each running timer when it is due.
        public static void Advance(int ms)
        {
            long end = Now + ms;
            while (true)
            {
                IClocked next = Scripts.Cast<IClocked>().Concat(Timers).OrderBy(c => c.Due).FirstOrDefault();
                if (next == null || next.Due > end)
                {
                    break;
                }
                Now = Math.Max(Now, next.Due);
                next.Fire();
            }
            Now = Math.Max(Now, end);
        }

        public static void DrawFrame()
        {
            Graphics graphics = new Graphics();
            Scripts.ToList().ForEach(s => s.RaisePerFrameDrawing(graphics));
        }

        // A console line: the command, then its parameters.
        public static void RunConsole(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            ConsoleCommandDelegate command;
            if (words.Length > 0 && Commands.TryGetValue(words[0], out command))
            {
                command(new ParameterCollection(words.Skip(1).ToArray()));
            }
            else
            {
                Game.Console.Print("Unknown command: " + line);
            }
        }

        public static void Dial(string number)
        {
            PhoneNumbers.Where(p => p.Key == number).ToList().ForEach(p => p.Value());
        }

        public static Vehicle PlaceVehicle(Vector3 position)
        {
            Vehicle vehicle = new Vehicle { Position = position };
            World.Vehicles.Add(vehicle);
            return vehicle;
        }

        public static void SeatPlayer(Vehicle vehicle)
        {
            World.Player.Character.CurrentVehicle = vehicle;
        }

        // The player, the time scale and every ped, vehicle and blip, a line each.
        public static string Status()
        {
            Player player = World.Player;
            Ped character = player.Character;
            StringBuilder text = new StringBuilder();
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "player {0} health {1}{2} money {3} wanted {4}{5}{6} time scale {7}",
                character.Position, character.Health, character.isDead ? " dead" : "", player.Money, player.WantedLevel,
                character.CurrentVehicle != null ? " in vehicle " + World.Vehicles.IndexOf(character.CurrentVehicle) : "",
                Now < character.RagdollUntil ? " ragdoll" : "", Game.TimeScale));
            foreach (Ped ped in World.Peds.Where(p => p != character && p.Exists()))
            {
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "ped {0} {1} health {2}{3}{4} {5}", World.Peds.IndexOf(ped), ped.Position, ped.Health,
                    ped.isDead ? " dead" : "", Now < ped.RagdollUntil ? " ragdoll" : "", ped.CurrentTask).TrimEnd());
            }
            foreach (Vehicle vehicle in World.Vehicles)
            {
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "vehicle {0} {1} engine {2}{3}", World.Vehicles.IndexOf(vehicle), vehicle.Position,
                    vehicle.EngineHealth, vehicle.Wrecked ? " wrecked" : ""));
            }
            foreach (Blip blip in Blips)
            {
                text.AppendLine(string.Format(CultureInfo.InvariantCulture, "blip {0} {1}{2}", blip.Position, blip.Color, blip.RouteActive ? " route" : ""));
            }
            return text.ToString();
        }
    }
}
