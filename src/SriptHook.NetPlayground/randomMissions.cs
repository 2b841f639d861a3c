/*
 * Runs a random mission in one of two variants: kill a group of spawned armed peds at a pavement
 * spot, or reach a street spot and lose a random wanted level. A mission starts from a key press
 * or a bound phone number. startMission picks the variant, then picks and marks a destination, and
 * sets the onMission and checkLoc flags. A tick about once a second then checks player death, then
 * each stage flag in turn; each stage clears its own flag and sets the next. cleanUp resets every
 * flag and deletes blips and peds, and both endMission overloads call it before reporting failure
 * or paying $200.
 */
using System;
using System.Collections.Generic;
using GTA;
using System.Windows.Forms;
using System.Threading;
using GTA.Native;

namespace randomMissionsCS
{
    public class randomMissions : Script
    {
        /// <summary>
        /// True from startMission until cleanUp. The tick does nothing while it is false, and
        /// startMission will not begin a second mission while it is true.
        /// </summary>
        private bool onMission;
        private Vector3 checkpoint;
        private Random random = new System.Random();
        /// <summary>
        /// Mission variant drawn by random.Next(2). Value 0 means go to a pavement spot and kill
        /// the spawned enemies; value 1 means go to a street spot and lose a wanted level.
        /// </summary>
        private int possibility;

        /// <summary>
        /// Stage flags, checked by the tick in the order checkLoc, checkAl, checkWant. Each stage
        /// clears its own flag before setting the next.
        /// </summary>
        private bool checkLoc;
        private bool checkWant;
        private bool checkAl;

        private Vector3 newPos;

        /// <summary>
        /// Measures mission time. The no-argument endMission counts more than 240000 ms (four
        /// minutes) as a late failure.
        /// </summary>
        private GTA.Timer timer = new GTA.Timer();

        /// <summary>
        /// Set once the variant 0 enemies have been spawned, so prepareLocation spawns them only
        /// once per mission; cleanUp resets it.
        /// </summary>
        private bool prepared;

        /// <summary>
        /// Yellow destination marker. It is deleted when the player arrives and again in cleanUp.
        /// </summary>
        private Blip blip;

        /// <summary>
        /// enemies and enemiesBlips are parallel lists: index i in one matches index i in the
        /// other, so every removal must hit both lists at the same index.
        /// </summary>
        private List<Ped> enemies = new List<Ped>();
        private List<Blip> enemiesBlips = new List<Blip>();

        public randomMissions()
        {
            // Handlers are hooked up only in single-player. Interval 1000 makes the tick run about
            // once a second.
            if (!Game.isMultiplayer)
            {
                KeyDown += new GTA.KeyEventHandler(randomMissions_KeyDown);
                Interval = 1000;
                Tick += new EventHandler(checkLocation_Tick);

                this.BindPhoneNumber(Settings.GetValueString("PHONENUMBER", "CONTROLS"), this.startMission);
            }
        }

        /// <summary>
        /// Keys are re-read from settings on every press, with M as the default start key and N as
        /// the default end key. Giving up with the end key counts as a failure with no delay.
        /// </summary>
        void randomMissions_KeyDown(object sender, GTA.KeyEventArgs e)
        {
            if (e.Key == Settings.GetValueKey("STARTKEY", "CONTROLS", Keys.M))
            {
                startMission();
            }

            if (e.Key == Settings.GetValueKey("ENDKEY", "CONTROLS", Keys.N) && onMission)
            {
                endMission(true, 0);
            }
        }

        /// <summary>
        /// The first matching condition wins on each tick. Death is checked first, so a dead
        /// player's mission is cleaned up with no message and no payment.
        /// </summary>
        private void checkLocation_Tick(object sender, EventArgs e)
        {
            if (onMission)
            {
                if (Player.Character.isDead)
                {
                    cleanUp();
                }
                else if (getCheckLoc())
                {
                    checkLocation();
                }
                else if (getCheckAl())
                {
                    checkAlive();
                }
                else if (getCheckWant())
                {
                    checkWanted();
                }
                else
                {
                    // Reached only while onMission is set but no stage flag is set.
                    endMission(true, 1500);
                }
            }
        }

