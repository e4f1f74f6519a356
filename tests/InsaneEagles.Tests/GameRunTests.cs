// Choosing an environment and starting, and playing a run, as the player drives them: taps, the device's tilt and touches,
// and the physics engine's trigger contacts, on the shipped level data (Resources/LevelPatches).
using System;
using System.Collections.Generic;
using System.Linq;
using InsaneEaglesPlayer;
using UnityEngine;
using Xunit;

namespace InsaneEagles.Tests
{
    /// <summary>
    /// A single-player run as the player plays it (shared by the run, game-over, pause and mission tests). The eagle flies at
    /// x = 0 and, after the first move, at the bottom of the level (y = 7), so it catches the prey on the ground in its lane.
    /// </summary>
    internal static class SinglePlayer
    {
        // Seeds of the level's random patch sets (the first one after the start patch; with the loading scene's tip as now):
        // difficulty 1-5: 1 CoinRun + PreyLevel1, 2 Obstacles + PreyLevel1, 3 Powerups + CoinRun;
        // difficulty 6-10: 1 PreyLevel2 + Obstacles, 2 Targets + PreyLevel1, 3 Powerups + PreyLevel2.
        public const int kPreyFirst = 1;
        /// <summary>
        /// Obstacles and Targets share seed 2, and the difficulty band decides which comes: 1-5
        /// gives obstacles, 6-10 gives targets. So target tests set difficulty 6 or more.
        /// </summary>
        public const int kObstaclesFirst = 2;
        public const int kTargetsFirst = 2;
        public const int kPowerupsFirst = 3;

        /// <summary>
        /// A returning player (tutorial done) whose saved Bald Eagle's profile, game state and current missions are first
        /// changed by profile, state and missions; the game is started and the main menu is up.
        /// </summary>
        public static GameSession NewGame(Action<EagleProfile> profile = null, Action<GameState> state = null, Action<List<GameMissionStatus>> missions = null)
        {
            // The game is not started yet, so the saved state and profile below are what it loads.
            GameSession game = new GameSession(start: false);
            GameState gameState = PersistenceManager.GetGameState();
            // With the tutorial done, the start lands on the main menu.
            gameState.IsTutorialCompleted = true;
            if (state != null)
            {
                state(gameState);
            }
            // Saved before the eagle is seeded and the game starts, together with the caller's
            // changes.
            PersistenceManager.SaveGameState(gameState);
            EagleProfile eagle = GameSession.SeedBaldEagle(profile);
            if (missions != null)
            {
                // the eagle's current missions as a first start gives them (the first three of its bucket), then changed
                PersistenceManager.AddMissions(EagleType.BaldEagle, GameMissionList.GetSharedInstance().GetGameMissionIds(eagle.DifficultyLevel, null, 3));
                List<GameMissionStatus> current = PersistenceManager.GetMissionsForEagleProfile(EagleType.BaldEagle);
                missions(current);
                // Written back, so the game starts with the changed missions.
                PersistenceManager.UpdateMissionsForEagleProfile(EagleType.BaldEagle, current);
            }
            // Started only after all the saves, so the game reads them when it loads.
            game.Start();
            return game;
        }

        /// <summary>
        /// Single Player, Next `nexts` times, Play: through the loading scene to the game scene, until its missions screen is up.
        /// seed: the order of the level's random patch sets (UnityEngine.Random), else as it comes.
        /// </summary>
        public static void StartRun(GameSession game, int nexts = 0, int? seed = null)
        {
            game.Tap("MainMenuController.SinglePlayerButtonSelected");
            for (int i = 0; i < nexts; i++)
            {
                game.Tap("EnvironmentSelectionController.NextButtonSelected");
            }
            if (seed.HasValue)
            {
                // Seeded after the environment taps, just before Play. Every Random draw from here
                // on, the loading scene's tip included, fixes which patch sets come. Any extra
                // draw in between changes the table of seeds above.
                UnityEngine.Random.InitState(seed.Value);
            }
            game.Tap("EnvironmentSelectionController.PlayButtonSelected");
            // 15 s allows for the loading scene.
            Assert.True(game.RunUntil(() => game.Scene == "GameScene" && game.IsShowing("MissionStatusController"), 15f));
            game.Run(1f);   // the screen's fade-in: its buttons work once it is in
        }

