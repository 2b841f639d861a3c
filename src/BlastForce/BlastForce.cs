/*
 * Runs a charge-and-release blast for the player, driven by a single configurable key, a cooldown
 * and four game timers. A key press starts ChargeTimer, which raises iForceIndex from -1 to at
 * most 2. A key release arms the blast at the reached level, and the next press runs DoForce with
 * that level's LevelSettings. DoForce pushes and damages nearby vehicles and peds, can queue
 * vehicles for ExplodeTimer, and can start a slow-motion ramp on SlowMoTimer. The shared flags and
 * index also pick the sprite drawn each frame. Settings come from blastforce.ini, with built-in
 * defaults for any missing value, and the console command can reload them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GTA;
using System.Windows.Forms;
using System.Drawing;

namespace Drasavel
{
    public class BlastForce : GTA.Script
    {
        //classes for settings
        class LevelSettings
        {
            /// <summary>
            /// Tuning for one charge level, filled from the INI sections LEVEL1 to LEVEL3. Ranges
            /// are search radii around the player, forces scale a unit direction vector, and each
            /// damage value is subtracted only when the target's current value is at least that
            /// large.
            /// </summary>
            public float BlastRangeVehicles;
            public float BlastRangePeds;
            public float BlastForceVehicles;
            public float BlastForcePeds;
            public float VehiclesEngineDamage;
            public int PedHealthDamage;
            public bool VehicleExplode;
            public bool PedDies;
            public bool SloMo;
            public float SloMoScale;
            public LevelSettings()
            {
            }
        }
        /// <summary>
        /// Settings shared by all levels. ChargeDelay, ExplodeDelay and SloMoDelay become timer
        /// intervals in milliseconds. CoolDownTime is counted in one-second ticks of CoolDownTimer.
        /// The indicator values are screen units for the sprite rectangle.
        /// </summary>
        class GlobalSettings
        {
            public Keys Key;
            public int CoolDownTime;
            public int ChargeDelay;
            public int ExplodeDelay;
            public int SloMoDelay;
            public float IndicatorPosX;
            public float IndicatorPosY;
            public float IndicatorScaleX;
            public float IndicatorScaleY;
            public bool ShowIndicator;
            public GlobalSettings()
            {
            }
        }

        //instances
        private LevelSettings[] LvlSettings = new LevelSettings[3];
        private GlobalSettings GlbSettings = new GlobalSettings();

        /// <summary>
        /// The cooldown and no-force sprites load the same image and are told apart only by the red
        /// or white tint used when drawing. texBars is indexed by iForceIndex 0 to 2, so only three
        /// of its slots are loaded.
        /// </summary>
        private Texture texCooldown;
        private Texture texNoForce;
        private Texture[] texBars = new Texture[4]; 

        /// <summary>
        /// ChargeTimer raises the charge level, CoolDownTimer counts cooldown seconds, SlowMoTimer
        /// ramps time scale back to normal after a slow-motion blast, and ExplodeTimer detonates
        /// the queued vehicles after a delay.
        /// </summary>
        private GTA.Timer ChargeTimer;
        private GTA.Timer CoolDownTimer;
        private GTA.Timer SlowMoTimer;
        private GTA.Timer ExplodeTimer;


        /// <summary>
        /// Together these flags form the blast cycle: cooled, then charging while the key is held,
        /// then ready after release, then blast and back to cooling.
        /// </summary>
        private bool bCharging;
        private bool bReadyToBlast;
        private bool bCooled;
        /// <summary>
        /// -1 means no level has been reached yet. Values 0 to 2 index both LvlSettings and
        /// texBars, and ChargeTimer never pushes the value past 2.
        /// </summary>
        private int iForceIndex = -1;
        /// <summary>
        /// Keeps the level of the last blast, because iForceIndex is reset to -1 right after
        /// DoForce while SlowMoTimer still needs that level's SloMoScale.
        /// </summary>
        private int iPrevForceIndex;
        /// <summary>
        /// Counts elapsed cooldown seconds; CoolDownTimer_Tick sets it back to zero once the
        /// cooldown ends.
        /// </summary>
        private uint uCoolCounter;

        /// <summary>
        /// Vehicles waiting for ExplodeTimer when the blast level has VehicleExplode set.
        /// </summary>
        private List<GTA.Vehicle> lVehicles = new List<GTA.Vehicle>();

        /// <summary>
        /// Order matters here. The three LevelSettings objects must exist before LoadSettings
        /// writes into them, and LoadSettings runs before the timers are created so that their
        /// intervals take the loaded delays. Passing false skips the interval update, which would
        /// otherwise touch timers that do not exist yet.
        /// </summary>
        public BlastForce()
        {
            Game.Console.Print("Blastforce v1.1 loaded");

            //settings
            texCooldown = Resources.GetTexture("0bars.png");
            texNoForce = Resources.GetTexture("0bars.png");
            texBars[0] = Resources.GetTexture("1bars.png");
            texBars[1] = Resources.GetTexture("2bars.png");
            texBars[2] = Resources.GetTexture("3bars.png");
            LvlSettings[0] = new LevelSettings();
            LvlSettings[1] = new LevelSettings();
            LvlSettings[2] = new LevelSettings();
            LoadSettings(false);//load

            KeyDown += new GTA.KeyEventHandler(BlastForce_KeyDown);
            KeyUp += new GTA.KeyEventHandler(BlastForce_KeyUp);
            PerFrameDrawing += new GraphicsEventHandler(BlastForce_PerFrameDrawing);
            // Only the first parameter is read, and it is checked against the texts 'showsettings'
            // and 'reloadsettings'.
            BindConsoleCommand("blastforce", new ConsoleCommandDelegate(BlastForce_ConsoleCommand),"Parameters: 'reloadsettings' & 'showsettings'");

            ChargeTimer = new GTA.Timer();
            ChargeTimer.Tick+=new EventHandler(ChargeTimer_Tick);
            ChargeTimer.Interval = GlbSettings.ChargeDelay;

            CoolDownTimer = new GTA.Timer();
            CoolDownTimer.Tick+=new EventHandler(CoolDownTimer_Tick);
            // A fixed one-second interval makes each tick one unit of CoolDownTime. With the
            // default of 5, a blast becomes available about five seconds after load and after each
            // use.
            CoolDownTimer.Interval = 1000;
            CoolDownTimer.Start();

            SlowMoTimer = new GTA.Timer();
            SlowMoTimer.Tick+=new EventHandler(SlowMoTimer_Tick);
            SlowMoTimer.Interval = GlbSettings.SloMoDelay;

            ExplodeTimer = new GTA.Timer();
            ExplodeTimer.Tick+=new EventHandler(ExplodeTimer_Tick);
            ExplodeTimer.Interval = GlbSettings.ExplodeDelay;
        }
        
        /// <summary>
        /// Releasing the key ends charging. If at least one ChargeTimer tick has happened, the
        /// current level is kept and the blast is armed for the next press. A release before the
        /// first tick only stops the timer, and iForceIndex stays at -1.
        /// </summary>
        private void BlastForce_KeyUp(object sender, GTA.KeyEventArgs e)
        {
            if (e.Key == GlbSettings.Key && bCharging == true)
            {
                if (iForceIndex != -1)
                {
                    ChargeTimer.Stop();
                    bReadyToBlast = true;
                    bCharging = false;
                }
                else
                    ChargeTimer.Stop();
                
            }
        }

        /// <summary>
        /// Runs ExplodeDelay milliseconds after a blast with VehicleExplode. Each queued vehicle is
        /// detonated only if it still exists, so vehicles removed by the game in the meantime are
        /// skipped.
        /// </summary>
        private void ExplodeTimer_Tick(object sender, EventArgs e)
        {
            foreach(GTA.Vehicle v in lVehicles)
            {
                if (Exists(v))
                {
                    if (v.Exists())
                    {
                         v.Explode();
                    }
                }
            }
            // Emptying the queue means later ticks do nothing until DoForce queues more vehicles.
            lVehicles.Clear();
        }

        /// <summary>
        /// Fires SloMoDelay milliseconds after a slow-motion blast and eases the game back to
        /// normal speed instead of jumping straight to it. Wait blocks this script during the ramp.
        /// </summary>
        private void SlowMoTimer_Tick(object sender, EventArgs e)
        {
            // Example: with a SloMoScale of 0.5 the loop takes about 50 steps of 0.01, each held
            // for 17 ms, so the ramp lasts roughly 850 ms.
            for (float i = LvlSettings[iPrevForceIndex].SloMoScale; i <= 1f; i += 0.01f)
            {
                Game.TimeScale = i;
                Wait(17);
            }
            // Float steps of 0.01 can stop just short of 1, so the scale is set exactly
            // afterwards.
            Game.TimeScale = 1f;
            SlowMoTimer.Stop();
        }

        /// <summary>
        /// Counts one second per tick. When the count reaches CoolDownTime, the counter resets,
        /// this timer stops, and bCooled allows the key to start a new charge.
        /// </summary>
        private void CoolDownTimer_Tick(object sender, EventArgs e)
        {
            uCoolCounter++;
            if (uCoolCounter >= GlbSettings.CoolDownTime)
            {
                uCoolCounter = 0;
                CoolDownTimer.Stop();
                bCooled = true;
            }
        }

        /// <summary>
        /// Each ChargeDelay interval raises the level by one. With the default of 4000 ms, levels
        /// 0, 1 and 2 are reached after 4, 8 and 12 seconds of holding. The timer stops at 2, so
        /// the index cannot run past the three levels.
        /// </summary>
        private void ChargeTimer_Tick(object sender, EventArgs e)
        {
            iForceIndex++;
            if (iForceIndex == 2)
            {
                ChargeTimer.Stop();
            }
        }

        /// <summary>
        /// Draws the state indicator each frame: red while cooling down, white with no level while
        /// cooled, or the bar sprite for the level reached.
        /// </summary>
        private void BlastForce_PerFrameDrawing(object sender, GraphicsEventArgs e)
        {
            if (GlbSettings.ShowIndicator == false)
                return;
            e.Graphics.Scaling = FontScaling.ScreenUnits;
            if (bCooled == false)
            {
                e.Graphics.DrawSprite(texCooldown, new RectangleF(GlbSettings.IndicatorPosX, GlbSettings.IndicatorPosY, GlbSettings.IndicatorScaleX, GlbSettings.IndicatorScaleY), Color.Red);
            }
            else
            {
                if (iForceIndex == -1)
                {
                    e.Graphics.DrawSprite(texNoForce, new RectangleF(GlbSettings.IndicatorPosX, GlbSettings.IndicatorPosY, GlbSettings.IndicatorScaleX, GlbSettings.IndicatorScaleY), Color.White);
                }
                else
                {
                    // iForceIndex is 0 to 2 here, which matches the three loaded bar textures.
                    e.Graphics.DrawSprite(texBars[iForceIndex], new RectangleF(GlbSettings.IndicatorPosX, GlbSettings.IndicatorPosY, GlbSettings.IndicatorScaleX, GlbSettings.IndicatorScaleY), Color.White);
                }
            }
        }

        /// <summary>
        /// Pressing the key does nothing during cooldown. Once cooled, the first press starts
        /// charging, and a press after the release that armed the blast fires it.
        /// </summary>
        private void BlastForce_KeyDown(object sender, GTA.KeyEventArgs e)
        {
            if (e.Key == GlbSettings.Key && bCooled == true)
            {
                if (bReadyToBlast == false)
                {
                    bCharging = true;
                    ChargeTimer.Start();
                }
                else
                {
                    // Returning here leaves bReadyToBlast set, so the charged blast stays armed
                    // and a later press can fire it.
                    if (Player.Character.isDead)
                        return;
                    if (Player.Character.isSwimming)
                        return;

                    // DoForce reads iForceIndex, so the index is saved before the reset and
                    // cleared only after the blast has run.
                    iPrevForceIndex = iForceIndex;
                    DoForce();
                    iForceIndex = -1;
                    // Restarting the cooldown counter makes the indicator turn red and blocks new
                    // charges for CoolDownTime seconds.
                    CoolDownTimer.Start();
                    bCooled = false;
                    bReadyToBlast = false;
                }
            }
        }

        /// <summary>
        /// Applies the effects of the charged level. Vehicles and peds within their separate radii
        /// are pushed away from the player and then damaged, killed or queued for explosion. The
        /// player gets a recoil, and slow motion starts at once, with its ramp back to normal
        /// scheduled on SlowMoTimer.
        /// </summary>
        private void DoForce()
        {
            // Vehicles and peds use separate radii, so with the level 1 defaults vehicles up to 35
            // units away are affected but peds only up to 20.
            Vehicle[] surroundingVehicles = World.GetVehicles(Player.Character.Position, LvlSettings[iForceIndex].BlastRangeVehicles);
            Ped[] surroundingPeds = World.GetPeds(Player.Character.Position, LvlSettings[iForceIndex].BlastRangePeds);

            if (LvlSettings[iForceIndex].SloMo)
            {
                Game.TimeScale = LvlSettings[iForceIndex].SloMoScale;
            }

            foreach (Vehicle v in surroundingVehicles)
            {
                if (v != Player.Character.CurrentVehicle)
                {
                    if (v.Exists())
                    {
                        if (v.isOnScreen && !v.isRequiredForMission)
                        {
                            if (Exists(v))
                            {
                                // The direction is the unit vector from the player to the vehicle,
                                // so every target is pushed straight outward with the same
                                // strength. For example, level 2 pushes each vehicle with a
                                // magnitude of 36 regardless of distance.
                                v.ApplyForce(Vector3.Normalize(v.Position - Player.Character.Position) * LvlSettings[iForceIndex].BlastForceVehicles);
                                v.Dirtyness = 2f;

                                if (LvlSettings[iForceIndex].VehicleExplode)
                                {
                                    // Vehicles queued for explosion skip the engine damage below,
                                    // since they are about to be destroyed.
                                    lVehicles.Add(v);
                                }
                                else
                                {
                                    // Example with a damage of 500: an engine at 600 drops to 100,
                                    // but an engine at 400 is left unchanged because it is below
                                    // the damage value.
                                    if (v.EngineHealth >= LvlSettings[iForceIndex].VehiclesEngineDamage)
                                    {
                                        v.EngineHealth -= LvlSettings[iForceIndex].VehiclesEngineDamage;
                                    }
                                }
                            }
                        }
                    }
                }

                // This sits inside the loop, so the timer is started once for each vehicle found
                // when the flag is set.
                if (LvlSettings[iForceIndex].VehicleExplode)
                {
                    ExplodeTimer.Start();
                }
            }

            foreach (Ped p in surroundingPeds)
            {
                if (p != Player.Character)
                {
                    if (p.Exists())
                    {
                        if (p.isOnScreen && !p.isInVehicle())
                        {
                            if (Exists(p))
                            {
                                // Ragdolling the ped first lets the push that follows move the
                                // ped's body. Peds in vehicles were excluded above, and only peds
                                // on foot are handled here.
                                p.ForceRagdoll(2000, false);
                                p.ApplyForce(Vector3.Normalize(p.Position - Player.Character.Position) * LvlSettings[iForceIndex].BlastForcePeds);

                                if (LvlSettings[iForceIndex].PedDies)
                                {
                                    p.Die();
                                }
                                else
                                {
                                    // Same rule as engine damage. With the level 2 value of 60, a
                                    // ped at 100 health drops to 40, while a ped at 50 is left
                                    // untouched.
                                    if (p.Health >= LvlSettings[iForceIndex].PedHealthDamage)
                                    {
                                        p.Health -= LvlSettings[iForceIndex].PedHealthDamage;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Recoil for the player: on foot the player ragdolls for 800 ms, while in a vehicle a
            // downward force is applied at an offset point of that vehicle.
            if (!Player.Character.isSittingInVehicle())
            {
                Player.Character.ForceRagdoll(800, true);
            }
            else
            {
                Player.Character.CurrentVehicle.ApplyForceRelative(new Vector3(0f, 0f, -2.5f), new Vector3(0.2f, 0.5f, 0.1f));
            }

            // The time scale was lowered at the start of DoForce, and this timer schedules its
            // return to normal.
            if (LvlSettings[iForceIndex].SloMo)
            {
                SlowMoTimer.Start();
            }
        }

        /// <summary>
        /// Fills the global and level settings from blastforce.ini. Each getter's third argument is
        /// the default used when the key is absent. The bReloading flag controls whether running
        /// timers receive the new delays.
        /// </summary>
        private void LoadSettings(bool bReloading)
        {
            // A missing file only triggers a warning. Loading continues, and every value below
            // then comes from its default.
            if (System.IO.File.Exists("blastforce.ini") == false)
            {
                Game.Console.Print("Blastforce Mod: Cant file INI, loading default settings! Place INI in same folder as ScriptHookDotNet.asi");
                Game.DisplayText("Blastforce cant find INI file!");
            }

            //Load settings
            SettingsFile sf = SettingsFile.Open("blastforce.ini");
            sf.Load();
            //Global settings
            GlbSettings.Key = sf.GetValueKey("Key", "GLOBAL", Keys.MButton);
            GlbSettings.CoolDownTime = sf.GetValueInteger("CoolDownTime", "GLOBAL", 5);
            GlbSettings.IndicatorPosX = sf.GetValueFloat("IndicatorPosX", "GLOBAL", 0.03f);
            GlbSettings.IndicatorPosY = sf.GetValueFloat("IndicatorPosY", "GLOBAL", 0.05f);
            GlbSettings.IndicatorScaleX = sf.GetValueFloat("IndicatorScaleX", "GLOBAL", 0.06f);
            GlbSettings.IndicatorScaleY = sf.GetValueFloat("IndicatorScaleY", "GLOBAL", 0.06f);
            GlbSettings.ExplodeDelay = sf.GetValueInteger("ExplodeDelay", "GLOBAL", 600);
            GlbSettings.ChargeDelay = sf.GetValueInteger("ChargeDelay", "GLOBAL", 4000);
            GlbSettings.SloMoDelay = sf.GetValueInteger("SloMoDelay", "GLOBAL", 900);
            GlbSettings.ShowIndicator = sf.GetValueBool("ShowIndicator", "GLOBAL", true);
            //Level 1 settings
            LvlSettings[0].BlastRangeVehicles = sf.GetValueFloat("BlastRangeVehicles", "LEVEL1", 35f);
            LvlSettings[0].BlastRangePeds = sf.GetValueFloat("BlastRangePeds", "LEVEL1", 20f);
            LvlSettings[0].BlastForceVehicles = sf.GetValueFloat("BlastForceVehicles", "LEVEL1", 15f);
            LvlSettings[0].BlastForcePeds = sf.GetValueFloat("BlastForcePeds", "LEVEL1", 8f);
            LvlSettings[0].VehiclesEngineDamage = sf.GetValueFloat("VehiclesEngineDamage", "LEVEL1", 250f);
            LvlSettings[0].PedHealthDamage = sf.GetValueInteger("PedHealthDamage", "LEVEL1", 25);
            LvlSettings[0].VehicleExplode = sf.GetValueBool("VehicleExplode", "LEVEL1", false);
            LvlSettings[0].PedDies = sf.GetValueBool("PedDies", "LEVEL1", false);
            LvlSettings[0].SloMo = sf.GetValueBool("SloMo", "LEVEL1", false);
            LvlSettings[0].SloMoScale = sf.GetValueFloat("SloMoScale", "LEVEL1", 0.7f);
            //Level 2 settings
            LvlSettings[1].BlastRangeVehicles = sf.GetValueFloat("BlastRangeVehicles", "LEVEL2", 70f);
            LvlSettings[1].BlastRangePeds = sf.GetValueFloat("BlastRangePeds", "LEVEL2", 40f);
            LvlSettings[1].BlastForceVehicles = sf.GetValueFloat("BlastForceVehicles", "LEVEL2", 36f);
            LvlSettings[1].BlastForcePeds = sf.GetValueFloat("BlastForcePeds", "LEVEL2", 15f);
            LvlSettings[1].VehiclesEngineDamage = sf.GetValueFloat("VehiclesEngineDamage", "LEVEL2", 500f);
            LvlSettings[1].PedHealthDamage = sf.GetValueInteger("PedHealthDamage", "LEVEL2", 60);
            LvlSettings[1].VehicleExplode = sf.GetValueBool("VehicleExplode", "LEVEL2", false);
            LvlSettings[1].PedDies = sf.GetValueBool("PedDies", "LEVEL2", false);
            LvlSettings[1].SloMo = sf.GetValueBool("SloMo", "LEVEL2", false);
            LvlSettings[1].SloMoScale = sf.GetValueFloat("SloMoScale", "LEVEL2", 0.7f);
            //Level 3 settings
            LvlSettings[2].BlastRangeVehicles = sf.GetValueFloat("BlastRangeVehicles", "LEVEL3", 140f);
            LvlSettings[2].BlastRangePeds = sf.GetValueFloat("BlastRangePeds", "LEVEL3", 100f);
            LvlSettings[2].BlastForceVehicles = sf.GetValueFloat("BlastForceVehicles", "LEVEL3", 180f);
            LvlSettings[2].BlastForcePeds = sf.GetValueFloat("BlastForcePeds", "LEVEL3", 30f);
            LvlSettings[2].VehiclesEngineDamage = sf.GetValueFloat("VehiclesEngineDamage", "LEVEL3", 800f);
            LvlSettings[2].PedHealthDamage = sf.GetValueInteger("PedHealthDamage", "LEVEL3", 90);
            LvlSettings[2].VehicleExplode = sf.GetValueBool("VehicleExplode", "LEVEL3", true);
            LvlSettings[2].PedDies = sf.GetValueBool("PedDies", "LEVEL3", true);
            LvlSettings[2].SloMo = sf.GetValueBool("SloMo", "LEVEL3", true);
            LvlSettings[2].SloMoScale = sf.GetValueFloat("SloMoScale", "LEVEL3", 0.5f);

            // The constructor reads ChargeDelay, SloMoDelay and ExplodeDelay into the timers only
            // once, so a reload must copy them again. CoolDownTimer keeps its fixed 1000 ms
            // interval, and CoolDownTime is read on every tick, so it needs no update.
            if (bReloading == true)
            {
                ChargeTimer.Interval = GlbSettings.ChargeDelay;
                SlowMoTimer.Interval = GlbSettings.SloMoDelay;
                ExplodeTimer.Interval = GlbSettings.ExplodeDelay;
            }
        }

        /// <summary>
        /// Handles the 'blastforce' console command. With no parameters, or an unknown first
        /// parameter, nothing happens.
        /// </summary>
        private void BlastForce_ConsoleCommand(ParameterCollection Parameter)
        {
            if (Parameter.Count > 0)
            {
                if (Parameter.ToArray()[0] == "showsettings")
                {
                    //Show Current Settings
                    Game.Console.Print(" == BlastForce Current Settings == ");
                    Game.Console.Print("Global Settings:");
                    Game.Console.Print(" * Key: " + GlbSettings.Key);
                    Game.Console.Print(" * CoolDownTime: " + GlbSettings.CoolDownTime);
                    Game.Console.Print(" * IndicatorPosX: " + GlbSettings.IndicatorPosX);
                    Game.Console.Print(" * IndicatorPosY: " + GlbSettings.IndicatorPosY);
                    Game.Console.Print(" * IndicatorScaleX: " + GlbSettings.IndicatorScaleX);
                    Game.Console.Print(" * IndicatorScaleY: " + GlbSettings.IndicatorScaleY);
                    Game.Console.Print(" * ExplosionDelay: " + GlbSettings.ExplodeDelay);
                    Game.Console.Print(" * ChargeDelay: " + GlbSettings.ChargeDelay);
                    Game.Console.Print(" * SloMoDelay: " + GlbSettings.SloMoDelay);
                    Game.Console.Print(" * ShowIndicator: " + GlbSettings.ShowIndicator);
                    Game.Console.Print("Level 1 settings:");
                    Game.Console.Print(" * BlastRangeVehicles: " + LvlSettings[0].BlastRangeVehicles);
                    Game.Console.Print(" * BlastRangePeds: " + LvlSettings[0].BlastRangePeds);
                    Game.Console.Print(" * BlastForceVehicles: " + LvlSettings[0].BlastForceVehicles);
                    Game.Console.Print(" * BlastForcePeds: " + LvlSettings[0].BlastForcePeds);
                    Game.Console.Print(" * VehiclesEngineDamage: " + LvlSettings[0].VehiclesEngineDamage);
                    Game.Console.Print(" * PedHealthDamage: " + LvlSettings[0].PedHealthDamage);
                    Game.Console.Print(" * VehicleExplode: " + LvlSettings[0].VehicleExplode);
                    Game.Console.Print(" * PedDies: " + LvlSettings[0].PedDies);
                    Game.Console.Print(" * SloMo: " + LvlSettings[0].SloMo);
                    Game.Console.Print(" * SloMoScale: " + LvlSettings[0].SloMoScale);
                    Game.Console.Print("Level 2 settings:");
                    Game.Console.Print(" * BlastRangeVehicles: " + LvlSettings[1].BlastRangeVehicles);
                    Game.Console.Print(" * BlastRangePeds: " + LvlSettings[1].BlastRangePeds);
                    Game.Console.Print(" * BlastForceVehicles: " + LvlSettings[1].BlastForceVehicles);
                    Game.Console.Print(" * BlastForcePeds: " + LvlSettings[1].BlastForcePeds);
                    Game.Console.Print(" * VehiclesEngineDamage: " + LvlSettings[1].VehiclesEngineDamage);
                    Game.Console.Print(" * PedHealthDamage: " + LvlSettings[1].PedHealthDamage);
                    Game.Console.Print(" * VehicleExplode: " + LvlSettings[1].VehicleExplode);
                    Game.Console.Print(" * PedDies: " + LvlSettings[1].PedDies);
                    Game.Console.Print(" * SloMo: " + LvlSettings[1].SloMo);
                    Game.Console.Print(" * SloMoScale: " + LvlSettings[1].SloMoScale);
                    Game.Console.Print("Level 3 settings:");
                    Game.Console.Print(" * BlastRangeVehicles: " + LvlSettings[2].BlastRangeVehicles);
                    Game.Console.Print(" * BlastRangePeds: " + LvlSettings[2].BlastRangePeds);
                    Game.Console.Print(" * BlastForceVehicles: " + LvlSettings[2].BlastForceVehicles);
                    Game.Console.Print(" * BlastForcePeds: " + LvlSettings[2].BlastForcePeds);
                    Game.Console.Print(" * VehiclesEngineDamage: " + LvlSettings[2].VehiclesEngineDamage);
                    Game.Console.Print(" * PedHealthDamage: " + LvlSettings[2].PedHealthDamage);
                    Game.Console.Print(" * VehicleExplode: " + LvlSettings[2].VehicleExplode);
                    Game.Console.Print(" * PedDies: " + LvlSettings[2].PedDies);
                    Game.Console.Print(" * SloMo: " + LvlSettings[2].SloMo);
                    Game.Console.Print(" * SloMoScale: " + LvlSettings[2].SloMoScale);
                }
                // This check is separate from the one above. It reloads all values from the file
                // and pushes the new delays into the existing timers.
                if (Parameter.ToArray()[0] == "reloadsettings")
                {
                    //Reload Settings
                    Game.Console.Print("Reloading settings for BlastForce");
                    LoadSettings(true);
                    Game.Console.Print("Done. Type 'blastforce showsettings' to see the current settings.");
                }
            }
        }
    }
}
