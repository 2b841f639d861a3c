using System.IO;
using System.Windows.Forms;
using Drasavel;
using GTA;
using Xunit;

namespace ScriptTests
{
    public class BlastForceTests : ScriptTest
    {
        public BlastForceTests() : base("blastforce.ini", "0bars.png", "1bars.png", "2bars.png", "3bars.png")
        {
        }

        /// <summary>
        /// The first line of Host.Status belongs to the player and carries the ragdoll flag; a
        /// trailing carriage return left by AppendLine does not matter to Contains checks.
        /// </summary>
        private static string PlayerStatus => Host.Status().Split('\n')[0];

        // With the shipped settings: cools down, holds the key for that many levels, releases it and presses it again.
        private static void Blast(int levels)
        {
            // 5000 ms covers the shipped cooldown; the indicator test shows the sprite turning
            // from red to white by then.
            Host.Advance(5000);
            Host.KeyDown(Keys.MButton);
            // Each 4000 ms held is one level at the default ChargeDelay, so levels = 3 holds for
            // 12000 ms.
            Host.Advance(4000 * levels);
            // The blast comes on the press after the release, not on the release itself: in the
            // cooldown test the vehicle moves only when such a later press comes.
            Host.KeyUp(Keys.MButton);
            Host.KeyDown(Keys.MButton);
        }

        [Fact]
        public void SettingsAreShownAndReloaded()
        {
            // Key K, CoolDownTime 1 and a 3000 ms ChargeDelay, plus one option under LEVEL2;
            // SloMoDelay is absent from the file, so the 900 shown comes from the script itself.
            File.WriteAllText("blastforce.ini", "[GLOBAL]\nKey = K\nCoolDownTime = 1\nChargeDelay = 3000\n[LEVEL2]\nBlastRangePeds = 12\n");
            new BlastForce();
            Host.RunConsole("blastforce showsettings");
            string shown = Shown();
            Assert.Contains(" * Key: K", shown);
            Assert.Contains(" * ChargeDelay: 3000", shown);
            // The newline keeps a longer value such as 120 from passing as 12.
            Assert.Contains(" * BlastRangePeds: 12\n", shown);
            Assert.Contains(" * SloMoDelay: 900", shown);

            File.WriteAllText("blastforce.ini", "[GLOBAL]\nKey = K\nCoolDownTime = 1\nChargeDelay = 500\n");
            Host.RunConsole("blastforce reloadsettings");
            Host.RunConsole("blastforce showsettings");
            Assert.Contains(" * ChargeDelay: 500", Shown());
            // 1000 ms covers CoolDownTime = 1, and 500 ms of holding K is one level at the
            // reloaded ChargeDelay, so one bar shows; at the old 3000 it would still show 0 bars.
            Host.Advance(1000);
            Host.KeyDown(Keys.K);
            Host.Advance(500);
            Host.DrawFrame();
            Assert.Contains("[sprite] 1bars.png White", Shown());
        }

        [Fact]
        public void WithoutTheFileItWarnsAndUsesTheDefaults()
        {
            File.Delete("blastforce.ini");
            new BlastForce();
            Host.RunConsole("blastforce showsettings");
            string shown = Shown();
            // The texts are checked as the script writes them, to the console and to the screen.
            Assert.Contains("[console] Blastforce Mod: Cant file INI", shown);
            Assert.Contains("[screen] Blastforce cant find INI file!", shown);
            Assert.Contains(" * Key: MButton", shown);
            Assert.Contains(" * ChargeDelay: 4000", shown);
        }

        [Fact]
        public void LevelOneThrowsAndHurtsOnlyWhatIsInItsRanges()
        {
            new BlastForce();
            Vehicle near = Host.PlaceVehicle(new Vector3(20f, 0f, 0f));
            Vehicle far = Host.PlaceVehicle(new Vector3(0f, 40f, 0f));
            Ped nearPed = World.CreatePed(new Vector3(0f, -10f, 0f));
            Ped farPed = World.CreatePed(new Vector3(25f, 0f, 0f));
            Blast(1);
            // Traced: the vehicle at 20 m is pushed 15 m out to 35 and loses 250 engine health,
            // and the ped at 10 m is pushed 8 m to -18 and loses 25 health; the vehicle at 40 m
            // and the ped at 25 m stay untouched, so level one reaches vehicles between 20 and 40
            // m and peds between 10 and 25 m.
            Assert.Equal(35f, near.Position.X, 3);
            Assert.Equal(750f, near.EngineHealth);
            Assert.Equal(-18f, nearPed.Position.Y, 3);
            Assert.Equal(75, nearPed.Health);
            Assert.Equal(new Vector3(0f, 40f, 0f), far.Position);
            Assert.Equal(1000f, far.EngineHealth);
            Assert.Equal(new Vector3(25f, 0f, 0f), farPed.Position);
            Assert.Equal(100, farPed.Health);
            // The player on foot ragdolls, and level one leaves the time scale at 1.
            Assert.Contains(" ragdoll", PlayerStatus);
            Assert.Equal(1f, Game.TimeScale);
        }