        /// <summary>Closes the missions screen, calibrates the tilt (device held level) and waits out the count down: the eagle flies.</summary>
        public static void Fly(GameSession game)
        {
            game.Tap("MissionStatusController.CloseButtonSelected");
            game.Tap("HUDController.CalibrateButtonSelected");
            // The score label appears only once the count-down has ended.
            Assert.True(game.RunUntil(() => game.Shown("HUDController", "ScoreLabel") != null, 5f));
            game.Run(1f);   // the HUD's fade-in: its buttons work once it is in
        }

        public static GameData Data
        {
            // Read on each call rather than kept, so after Play again it gives the new run's data.
            get { return AppController.GetSharedInstance().GameState.CurrentGameData; }
        }

        public static EagleProfile Profile
        {
            get { return AppController.GetSharedInstance().GameState.CurrentEagleProfile; }
        }

        public static Transform Eagle(GameSession game)
        {
            return game.Find<EagleController>().transform;
        }

        /// <summary>The level objects of that kind (or tag) in the scene, nearest ahead of the eagle first.</summary>
        public static List<LevelObjectBehaviour> Objects(string kind)
        {
            // Objects without LevelObjectData are skipped, and so are those at z 0 or behind; z >
            // 0 counts as ahead of the eagle. The kind matches either the object type's name or
            // the tag.
            return UnityEngine.Object.FindObjectsOfType(typeof(LevelObjectBehaviour)).Cast<LevelObjectBehaviour>()
                .Where(l => l.LevelObjectData != null && (l.LevelObjectData.ObjectType.ToString() == kind || l.tag == kind) && l.transform.position.z > 0f)
                .OrderBy(l => l.transform.position.z).ToList();
        }

        /// <summary>Runs until an object of that kind is in the level ahead of the eagle; returns the nearest.</summary>
        public static LevelObjectBehaviour WaitFor(GameSession game, string kind, float maxSeconds = 40f)
        {
            Assert.True(game.RunUntil(() => Objects(kind).Count > 0, maxSeconds), "no " + kind + " came");
            // Looked up again, because the list can change between frames.
            return Objects(kind)[0];
        }

        /// <summary>
        /// One frame of the player's hand steering the eagle to x: it tilts the device toward x and levels it in time for the
        /// eagle to come to rest over x (the tilt is smoothed: the eagle goes on drifting about 3.5 frames' moves once level).
        /// </summary>
        public static Action Hand(GameSession game, float x)
        {
            Transform eagle = Eagle(game);
            // The eagle's x at the previous frame, used to measure each frame's move.
            float last = eagle.position.x;
            return () =>
            {
                float move = eagle.position.x - last;
                last = eagle.position.x;
                // Aims at where the eagle would come to rest, taking off its drift of 3.5 moves.
                // Example: at x 10, moving 0.4 a frame toward 20, the distance is 20 - 10 - 1.4 =
                // 8.6, so the device stays tilted.
                float distance = x - eagle.position.x - 3.5f * move;
                // Within 1 unit the device is held level, so the eagle does not swing back and
                // forth around x. The tilt is a fixed 0.1 either way.
                Commands.Tilt(Mathf.Abs(distance) > 1f ? Mathf.Sign(distance) * 0.1f : 0f, 0f);
            };
        }

        /// <summary>
        /// Flies into an obstacle (the first to come within maxSeconds) without gear (its hit takes all the health) and waits for
        /// the game-over screen's figures.
        /// </summary>
        public static void Die(GameSession game, float maxSeconds = 40f)
        {
            // 40 s by default; callers pass more when obstacles may come late.
            WaitFor(game, "Obstacle", maxSeconds);
            game.Hit("Obstacle");
            Assert.True(game.RunUntil(() => game.IsShowing("SinglePlayerGameOverController"), 10f));
            // The enabled Main menu button marks the end of the figures' count, and the game-over
            // tests read the figures after it.
            Assert.True(game.RunUntil(() => game.Find<SinglePlayerGameOverController>().MainMenuButton.isEnabled, 20f));
        }
    }

    public class GameRunTests
    {
        #region Choose an environment and start