        /// <summary>
        /// Ignored while a mission is running. The variant must be set before generateCheckpoint
        /// runs, because generateLocation reads it to choose between pavement and street.
        /// </summary>
        private void startMission()
        {
            if (!getOnMission())
            {
                Game.FadeScreenOut(1000, true);
                Wait(1500);
                Game.FadeScreenIn(1000);
                Player.Character.SayAmbientSpeech("GENERIC_HI");
                // Set a possibility (kill everyone or remove wanted rating)
                setPossibility(random.Next(2));

                // Set the checkpoint
                setCheckpoint(generateCheckpoint());

                // Create a blip
                addBlip();

                // Make sure the script knows the player is on a mission
                setOnMission(true);

                // Start the timer
                timer.Start();

                // Make sure the script knows to check the location of the player
                setCheckLoc(true);
            }
        }

        /// <summary>
        /// Picks a location, shows its street name, and sets checkLoc; startMission sets checkLoc
        /// again afterwards.
        /// </summary>
        private Vector3 generateCheckpoint()
        {
            // Get a random location
            Vector3 pos = generateLocation();

            // Show where the player should go and make sure the script knows to check for location
            Game.DisplayText("Go to " + World.GetStreetName(pos).ToString() + ".");
            setCheckLoc(true);

            // Return the location
            return pos;
        }

        /// <summary>
        /// Loads path nodes, then samples a point between 150 and MAX_DISTANCE-1 units around the
        /// player (default MAX_DISTANCE 1000), snapped to pavement for variant 0 or to street for
        /// variant 1. The loop retries while X or Y lies strictly between -1 and 1. Example: rand
        /// 400 gives Around(400) snapped to the nearest pavement, and a (0,0,0) result forces
        /// another try.
        /// </summary>
        private Vector3 generateLocation()
        {
            // Load path nodes
            Function.Call("LOAD_ALL_PATH_NODES", 1);
            Vector3 streetPos = new Vector3(0, 0, 0);
            bool pavement;
            
            // If possibility is 0 pos will be on pavement else it'll be on street
            if (getPossibility() == 0)
            {
                pavement = true;
            } else
            {
                pavement = false;
            }

            // Look for a position that will not be (0,0,0) and set it as pos
            while (streetPos.X < 1 && streetPos.X > -1 || streetPos.Y < 1 && streetPos.Y > -1)
            {
                // Set a random number
                float rand = random.Next(150, Settings.GetValueInteger("MAX_DISTANCE", "SETTINGS", 1000));

                // Set pos to a pavement position around the player if possibility equals 0 else set pos to a street position around the player
                if (pavement == true)
                {
                    streetPos = World.GetNextPositionOnPavement(Player.Character.Position.Around(rand));
                }
                else
                {
                    streetPos = World.GetNextPositionOnStreet(Player.Character.Position.Around(rand));
                }
            }

            // Return the position
            return streetPos;
        }

        /// <summary>
        /// Scatters enemies around a given centre instead of the player. The radius is
        /// random.Next(around), so with around 5 it is 0 to 4. The loop retries while X or Y lies
        /// in [0,1).
        /// </summary>
        private Vector3 generateLocation(Vector3 position, int around)
        {
            Function.Call("LOAD_ALL_PATH_NODES", 1);
            Vector3 streetPos = new Vector3(0, 0, 0);
            bool pavement;

            if (getPossibility() == 0)
            {
                pavement = true;
            }
            else
            {
                pavement = false;
            }

            while (streetPos.X < 1 && streetPos.X >= 0 || streetPos.Y < 1 && streetPos.Y >= 0)
            {
                float rand = random.Next(around);
                streetPos = Player.Character.Position.Around(rand);

                if (pavement == true)
                {
                    streetPos = World.GetNextPositionOnPavement(position.Around(rand));
                }
                else
                {
                    streetPos = World.GetNextPositionOnStreet(position.Around(rand));
                }
            }

            return streetPos;
        }

        /// <summary>
        /// Replaces any previous blip. Whether a GPS route is shown comes from GPSROUTE, default
        /// false.
        /// </summary>
        private void addBlip()
        {
            // Delete the old blip if it exists before creating a new one
            if (Exists(blip))
            {
                blip.Delete();
            }

            blip = Blip.AddBlip(getCheckpoint());
            blip.Color = BlipColor.Yellow;
            blip.RouteActive = Settings.GetValueBool("GPSROUTE", false);
        }

