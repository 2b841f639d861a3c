// Stand-in for ScriptHookDotNet and GTA IV (neither is served by any registry): a small world of peds,
// vehicles and blips with one player, flat ground at Z = 0, water below it and every place a street.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GTA
{
    public static class World
    {
        internal static readonly Random Random = new Random();
        internal static readonly List<Ped> Peds = new List<Ped>();
        internal static readonly List<Vehicle> Vehicles = new List<Vehicle>();
        internal static readonly List<Blip> Blips = new List<Blip>();
        internal static Player Player;

        static World()
        {
            Reset();
        }

        internal static void Reset()
        {
            Peds.Clear();
            Vehicles.Clear();
            Blips.Clear();
            Player = new Player(CreatePed(new Vector3(0f, 0f, 0f)));
        }

        public static Vehicle[] GetVehicles(Vector3 position, float radius)
        {
            return Vehicles.Where(v => v.Exists() && v.Position.DistanceTo(position) <= radius).ToArray();
        }

        public static Ped[] GetPeds(Vector3 position, float radius)
        {
            return Peds.Where(p => p.Exists() && p.Position.DistanceTo(position) <= radius).ToArray();
        }

        public static string GetStreetName(Vector3 position)
        {
            // Gives the rounded coordinates, e.g. 'the street at 12 -3 0', where the game gives
            // the name of a real street.
            return string.Format(CultureInfo.InvariantCulture, "the street at {0:0} {1:0} {2:0}", position.X, position.Y, position.Z);
        }

        public static Vector3 GetNextPositionOnPavement(Vector3 position)
        {
            // This and GetNextPositionOnStreet only set Z to 0 and keep X and Y, where the game
            // finds the nearest pavement or road position.
            return new Vector3(position.X, position.Y, 0f);
        }

        public static Vector3 GetNextPositionOnStreet(Vector3 position)
        {
            return new Vector3(position.X, position.Y, 0f);
        }

        public static Ped CreatePed(Vector3 position)
        {
            Ped ped = new Ped { Position = position };
            Peds.Add(ped);
            return ped;
        }

        // Every vehicle of the stand-in is of one model.
        public static Vehicle GetClosestVehicle(Vector3 position, float radius, Model model)
        {
            return GetVehicles(position, radius).OrderBy(v => v.Position.DistanceTo(position)).FirstOrDefault();
        }
    }

    public class Player
    {
        internal Player(Ped character)
        {
            Character = character;
        }

        public Ped Character { get; }
        public int WantedLevel { get; set; }
        public int Money { get; set; }
    }

    public abstract class HandleObject
    {
        internal bool Deleted;

        public bool Exists()
        {
            return !Deleted;
        }
    }

    public class Ped : HandleObject
    {
        private Vector3 position;
        internal long RagdollUntil = -1;
        internal string CurrentTask = "";

        internal Ped()
        {
            Task = new PedTasks(this);
        }

        // A seated ped is where his vehicle is.
        public Vector3 Position
        {
            get { return CurrentVehicle != null ? CurrentVehicle.Position : position; }
            set { if (CurrentVehicle != null) CurrentVehicle.Position = value; else position = value; }
        }

        public int Health { get; set; } = 100;
        public bool isDead => Health <= 0;
        /// <summary>
        /// Swimming here means being below Z = 0 outside a vehicle, not a check for water as in the
        /// game.
        /// </summary>
        public bool isSwimming => !isInVehicle() && Position.Z < 0f;
        /// <summary>
        /// Any existing ped, and likewise any existing vehicle, counts as on screen here; the game
        /// checks whether it is in the camera's view.
        /// </summary>
        public bool isOnScreen => Exists();
        public bool isShooting => IsFighting && Weapons.HasGun;
        public bool isInMeleeCombat => IsFighting && !Weapons.HasGun;
        public Vehicle CurrentVehicle { get; internal set; }
        public bool AlwaysDiesOnLowHealth { get; set; }
        public bool Enemy { get; set; }
        public bool WillUseCarsInCombat { get; set; }
        public PedWeapons Weapons { get; } = new PedWeapons();
        public PedTasks Task { get; }

        private bool IsFighting => !isDead && Exists() && CurrentTask == "FightAgainst";

        public bool isInVehicle()
        {
            return CurrentVehicle != null;
        }

        public bool isSittingInVehicle()
        {
            return CurrentVehicle != null;
        }

        public void ForceRagdoll(int duration, bool forceAlways)
        {
            RagdollUntil = Host.Now + duration;
        }

        public void ApplyForce(Vector3 force)
        {
            Position = Position + force;
        }

        public void Die()
        {
            Health = 0;
        }

        public void SayAmbientSpeech(string phrase)
        {
            Console.WriteLine("[speech] " + phrase);
        }

        public void Delete()
        {
            Deleted = true;
        }
    }

    public class PedWeapons
    {
        public PedWeapon BaseballBat { get; } = new PedWeapon(1);
        public PedWeapon Uzi { get; } = new PedWeapon(600);
        public PedWeapon Glock { get; } = new PedWeapon(200);
        public PedWeapon BasicShotgun { get; } = new PedWeapon(60);

        internal bool HasGun => Uzi.Ammo > 0 || Glock.Ammo > 0 || BasicShotgun.Ammo > 0;
    }

    public class PedWeapon
    {
        internal PedWeapon(int maxAmmo)
        {
            MaxAmmo = maxAmmo;
        }

        public int Ammo { get; set; }
        public int MaxAmmo { get; }
    }

    public enum Weapon
    {
        Misc_AnyWeapon
    }

    // A ped does one task, or one sequence of tasks, at a time.
    public class PedTasks
    {
        private readonly Ped ped;

        internal PedTasks(Ped ped)
        {
            this.ped = ped;
        }

        public void PerformSequence(TaskSequence sequence)
        {
            ped.CurrentTask = string.Join(", ", sequence.Tasks);
        }

        public void ClearAllImmediately()
        {
            ped.CurrentTask = "";
        }

        public void FightAgainst(Ped target)
        {
            // The target is ignored and only the task name is stored, which isShooting and
            // isInMeleeCombat read; in the game the ped attacks that target.
            ped.CurrentTask = "FightAgainst";
        }

        public void DriveTo(Vector3 position, float speed, bool obeyTrafficLaws)
        {
            ped.CurrentTask = "DriveTo " + position;
        }
    }

    public class TaskSequence
    {
        internal readonly List<string> Tasks = new List<string>();

        public TaskSequence()
        {
            AddTask = new SequenceTasks(Tasks);
        }

        public SequenceTasks AddTask { get; }
    }

    public class SequenceTasks
    {
        private readonly List<string> tasks;

        internal SequenceTasks(List<string> tasks)
        {
            this.tasks = tasks;
        }

        public void SwapWeapon(Weapon weapon)
        {
            tasks.Add("SwapWeapon");
        }

        public void GuardCurrentPosition()
        {
            tasks.Add("GuardCurrentPosition");
        }

        public void EnterVehicle()
        {
            tasks.Add("EnterVehicle");
        }

        public void FleeFromChar(Ped ped)
        {
            tasks.Add("FleeFromChar");
        }
    }

    public class Model
    {
        public Model(string name)
        {
            Name = name;
        }

        internal string Name { get; }
    }

    public enum VehicleSeat
    {
        Driver
    }

    public class Vehicle : HandleObject
    {
        internal bool Wrecked;

        internal Vehicle()
        {
        }

        public Vector3 Position { get; set; }
        public bool isOnScreen => Exists();
        public bool isRequiredForMission { get; set; }
        public float Dirtyness { get; set; }
        public float EngineHealth { get; set; } = 1000f;

        public void ApplyForce(Vector3 force)
        {
            Position = Position + force;
        }

        // The stand-in's vehicles have no heading, so a force relative to one is a force in the world.
        public void ApplyForceRelative(Vector3 force, Vector3 offset)
        {
            Position = Position + force;
        }

        public void Explode()
        {
            // Only marks the vehicle wrecked and zeroes engine health; peds in it or near it take
            // no damage, unlike an explosion in the game.
            Wrecked = true;
            EngineHealth = 0f;
        }

        public Ped GetPedOnSeat(VehicleSeat seat)
        {
            return World.Peds.FirstOrDefault(p => p.Exists() && p.CurrentVehicle == this);
        }
    }

    public enum BlipColor
    {
        Default,
        Yellow
    }

    public class Blip : HandleObject
    {
        private readonly Ped ped;
        private readonly Vector3 position;

        private Blip(Ped ped, Vector3 position)
        {
            this.ped = ped;
            this.position = position;
            World.Blips.Add(this);
        }

        // Where the blip stands on the map; one on a ped follows him.
        public Vector3 Position => ped != null ? ped.Position : position;
        public BlipColor Color { get; set; }
        public bool RouteActive { get; set; }

        public static Blip AddBlip(Vector3 position)
        {
            return new Blip(null, position);
        }

        public static Blip AddBlip(Ped ped)
        {
            return new Blip(ped, ped.Position);
        }

        public void Delete()
        {
            Deleted = true;
        }
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vector3 operator *(Vector3 v, float scale)
        {
            return new Vector3(v.X * scale, v.Y * scale, v.Z * scale);
        }

        public static Vector3 Normalize(Vector3 v)
        {
            return v * (1f / (float)Math.Sqrt(v.X * v.X + v.Y * v.Y + v.Z * v.Z));
        }

        // A random point at that distance on the same level.
        public Vector3 Around(float distance)
        {
            double angle = World.Random.NextDouble() * 2 * Math.PI;
            return new Vector3(X + distance * (float)Math.Cos(angle), Y + distance * (float)Math.Sin(angle), Z);
        }

        public float DistanceTo(Vector3 other)
        {
            Vector3 d = this - other;
            return (float)Math.Sqrt(d.X * d.X + d.Y * d.Y + d.Z * d.Z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", X, Y, Z);
        }
    }
}