        // The Beach opens at difficulty 6: chosen with Next, it is saved and the game scene plays it (its level and music).
        [Fact]
        public void AChosenEnvironmentIsSavedAndTheRunIsPlayedInIt()
        {
            // Difficulty 6 unlocks the Beach, the second environment.
            using (GameSession game = SinglePlayer.NewGame(p => p.DifficultyLevel = DifficultyLevel.Level06))
            {
                SinglePlayer.StartRun(game, nexts: 1);

                Assert.Equal(GameEnvironment.Beach, PersistenceManager.GetGameState().Environment);
                Assert.NotEmpty(SinglePlayer.Objects("SandMesh"));
                Assert.Empty(SinglePlayer.Objects("Road"));
                Assert.Equal("BackgroundMusicBeach", AudioController.GetSharedInstance().MusicAudioSource.clip.name.Split('.').Last());
            }
        }

        // Below its unlock level (GameEnvironmentDataHelper: 1, 6, 11, 16) an environment shows its lock and its Play button is off.
        [Theory]
        [InlineData(DifficultyLevel.Level05, true)]
        [InlineData(DifficultyLevel.Level06, false)]
        public void AnEnvironmentStaysLockedBelowItsLevel(DifficultyLevel difficulty, bool locked)
        {
            using (GameSession game = SinglePlayer.NewGame(p => p.DifficultyLevel = difficulty))
            {
                game.Tap("MainMenuController.SinglePlayerButtonSelected");
                game.Tap("EnvironmentSelectionController.NextButtonSelected");

                EnvironmentSelectionController selection = game.Find<EnvironmentSelectionController>();
                Assert.Equal(locked, selection.LockScreen.activeSelf);
                Assert.Equal(!locked, selection.PlayButton.isEnabled);
                // The unlock level is shown whether or not it has been reached.
                Assert.Equal("6", game.Shown("EnvironmentSelectionController", "UnlockLabel"));
            }
        }

        // For each environment, the start of a run gives LevelManager the patches of that environment's file, with
        // their objects: its ground, collectibles, and at difficulty 16 the prey of band 16-20 (strong enough to attack a level-2 eagle).
        [Theory]
        [InlineData(GameEnvironment.DownTown, "Road")]
        [InlineData(GameEnvironment.Beach, "SandMesh")]
        [InlineData(GameEnvironment.Park, "GrdStraightPath")]
        [InlineData(GameEnvironment.TrainStation, "Track1")]
        public void LevelGridLoaderGivesLevelManagerPatchesWithObjectsForEachEnvironment(GameEnvironment environment, string ground)
        {
            // Difficulty 16 unlocks all four environments (1, 6, 11, 16).
            using (GameSession game = SinglePlayer.NewGame(p => p.DifficultyLevel = DifficultyLevel.Level16))
            {
                // The enum's value minus 1 is used as the number of Next taps: DownTown needs
                // none.
                SinglePlayer.StartRun(game, nexts: (int)environment - 1);

                Assert.Equal(environment, AppController.GetSharedInstance().GameState.Environment);
                LevelObjectBehaviour[] objects = UnityEngine.Object.FindObjectsOfType(typeof(LevelObjectBehaviour)).Cast<LevelObjectBehaviour>().ToArray();
                Assert.Contains(objects, o => o.LevelObjectData.ObjectType.ToString() == ground);
                Assert.Contains(objects, o => o.LevelObjectData.IsCollectible && o.tag == "Collectible");
                Assert.Contains(objects, o => o.LevelObjectData.IsEnemy && PreyDataHelper.GetItemData(EagleLevel.Level2, o.LevelObjectData.ObjectType).WillAttack);
            }
        }

        #endregion

        #region Play a run