        /// <summary>
        /// Within 140 units, variant 0 spawns its enemies; within 50 units the fight starts.
        /// Variant 1 needs the player within 5 units. Example: at 100 units in variant 0, enemies
        /// spawn but checkLoc stays set; a later tick at 45 units turns them hostile.
        /// </summary>
        private void checkLocation()
        {
            // Store checkpoint position in a local variable
            checkpoint = getCheckpoint();

            if (Player.Character.Position.DistanceTo(getCheckpoint()) < 140)
            {
                if (getPossibility() == 0)
                {
                    prepareLocation();
                    if (Player.Character.Position.DistanceTo(getCheckpoint()) < 50)
                    {
                        // For variant 0, prepareLocation just above has already set this flag on
                        // the same tick.
                        if (prepared) {
                            // Make sure the script stops checking your location
                            setCheckLoc(false);

                            // Tell the script that it has to check for enemies
                            setCheckAl(true);

                            // Set everyone to hostile
                            setHostile();

                            // Tell the player that he has to kill everyone
                            setMissionText();

                            blip.Delete();
                        }
                    }
                }
                else if (getPossibility() == 1)
                {
                    if (Player.Character.Position.DistanceTo(getCheckpoint()) < 5)
                    {
                        // Make sure the script stops checking your location
                        setCheckLoc(false);

                        // Tell the script that it has to check for the wanted level
                        setCheckWant(true);

                        // Tell the player that he has to get rid of the wanted rating
                        setMissionText();

                        blip.Delete();

                        // Give a wanted rating between 0 and 5
                        Player.WantedLevel = random.Next(0, 6);
                    }
                }
            }
        }

        /// <summary>
        /// Variant 0 spawns between 2 and MAX_ENEMIES-1 peds (2 to 9 with the default of 10) within
        /// a few units of the checkpoint. Each ped gets a bat, plus an Uzi, Glock or shotgun for
        /// weaponNumber 1 to 3; with 0 it keeps only the bat. Every ped and its blip are appended
        /// together, so the lists stay aligned. The variant 1 branch sends a nearby police
        /// cruiser's driver toward the checkpoint and does not set prepared.
        /// </summary>
        private void prepareLocation()
        {
            if (!prepared)
            {
                if (getPossibility() == 0)
                {
                    Vector3 pos = getCheckpoint();

                    int numOfEnemies = random.Next(2, Settings.GetValueInteger("MAX_ENEMIES", "SETTINGS", 10));

                    for (int i = 0; i < numOfEnemies; i++)
                    {
                        Ped ped = World.CreatePed(generateLocation(pos, 5));
                        ped.AlwaysDiesOnLowHealth = true;
                        ped.Enemy = true;
                        int weaponNumber = random.Next(4);

                        ped.Weapons.BaseballBat.Ammo = ped.Weapons.BaseballBat.MaxAmmo;

                        switch (weaponNumber)
                        {
                            case 1:
                                ped.Weapons.Uzi.Ammo = ped.Weapons.Uzi.MaxAmmo;
                                break;
                            case 2:
                                ped.Weapons.Glock.Ammo = ped.Weapons.Glock.MaxAmmo;
                                break;
                            case 3:
                                ped.Weapons.BasicShotgun.Ammo = ped.Weapons.BasicShotgun.MaxAmmo;
                                break;
                        }

                        ped.WillUseCarsInCombat = true;
                        // The ped draws a weapon and guards its spot until setHostile clears this
                        // sequence.
                        TaskSequence sequence = new TaskSequence();
                        sequence.AddTask.SwapWeapon(Weapon.Misc_AnyWeapon);
                        sequence.AddTask.GuardCurrentPosition();
                        ped.Task.PerformSequence(sequence);
                        enemies.Add(ped);

                        Blip enemyBlip = Blip.AddBlip(ped);
                        enemiesBlips.Add(enemyBlip);
                    }

                    prepared = true;
                }
                else if (getPossibility() == 1)
                {
                    Model policeCruiser = new Model("Police cruiser");
                    Vector3 pos = getCheckpoint();
                    Vehicle vehicle = World.GetClosestVehicle(pos, 40, policeCruiser);
                    Ped driverPed = vehicle.GetPedOnSeat(VehicleSeat.Driver);
                    driverPed.Task.DriveTo(pos, 80, false);
                }
            }

        }

