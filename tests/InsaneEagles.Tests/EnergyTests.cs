// J15: energy (a game costs one, the clock refills one per 30 minutes up to 7, none: no game) and, from J14,
// the ad after every third single-player game over. Games are played as the player does: play, calibrate, crash.
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace InsaneEagles.Tests
{
    public class EnergyTests
    {
        // Seeds the Bald Eagle's energy and its last refill (minutes ago) and the tutorial as done, then starts.
        private static void StartWithEnergy(GameSession game, int energy, double minutesAgo)
        {
            GameState state = PersistenceManager.GetGameState();
            state.IsTutorialCompleted = true;
            PersistenceManager.SaveGameState(state);
            ShopTests.SeedBaldEagle(game, e =>
            {
                e.EnergyLevel = energy;
                e.EnergyLevelLastUpdateTimestamp = DateTime.Now.AddMinutes(-minutesAgo);
            });
        }

        // From the main menu into a single-player run, past the missions screen.
        private static void StartGame(GameSession game)
        {
            game.Tap("MainMenuController.SinglePlayerButtonSelected");
            game.Tap("EnvironmentSelectionController.PlayButtonSelected");
            Assert.True(game.RunUntil(() => game.IsShowing("MissionStatusController"), 20f));
            game.Run(1f);   // its fade-in
            game.Tap("MissionStatusController.CloseButtonSelected");
        }

        // Calibrates the tilt, waits out the count-down, flies into the first obstacle ahead (without helmet or armour
        // one hit ends the run) and waits for the game-over screen to finish counting.
        private static void CrashIntoAnObstacle(GameSession game)
        {
            HUDController hud = game.Find<HUDController>();
            Assert.True(game.RunUntil(() => hud.CalibrateScreenGameObject.activeInHierarchy, 5f));
            game.Tap("HUDController.CalibrateButtonSelected");
            game.Run(3f);   // the 3-2-1 count-down
            Assert.True(game.RunUntil(() =>
            {
                try
                {
                    return game.Hit("Obstacle") != null;
                }
                catch (ArgumentException)
                {
                    return false;
                }
            }, 120f));   // the level's patches are random: obstacles may come only after a while
            SinglePlayerGameOverController gameOver = game.Find<SinglePlayerGameOverController>();
            Assert.True(game.RunUntil(() => game.IsShowing("SinglePlayerGameOverController") && gameOver.PlayAgainButton.isEnabled, 30f));
        }

        // Two points refilled by the clock at the start (65 minutes), one spent by a game; saved.
        [Fact]
        public void TheClockRefillsEnergyAndAGameCostsOne()
        {
            using (GameSession game = new GameSession(start: false))
            {
                StartWithEnergy(game, 2, 65);
                Assert.Equal("0.57", game.Shown("MainMenuEagleEnergyMeterController", "EnergyProgressBar"));
                Assert.Equal(4, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).EnergyLevel);

                StartGame(game);
                CrashIntoAnObstacle(game);
                Assert.Equal(3, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).EnergyLevel);

                game.Restart();
                Assert.Equal("0.43", game.Shown("MainMenuEagleEnergyMeterController", "EnergyProgressBar"));
            }
        }

        // Ten hours refill no more than the maximum, 7.
        [Fact]
        public void RefillStopsAtTheMaximum()
        {
            using (GameSession game = new GameSession(start: false))
            {
                StartWithEnergy(game, 5, 600);
                Assert.Equal(7, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).EnergyLevel);
                Assert.Equal("1", game.Shown("MainMenuEagleEnergyMeterController", "EnergyProgressBar"));
            }
        }

        // At the maximum since long ago, a game still costs one: the refill clock starts when the energy drops.
        [Fact]
        public void AGameFromFullEnergyStartsTheRefillClock()
        {
            using (GameSession game = new GameSession(start: false))
            {
                StartWithEnergy(game, 7, 600);
                StartGame(game);
                CrashIntoAnObstacle(game);
                game.Run(1f);
                EagleProfile saved = PersistenceManager.GetEagleProfile(EagleType.BaldEagle);
                Assert.Equal(6, saved.EnergyLevel);
                Assert.True(DateTime.Now - saved.EnergyLevelLastUpdateTimestamp < TimeSpan.FromMinutes(1));
            }
        }

        // No energy: the play buttons bring the alert, no game.
        [Theory]
        [InlineData("MainMenuController.SinglePlayerButtonSelected")]
        [InlineData("MainMenuController.MultiPlayerButtonSelected")]
        public void NoEnergyBringsTheAlertInsteadOfAGame(string playButton)
        {
            using (GameSession game = new GameSession(start: false))
            {
                StartWithEnergy(game, 0, 1);
                game.Tap(playButton);

                Assert.Equal("Do not have energy to play game, Please wait to refill Energy Bar.", game.Shown("MessageDialogController", "Message"));
                Assert.True(game.IsShowing("MainMenuController"));
                Assert.False(game.IsShowing("EnvironmentSelectionController"));
                Assert.False(game.IsShowing("MultiPlayerModeSelectionController"));
            }
        }

        // J14: the game-over screen shows an ad after every third single-player game over (Play again keeps the count).
        [Fact]
        public void AnAdIsShownAfterEveryThirdGameOver()
        {
            using (GameSession game = new GameSession(start: false))
            {
                StartWithEnergy(game, 7, 0);
                StartGame(game);
                TextWriter console = Console.Out;
                StringWriter log = new StringWriter();
                Console.SetOut(log);
                try
                {
                    int[] adsAfter = new int[3];
                    for (int round = 0; round < 3; round++)
                    {
                        if (round > 0)
                        {
                            game.Tap("SinglePlayerGameOverController.PlayButtonSelected");
                        }
                        CrashIntoAnObstacle(game);
                        adsAfter[round] = Count(log.ToString(), "Unity Ads: an ad is shown");
                    }
                    Assert.Equal(new[] { 0, 0, 1 }, adsAfter);
                }
                finally
                {
                    Console.SetOut(console);
                }
            }
        }

        private static int Count(string text, string line)
        {
            return (text.Length - text.Replace(line, "").Length) / line.Length;
        }
    }
}