        // A whole run: the count down, flying (distance and score rise, health drains), steering, a coin, an obstacle that takes
        // the last health, the death and the game-over screen.
        [Fact]
        public void ARunFliesSteersCollectsAndEndsWhenTheHealthRunsOut()
        {
            using (GameSession game = SinglePlayer.NewGame())
            {
                SinglePlayer.StartRun(game, seed: SinglePlayer.kObstaclesFirst);
                // Nothing is flown while the missions screen is up.
                Assert.Equal(0f, SinglePlayer.Data.Distance);
                game.Tap("MissionStatusController.CloseButtonSelected");
                game.Tap("HUDController.CalibrateButtonSelected");
                // The count-down starts at 3 on calibration, and the score label stays hidden
                // until it ends.
                Assert.Equal("3", game.Shown("HUDController", "CountDownLabel"));
                Assert.Null(game.Shown("HUDController", "ScoreLabel"));
                // 2.5 s takes the count-down to its end.
                game.Run(2.5f);
                Assert.NotNull(game.Shown("HUDController", "ScoreLabel"));

                game.Run(2f);
                Assert.True(SinglePlayer.Data.Distance > 0f);
                Assert.True(SinglePlayer.Data.Score > 0);
                // Health drains over time even without a hit.
                Assert.True(SinglePlayer.Data.Health < 1f);
                Transform eagle = SinglePlayer.Eagle(game);
                // A strong tilt to the right, held for a second, reaches the lane's edge.
                Commands.Tilt(0.5f, 0f);
                game.Run(1f);
                Assert.Equal(38f, eagle.position.x, 1);   // the right edge of the lane (the cell's bounds less the eagle's tolerance)
                Commands.Tilt(-0.5f, 0f);
                // 0.2 s of tilting back is enough to leave the edge.
                game.Run(0.2f);
                Assert.True(eagle.position.x < 38f);

                int score = SinglePlayer.Data.Score;
                game.Hit("Coin");
                Assert.Equal(1, SinglePlayer.Data.Coins);
                // The coin's 10 points, with one point of slack.
                Assert.InRange(SinglePlayer.Data.Score - score, 10, 11);
                game.Run(0.1f);
                Assert.Equal("1", game.Shown("HUDController", "CoinsLabel"));

                SinglePlayer.WaitFor(game, "Obstacle");
                game.Hit("Obstacle");
                // Without gear, the hit empties the health.
                Assert.Equal(0f, SinglePlayer.Data.Health);
                Assert.True(game.RunUntil(() => game.IsShowing("SinglePlayerGameOverController"), 10f));
                Assert.False(game.IsShowing("HUDController"));
                Assert.Equal(6, SinglePlayer.Profile.EnergyLevel);   // a run costs one energy
            }
        }

        // When the level's grids run out (LevelManager stops loading more), the eagle passes the last row of the last grid: from
        // there it stands in no cell and has no bounds (GameController asks for them each frame), until the grid stops.
        [Fact]
        public void PastTheLastLoadedGridTheEagleHasNoCellAndNoBounds()
        {
            using (GameSession game = SinglePlayer.NewGame())
            {
                SinglePlayer.StartRun(game);
                SinglePlayer.Fly(game);
                LevelGridRenderer level = game.Find<LevelGridRenderer>();
                // No more grids are loaded. The eagle flies on until the grid stops moving, within
                // 120 s.
                LevelManager.GetSharedInstance().StopLevelRendering();
                Assert.True(game.RunUntil(() => !level.ShouldGridMove, 120f));

                Vector2 horizontal, vertical;
                // Only the horizontal bounds are checked, and they come out zero where no cell
                // holds the eagle.
                level.GetPlayerBounds(out horizontal, out vertical, SinglePlayer.Eagle(game).position);
                Assert.Equal(Vector2.zero, horizontal);
                Assert.Null(level.GetPlayerCell(SinglePlayer.Eagle(game).position));
            }
        }

        // Eagle_CollidedWithObstacle: without gear a hit takes all the health (the run above); helmet and armour hit capacities n
        // make it 0.5 / n.
        [Theory]
        [InlineData(new[] { EagleAttachmentType.HelmetLeather1 }, 0.5f)]
        [InlineData(new[] { EagleAttachmentType.HelmetLeather1, EagleAttachmentType.BodyArmorLeather1 }, 0.25f)]
        public void HelmetAndArmourReduceAnObstaclesDamage(EagleAttachmentType[] gear, float damage)
        {
            using (GameSession game = SinglePlayer.NewGame(p => p.ActiveAttachments = gear.ToList()))
            {
                SinglePlayer.StartRun(game, seed: SinglePlayer.kObstaclesFirst);
                SinglePlayer.Fly(game);
                SinglePlayer.WaitFor(game, "Obstacle");

                float health = SinglePlayer.Data.Health;
                game.Hit("Obstacle");
                // The helmet alone is n = 1, giving 0.5; helmet and armour together are n = 2,
                // giving 0.25. Compared to 4 decimals.
                Assert.Equal(health - damage, SinglePlayer.Data.Health, 4);
            }
        }

