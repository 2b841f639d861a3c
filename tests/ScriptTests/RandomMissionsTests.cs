using System;
using System.Linq;
using System.Windows.Forms;
using GTA;
using randomMissionsCS;
using Xunit;

namespace ScriptTests
{
    public class RandomMissionsTests : ScriptTest
    {
        private readonly Player player;

        public RandomMissionsTests() : base("randomMissions.ini")
        {
            player = new randomMissions().Player;
        }

        /// <summary>
        /// Peds within 50 m of the player, other than the player; no test places others, so after a
        /// start these are the mission's targets.
        /// </summary>
        private Ped[] Enemies => World.GetPeds(player.Character.Position, 50f).Where(p => p != player.Character).ToArray();

        // The kind is random: starts missions and goes to each checkpoint until one shows the text, ending the others.
        private void StartMission(string text)
        {
            // After 50 attempts without the text, the loop gives up with an exception.
            for (int i = 0; i < 50; i++)
            {
                Host.KeyDown(Keys.M);
                // Moves the player onto the only blip, the checkpoint, to reach it.
                player.Character.Position = Host.Blips.Single().Position;
                // The start took 2.5 s of game time, so the script's one-second tick is due at once, and only once.
                Host.Advance(100);
                if (Shown().Contains(text))
                {
                    return;
                }
                // Ends a mission of the wrong kind, so the next M press can start another.
                Host.KeyDown(Keys.N);
            }
            throw new InvalidOperationException("No mission showed " + text);
        }

        [Fact]
        public void TheStartKeyOrThePhoneStartsOneMissionAtATime()
        {
            Host.KeyDown(Keys.M);
            // Exactly one checkpoint, yellow, between 150 and 1000 m from the player.
            Blip checkpoint = Host.Blips.Single();
            Assert.Equal(BlipColor.Yellow, checkpoint.Color);
            Assert.InRange(checkpoint.Position.DistanceTo(player.Character.Position), 150f, 1000f);
            Assert.Contains("[screen] Go to ", Shown());

            // With a mission running, neither a second M nor the phone starts another: no new text
            // appears and there is still one blip.
            Host.KeyDown(Keys.M);
            Host.Dial("5550100");
            Assert.DoesNotContain("Go to", Shown());
            Assert.Single(Host.Blips);

            Host.KeyDown(Keys.N);
            Host.Dial("5550100");
            Assert.Contains("[screen] Go to ", Shown());
        }

        [Fact]
        public void AKillMissionArmsEnemiesWhoFleeWhenHurtAndPaysWhenAllAreDead()
        {
            StartMission("[screen] Kill all the targets");
            Ped[] enemies = Enemies;
            // A kill mission has 2 to 10 targets, each with its own blip, each an enemy holding a
            // bat with ammo and fighting.
            Assert.InRange(enemies.Length, 2, 10);
            Assert.Equal(enemies.Length, Host.Blips.Length);
            Assert.All(enemies, e => Assert.True(e.Enemy && e.Weapons.BaseballBat.Ammo > 0 && (e.isShooting || e.isInMeleeCombat)));

            // At health 10 the next tick makes that target stop fighting and flee, its status line
            // showing EnterVehicle, FleeFromChar, while an unhurt target keeps fighting.
            enemies[0].Health = 10;
            Host.Advance(1000);
            Assert.False(enemies[0].isShooting || enemies[0].isInMeleeCombat);
            Assert.True(enemies[1].isShooting || enemies[1].isInMeleeCombat);
            Assert.Contains("EnterVehicle, FleeFromChar", Host.Status());

            Array.ForEach(enemies, e => e.Die());
            // Once all targets are dead, 10 s of ticks are enough to pay $200 and remove every
            // blip.
            Host.Advance(10000);
            Assert.Contains("[screen] Mission complete! Here is $200", Shown());
            Assert.Equal(200, player.Money);
            Assert.Empty(Host.Blips);
        }

        [Fact]
        public void AKillMissionFinishedAfter240SecondsFails()
        {
            StartMission("[screen] Kill all the targets");
            // When 240 s have passed since the start, killing every target brings the too-late
            // failure and no pay.
            Host.Advance(240000);
            Array.ForEach(Enemies, e => e.Die());
            Host.Advance(10000);
            Assert.Contains("[screen] Mission failed, you're too late", Shown());
            Assert.Equal(0, player.Money);
        }

        [Fact]
        public void AWantedMissionCompletesWhenTheWantedLevelIsGone()
        {
            player.WantedLevel = 6;
            StartMission("[screen] Get rid of your wanted level");
            // Starting from level 6, the check only bounds the level to 0–5 after the start; the
            // mission completes once the level reaches 0, not at 3.
            Assert.InRange(player.WantedLevel, 0, 5);
            player.WantedLevel = 3;
            Host.Advance(1000);
            Assert.DoesNotContain("Mission complete", Shown());

            player.WantedLevel = 0;
            Host.Advance(1000);
            Assert.Contains("[screen] Mission complete! Here is $200", Shown());
            Assert.Equal(200, player.Money);
        }

        [Fact]
        public void TheEndKeyFailsTheMissionAndRemovesItsBlipsAndEnemies()
        {
            StartMission("[screen] Kill all the targets");
            Ped[] enemies = Enemies;
            // N fails the mission at once, with no tick, and removes its blips and targets.
            Host.KeyDown(Keys.N);
            Assert.Contains("[screen] Mission failed!", Shown());
            Assert.Empty(Host.Blips);
            Assert.DoesNotContain(enemies, e => e.Exists());
        }

        [Fact]
        public void DeathRemovesTheMissionAndANewOneCanStart()
        {
            StartMission("[screen] Kill all the targets");
            Ped[] enemies = Enemies;
            // The player's death is seen on the next tick, which clears the blips and targets and
            // lets M start a new mission.
            player.Character.Die();
            Host.Advance(1000);
            Assert.Empty(Host.Blips);
            Assert.DoesNotContain(enemies, e => e.Exists());
            Host.KeyDown(Keys.M);
            Assert.Contains("[screen] Go to ", Shown());
        }
    }
}
