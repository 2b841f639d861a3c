// Plays the part of GTA IV with ScriptHookDotNet: creates the two scripts as the hook would, then reads what
// the player does, one command a line, from standard input until its end. See README.md for the commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA;

namespace ScriptHost
{
    public static class Program
    {
        /// <summary>
        /// Commands are matched case-sensitively in Run, but key names are not.
        /// </summary>
        private const string Usage = "Usage: down KEY | up KEY | wait MS | frame | console LINE | dial NUMBER | ped X Y Z | vehicle X Y Z"
            + " | goto X Y Z | enter | hurt N | wanted N | die | status";

        public static void Main()
        {
            // The game's folder holds blastforce.ini, the textures and randomMissions.ini.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // The Script constructor loads the INI named after the class and adds the script to
            // Host.Scripts. game is used only for Player, which is World.Player for every script.
            Script game = new Drasavel.BlastForce();
            // The instance is not stored here, because the Script constructor registers each
            // script in Host.Scripts.
            new randomMissionsCS.randomMissions();
            Console.WriteLine(Usage);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Runs of spaces count as one separator, so a blank or all-space line gives no
                // words and is skipped.
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                try
                {
                    if (words.Length > 0)
                    {
                        // rest is the line with its command word removed and its inner spacing
                        // kept: '  console  a  b ' gives 'a  b'.
                        Run(game.Player, words[0], words.Skip(1).ToArray(), line.Trim().Substring(words[0].Length).Trim());
                    }
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidOperationException || e is IndexOutOfRangeException || e is OverflowException)
                {
                    // An unknown command, a missing or unparsable argument, or no vehicle to enter
                    // lands here: the usage is printed and reading goes on. Any other exception
                    // type ends the program.
                    Console.WriteLine(Usage);
                }
            }
        }

        private static void Run(Player player, string command, string[] args, string rest)
        {
            Ped character = player.Character;
            switch (command)
            {
                case "down":
                    Host.KeyDown((Keys)Enum.Parse(typeof(Keys), args[0], true));
                    break;
                case "up":
                    Host.KeyUp((Keys)Enum.Parse(typeof(Keys), args[0], true));
                    break;
                case "wait":
                    Host.Advance(int.Parse(args[0], CultureInfo.InvariantCulture));
                    break;
                case "frame":
                    Host.DrawFrame();
                    break;
                case "console":
                    Host.RunConsole(rest);
                    break;
                case "dial":
                    Host.Dial(args[0]);
                    break;
                case "ped":
                    World.CreatePed(Position(args));
                    break;
                case "vehicle":
                    Host.PlaceVehicle(Position(args));
                    break;
                case "goto":
                    character.Position = Position(args);
                    break;
                case "enter":
                    // A radius of float.MaxValue finds the nearest existing vehicle anywhere. If
                    // there is none, the null becomes InvalidOperationException and the usage line
                    // is shown.
                    Host.SeatPlayer(World.GetClosestVehicle(character.Position, float.MaxValue, null) ?? throw new InvalidOperationException());
                    break;
                case "hurt":
                    int damage = int.Parse(args[0], CultureInfo.InvariantCulture);
                    // Every existing ped except the player's own character loses health, however
                    // far away. Health can fall below zero: hurt 60 twice takes 100 to -20.
                    foreach (Ped ped in World.GetPeds(character.Position, float.MaxValue).Where(p => p != character))
                    {
                        ped.Health -= damage;
                    }
                    break;
                case "wanted":
                    player.WantedLevel = int.Parse(args[0], CultureInfo.InvariantCulture);
                    break;
                case "die":
                    character.Die();
                    break;
                case "status":
                    Console.Write(Host.Status());
                    break;
                default:
                    throw new FormatException();
            }
        }

        private static Vector3 Position(string[] args)
        {
            // Every argument is parsed, so a fourth word must also be a number, and fewer than
            // three words give IndexOutOfRangeException. InvariantCulture makes '.' the decimal
            // mark on any locale: 'goto 10 -5.5 0' gives (10, -5.5, 0).
            float[] xyz = args.Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }
    }
}