        // Eagle_ObjectCollected by the kind picked up; the coin multiplier (bought) doubles a coin. Fuel and missiles go to the
        // inventory. The Powerups patch (fuel, magnet, diamond, missiles) comes first after the start with this seed.
        [Theory]
        [InlineData("Coin", false, 1, 10, 0, 0)]
        [InlineData("Coin", true, 2, 10, 0, 0)]
        [InlineData("WhiteDiamond", false, 100, 1000, 0, 0)]
        [InlineData("FuelCan", false, 0, 0, 1, 0)]
        [InlineData("MissilePack", false, 0, 0, 0, 1)]
        public void APickUpIsCountedByItsKind(string kind, bool coinMultiplier, int coins, int xp, int fuel, int missiles)
        {
            using (GameSession game = SinglePlayer.NewGame(p => p.Inventory.CoinMultiplier = coinMultiplier))
            {
                SinglePlayer.StartRun(game, seed: SinglePlayer.kPowerupsFirst);
                SinglePlayer.Fly(game);
                SinglePlayer.WaitFor(game, kind);

                GameData data = SinglePlayer.Data;
                int coinsBefore = data.Coins;
                int xpBefore = data.XP;
                game.Hit(kind);
                // Coins and XP are compared as differences, since the run may have collected some
                // before. Fuel and missiles are compared as totals, because the seeded profile
                // starts with none.
                Assert.Equal(coins, data.Coins - coinsBefore);
                Assert.Equal(xp, data.XP - xpBefore);
                Assert.Equal(fuel, SinglePlayer.Profile.Inventory.JetpackFuel);
                Assert.Equal(missiles, SinglePlayer.Profile.Inventory.Missiles);
            }
        }

        // PickEnemy: prey of a higher level than the eagle attacks it (Raccoon, level 2: -30 score and 0.6 % health, slowed);
        // a level-2 eagle catches it (+200 XP and score, 2 % health).
        [Theory]
        [InlineData(EagleLevel.Level1, false)]
        [InlineData(EagleLevel.Level2, true)]
        public void PreyIsCaughtOrAttacksByTheEaglesLevel(EagleLevel eagleLevel, bool caught)
        {
            // Difficulty 6 with kPreyFirst puts the PreyLevel2 patch, the Raccoon's, first.
            using (GameSession game = SinglePlayer.NewGame(p => { p.DifficultyLevel = DifficultyLevel.Level06; p.EagleLevel = eagleLevel; }))
            {
                SinglePlayer.StartRun(game, seed: SinglePlayer.kPreyFirst);
                SinglePlayer.Fly(game);
                LevelObjectBehaviour raccoon = SinglePlayer.WaitFor(game, "Raccoon");

                // The eagle is steered to the raccoon's x, which may lie outside its lane.
                Catch result = Catch.Next(game, "Raccoon", SinglePlayer.Hand(game, raccoon.transform.position.x));
                Assert.Equal(caught, result.Caught);
                Assert.Equal(caught ? 200 : 0, result.XP);
                // One point of slack around -30 and +200.
                Assert.InRange(result.Score, caught ? 200 : -30, caught ? 201 : -29);
                // The health change of the catch itself, with Catch.Next taking the frame's drain
                // out: +2 % or -0.6 %.
                Assert.Equal(caught ? 0.02f : -0.006f, result.Health, 4);
            }
        }

        // The claws go in a moment after the prey leaves the approach range (StopApproachAnimation), unless an approach starts
        // again meanwhile: then the pending stop is cancelled and the claws stay out.
        [Fact]
        public void AnApproachStartedAgainBeforeTheClawsGoInKeepsThemOut()
        {
            using (GameSession game = SinglePlayer.NewGame())
            {
                SinglePlayer.StartRun(game, seed: SinglePlayer.kPowerupsFirst);   // no prey in range for a while
                SinglePlayer.Fly(game);
                EagleController eagle = game.Find<EagleController>();
                // Start, stop and start again in one frame, so the stop is still pending when the
                // second start comes.
                eagle.StartApproachAnimation();
                eagle.StopApproachAnimation();
                eagle.StartApproachAnimation();
                // This second proves the cancel only if the stop's delay is shorter than it.
                game.Run(1f);
                Assert.True(eagle.IsInApproachAnimation());
            }
        }