        /// <summary>
        /// Ends the mission once the list is empty. A dead enemy is removed from both lists at the
        /// same index, and its blip is deleted. A living enemy below 20 health that is shooting or
        /// in melee is told to enter a vehicle and flee from the player.
        /// </summary>
        private void checkAlive()
        {
            if (enemies.Count == 0)
            {
                endMission();
            }


                for (int i = 0; i < enemies.Count; i++)
                {
                    if (enemies[i].isDead)
                    {
                        enemies.RemoveAt(i);
                        enemiesBlips[i].Delete();
                        enemiesBlips.RemoveAt(i);
                    }
                    else if (enemies[i].Health < 20 && (enemies[i].isShooting || enemies[i].isInMeleeCombat))
                    {
                        TaskSequence fleeing = new TaskSequence();
                        fleeing.AddTask.EnterVehicle();
                        fleeing.AddTask.FleeFromChar(Player.Character);

                        enemies[i].Task.PerformSequence(fleeing);
                    }
                }

        }

        /// <summary>
        /// Uses the timed endMission, so the outcome depends on elapsed time.
        /// </summary>
        private void checkWanted()
        {
            if (Player.WantedLevel == 0)
            {
                endMission();
            }
        }

        private void setMissionText()
        {
            if (getPossibility() == 0)
            {
                Game.DisplayText("Kill all the targets");
            }
            else if (getPossibility() == 1)
            {
                Game.DisplayText("Get rid of your wanted level");
            }
        }

        /// <summary>
        /// ClearAllImmediately drops the guard sequence so the fight task takes effect at once.
        /// Peds that no longer exist are skipped.
        /// </summary>
        private void setHostile()
        {
            for (int i = 0; i < enemies.Count; i++)
            {
                if (Exists(enemies[i]))
                {
                    enemies[i].Task.ClearAllImmediately();
                    enemies[i].Task.FightAgainst(Player.Character);
                }
            }
        }

        /// <summary>
        /// Clears every stage flag and onMission so the tick goes idle, and resets prepared so the
        /// next mission spawns enemies again.
        /// </summary>
        private void cleanUp()
        {
            setCheckAl(false);
            setCheckLoc(false);
            setCheckWant(false);

            setOnMission(false);
            prepared = false;

            blip.Delete();
            // Walks backwards so RemoveAt never shifts an index still to be visited. The blip and
            // the ped at each index are deleted together.
            for (int i = enemies.Count - 1; i >= 0; i--)
            {
                enemiesBlips[i].Delete();
                enemies[i].Delete();
                enemies.RemoveAt(i);
                enemiesBlips.RemoveAt(i);
            }
        }

        /// <summary>
        /// Judged by elapsed time: over 240000 ms since timer.Start is a failure, otherwise $200 is
        /// paid. Example: 180000 ms gives mission complete.
        /// </summary>
        private void endMission()
        {
            cleanUp();
            if (timer.ElapsedTime > 240000)
            {
                Game.DisplayText("Mission failed, you're too late");
                Player.Character.SayAmbientSpeech("MISSION_FAIL_RAGE");
            }
            else
            {
                Game.DisplayText("Mission complete! Here is $200");
                Player.Money += 200;
            }
        }

        /// <summary>
        /// Cleans up first, then waits waittime ms before the message: 0 from the end key, 1500
        /// from the tick. fail true shows a failure; false pays $200.
        /// </summary>
        private void endMission(bool fail, int waittime)
        {
            cleanUp();
            Wait(waittime);
            if (fail == true)
            {
                Game.DisplayText("Mission failed!");
                Player.Character.SayAmbientSpeech("MISSION_FAIL_RAGE");
            }
            else
            {
                Game.DisplayText("Mission complete! Here is $200");
                Player.Money += 200;
            }

        }

        private int ParseInt(string Input)
        {
            // Trims surrounding whitespace first; int.Parse throws on text that is not a whole
            // number.
            return int.Parse(Input.Trim());
        }

        private void setOnMission(bool newOnMission)
        {
            onMission = newOnMission;
        }

        private bool getOnMission()
        {
            return onMission;
        }

        private void setCheckpoint(Vector3 newCheckpoint)
        {
            checkpoint = newCheckpoint;
        }

        private Vector3 getCheckpoint()
        {
            return checkpoint;
        }

        private void setPossibility(int newPossibility)
        {
            possibility = newPossibility;
        }

        private int getPossibility()
        {
            return possibility;
        }

        private void setCheckLoc(bool newCheckLoc)
        {
            checkLoc = newCheckLoc;
        }

        private bool getCheckLoc()
        {
            return checkLoc;
        }

        private void setCheckWant(bool newCheckWant)
        {
            checkWant = newCheckWant;
        }

        private bool getCheckWant()
        {
            return checkWant;
        }

        private void setCheckAl(bool newCheckAl)
        {
            checkAl = newCheckAl;
        }

        private bool getCheckAl()
        {
            return checkAl;
        }

    }
}