        [Fact]
        public void LevelThreeExplodesAfterItsDelayKillsAndSlowsTime()
        {
            new BlastForce();
            Vehicle vehicle = Host.PlaceVehicle(new Vector3(100f, 0f, 0f));
            Ped ped = World.CreatePed(new Vector3(0f, 90f, 0f));
            Blast(3);
            // The vehicle at 100 m is thrown 180 m out to 280, the ped at 90 m dies at once, and
            // time runs at half speed.
            Assert.Equal(280f, vehicle.Position.X, 3);
            Assert.True(ped.isDead);
            Assert.Equal(0.5f, Game.TimeScale);
            // The engine still reads 1000 after 500 ms and is wrecked at 0 by 700 ms, so the
            // delayed explosion falls between them; slow motion outlasts 700 ms and ends by 1000
            // ms.
            Host.Advance(500);
            Assert.Equal(1000f, vehicle.EngineHealth);
            Host.Advance(200);
            Assert.Contains("engine 0 wrecked", Host.Status());
            Assert.Equal(0.5f, Game.TimeScale);
            Host.Advance(300);
            Assert.Equal(1f, Game.TimeScale);
        }

        [Fact]
        public void APlayerInAVehiclePushesItDownInsteadOfRagdolling()
        {
            new BlastForce();
            Vehicle own = Host.PlaceVehicle(new Vector3(0f, 0f, 0f));
            Host.SeatPlayer(own);
            Blast(1);
            // When seated, the player's own vehicle at the centre moves 2.5 m straight down
            // instead of outward, and the player line has no ragdoll flag.
            Assert.Equal(new Vector3(0f, 0f, -2.5f), own.Position);
            Assert.DoesNotContain("ragdoll", PlayerStatus);
        }

        [Fact]
        public void NothingBlastsBeforeTheFirstLevelDuringTheCooldownOrForADeadOrSwimmingPlayer()
        {
            Ped player = new BlastForce().Player.Character;
            Vehicle vehicle = Host.PlaceVehicle(new Vector3(10f, 0f, 0f));
            // This press falls in the cooldown: after 5000 ms the sprite still shows 0 bars, so no
            // charge started, though 5000 ms of holding would be a level.
            Host.KeyDown(Keys.MButton);
            Host.Advance(5000);
            Host.DrawFrame();
            Assert.Contains("[sprite] 0bars.png White", Shown());

            // 3000 ms is short of the 4000 ms first level, so the release and the press throw
            // nothing.
            Host.KeyDown(Keys.MButton);
            Host.Advance(3000);
            Host.KeyUp(Keys.MButton);
            Host.KeyDown(Keys.MButton);
            Assert.Equal(10f, vehicle.Position.X);

            // 4000 ms held makes one level; the presses at z = -1 (swimming) and while dead fire
            // nothing, and the level survives them.
            Host.Advance(4000);
            Host.KeyUp(Keys.MButton);
            player.Position = new Vector3(0f, 0f, -1f);
            Host.KeyDown(Keys.MButton);
            player.Position = new Vector3(0f, 0f, 0f);
            player.Die();
            Host.KeyDown(Keys.MButton);
            Assert.Equal(10f, vehicle.Position.X);

            // Back at health 100, a press alone fires the stored level: the vehicle at 10 m goes
            // to 25, the same 15 m push as in the level-one test.
            player.Health = 100;
            Host.KeyDown(Keys.MButton);
            Assert.Equal(25f, vehicle.Position.X, 3);
        }

        [Fact]
        public void TheIndicatorShowsCooldownReadinessAndLevel()
        {
            new BlastForce();
            Host.DrawFrame();
            // Red while cooling down, white once ready, then one more bar for each 4000 ms held,
            // up to three.
            Assert.Contains("[sprite] 0bars.png Red", Shown());
            Host.Advance(5000);
            Host.DrawFrame();
            Assert.Contains("[sprite] 0bars.png White", Shown());
            Host.KeyDown(Keys.MButton);
            for (int level = 1; level <= 3; level++)
            {
                Host.Advance(4000);
                Host.DrawFrame();
                Assert.Contains("[sprite] " + level + "bars.png White", Shown());
            }

            File.WriteAllText("blastforce.ini", "[GLOBAL]\nShowIndicator = false\n");
            Host.RunConsole("blastforce reloadsettings");
            // Discards the reload's output, so only the frame's output is checked.
            Shown();
            Host.DrawFrame();
            Assert.DoesNotContain("[sprite]", Shown());
        }
    }
}