        // A second catch within 2.5 s of the first scores double: the Rat in the lane, then the Squirrel 20 units to the left.
        [Fact]
        public void AQuickSecondCatchScoresDouble()
        {
            using (GameSession game = SinglePlayer.NewGame())
            {
                SinglePlayer.StartRun(game, seed: SinglePlayer.kPreyFirst);
                SinglePlayer.Fly(game);
                SinglePlayer.WaitFor(game, "Rat");
                // The Rat is in the lane, so no steering is needed.
                Catch rat = Catch.Next(game, "Rat");
                // Picked right after the Rat, so the steering toward it starts at once.
                LevelObjectBehaviour squirrel = SinglePlayer.Objects("Squirrel")[0];
                Catch second = Catch.Next(game, "Squirrel", SinglePlayer.Hand(game, squirrel.transform.position.x));

                Assert.True(rat.Caught && second.Caught);
                Assert.Equal(100, rat.XP);
                Assert.InRange(rat.Score, 100, 101);
                Assert.Equal(100, second.XP);
                // Double the Squirrel's 100, with one point of slack.
                Assert.InRange(second.Score, 200, 201);
                Assert.True(second.Time - rat.Time < 2.5f);
            }
        }

        // Tilt mode: a finger held on the screen flaps the wings: faster (the HUD's speed), and the health drains three times as fast.
        [Fact]
        public void AFingerHeldFlapsTheWingsFasterAtTheCostOfHealth()
        {
            using (GameSession game = SinglePlayer.NewGame())
            {
                SinglePlayer.StartRun(game, seed: SinglePlayer.kPowerupsFirst);   // no prey to catch (health) for a while
                SinglePlayer.Fly(game);
                float gliding = Drain(game);

                // Held from here until the Ended touch below.
                Commands.Touch(640f, 300f, TouchPhase.Began);
                game.Run(2f);
                Assert.True(game.Find<EagleController>().IsFlappingWings());
                Assert.True(int.Parse(game.Shown("HUDController", "SpeedLabel")) > 30);
                // Both drains are measured over one second, so flapping drains three times the
                // glide's amount, compared to 4 decimals.
                Assert.Equal(3f * gliding, Drain(game), 4);

                Commands.Touch(640f, 300f, TouchPhase.Ended);
                game.Run(0.1f);
                Assert.False(game.Find<EagleController>().IsFlappingWings());
            }
        }

        // The health lost in one second of flight.
        private static float Drain(GameSession game)
        {
            float health = SinglePlayer.Data.Health;
            game.Run(1f);
            return health - SinglePlayer.Data.Health;
        }

        // A quick upward swipe deploys the jetpack when the eagle wears one and has fuel: a boost of its duration, one fuel used.
        [Theory]
        [InlineData(3, true)]
        [InlineData(0, false)]
        public void ASwipeUpDeploysTheJetpackWhileThereIsFuel(int fuel, bool deployed)
        {
            using (GameSession game = SinglePlayer.NewGame(p => { p.ActiveAttachments = new List<EagleAttachmentType> { EagleAttachmentType.JetpackLevel1Style1 }; p.Inventory.JetpackFuel = fuel; }))
            {
                SinglePlayer.StartRun(game, seed: SinglePlayer.kPowerupsFirst);
                SinglePlayer.Fly(game);
                // Fuel 3 shows 2, and fuel 0 shows 0.
                Assert.Equal(Math.Min(fuel, 2).ToString(), game.Shown("HUDController", "JetPackFuelLabel"));   // the jetpack holds 2

                // Screen y grows upward in Unity, so going from 100 to 400 is an upward swipe.
                Commands.Touch(640f, 100f, TouchPhase.Began);
                Commands.Touch(640f, 400f, TouchPhase.Moved);
                Commands.Touch(640f, 400f, TouchPhase.Ended);

                Assert.Equal(deployed, game.Find<EagleController>().IsJetpackActive);
                // The inventory loses one only when the jetpack deploys; with 0 it stays at 0.
                Assert.Equal(Math.Max(0, fuel - (deployed ? 1 : 0)), SinglePlayer.Profile.Inventory.JetpackFuel);
                game.Run(1f);
                // One second in, the timer shows 4; without a boost there is no timer.
                Assert.Equal(deployed ? "4" : null, game.Shown("HUDController", "JetPackTimerLabel"));
                if (deployed)
                {
                    // The fuel label counts what the jetpack holds, 2 less the one used, not the
                    // inventory's 3 - 1 = 2.
                    Assert.Equal("1", game.Shown("HUDController", "JetPackFuelLabel"));
                    Assert.True(int.Parse(game.Shown("HUDController", "SpeedLabel")) > 30);
                    // 4.5 s more takes the boost past its end.
                    game.Run(4.5f);
                    Assert.False(game.Find<EagleController>().IsJetpackActive);
                }
            }
        }

        // A destructible ahead in the lane locks on (the HUD's lock and fire button); the fired missile flies to it and blows it up.
        [Fact]
        public void AMissileFiredAtALockedDestructibleBlowsItUp()
        {
            using (GameSession game = SinglePlayer.NewGame(p =>
            {
                // Difficulty 6, so seed 2 brings the Targets patch.
                p.DifficultyLevel = DifficultyLevel.Level06;
                p.ActiveAttachments = new List<EagleAttachmentType> { EagleAttachmentType.MissileLauncherLevel1 };
                p.Inventory.Missiles = 3;
            }))
            {
                SinglePlayer.StartRun(game, seed: SinglePlayer.kTargetsFirst);
                SinglePlayer.Fly(game);
                HUDController hud = game.Find<HUDController>();
                // The fire button shows once a destructible is locked; the wait allows up to 40 s.
                Assert.True(game.RunUntil(() => hud.FireMissileButtonGameObject.activeSelf, 40f));
                Assert.True(hud.MissileLockGameObject.activeSelf);
                // Kept so the checks after the shot look at this target.
                Transform target = DestructibleMasterController.GetSharedInstance().GetCurrentLockTarget();

                game.Tap("HUDController.FireMissileButtonSelected");

                Assert.False(target.GetComponent<Collider>().enabled);
                Assert.True(target.GetComponent<DestructibleController>().IsTargetted);
                Assert.Equal(2, SinglePlayer.Profile.Inventory.Missiles);
                // The label counts the launcher's load, 2 less the one fired; the inventory goes
                // from 3 to 2.
                Assert.Equal("1", game.Shown("HUDController", "MissilesLabel"));   // the launcher holds 2
                Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(MissileController)));
            }
        }

        #endregion
    }

    /// <summary>What the next catch of prey of that kind did: caught (PickedPrey) or attacked (EnemyAttacked), and the run's
    /// XP, score and health over the frame it happened in.</summary>
    internal sealed class Catch
    {
        public bool Caught;
        public int XP;
        public int Score;
        public float Health;
        public float Time;

        /// <summary>hand: what the player does in each frame meanwhile (steering).</summary>
        public static Catch Next(GameSession game, string kind, Action hand = null)
        {
            EagleController eagle = game.Find<EagleController>();
            Catch result = null;
            // Events for other kinds are ignored. If both events come for this kind in one frame,
            // the last one to fire sets the result.
            EventHandler<PreyEventArgs> picked = (s, e) => { if (e.PreyType.ToString() == kind) result = new Catch { Caught = true }; };
            EventHandler<PreyEventArgs> attacked = (s, e) => { if (e.PreyType.ToString() == kind) result = new Catch { Caught = false }; };
            eagle.PickedPrey += picked;
            eagle.EnemyAttacked += attacked;
            GameData data = SinglePlayer.Data;
            // Up to 450 frames; the loop stops after the frame in which the event came.
            for (int frame = 0; result == null && frame < 450; frame++)
            {
                // The figures before this frame, so the differences belong to this frame alone.
                int xp = data.XP;
                int score = data.Score;
                float health = data.Health;
                if (hand != null)
                {
                    hand();
                }
                EngineHost.Step();
                if (result != null)
                {
                    result.XP = data.XP - xp;
                    result.Score = data.Score - score;
                    // Half a frame's depletion is added back, which leaves the catch's own health
                    // change.
                    result.Health = data.Health - health + 0.5f * AppController.GetSharedInstance().GameSettings.EagleHealthDepletionRate * EngineHost.FrameTime;
                    // The time of the frame it happened in, used for the 2.5 s double-score
                    // window.
                    result.Time = UnityEngine.Time.time;
                }
            }
            // Unsubscribed before the assert, so a failed wait leaves no handler on the eagle.
            eagle.PickedPrey -= picked;
            eagle.EnemyAttacked -= attacked;
            Assert.True(result != null, "the eagle met no " + kind);
            return result;
        }
    }
}
