// Energy (a game costs one, the clock refills one per 30 minutes up to 7, none: no game) and
// the ad after every third single-player game over. Games are played as the player does: play, calibrate, crash.
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace InsaneEagles.Tests
{
    public class EnergyTests
    {
        // The Bald Eagle's energy and its last refill (minutes ago), for SinglePlayer.NewGame.
        private static Action<EagleProfile> Energy(int energy, double minutesAgo)
        {
            return e =>
            {
                e.EnergyLevel = energy;
                // The refill counts from this moment: 65 minutes back gives two whole 30-minute
                // periods, and 1 minute gives none.
                e.EnergyLevelLastUpdateTimestamp = DateTime.Now.AddMinutes(-minutesAgo);
            };
        }

        // Calibrates the tilt, waits out the count-down, flies into the first obstacle ahead (without helmet or armour
        // one hit ends the run) and waits for the game-over screen to finish counting.
        private static void CrashIntoAnObstacle(GameSession game)
        {
            HUDController hud = game.Find<HUDController>();
            // The calibrate screen comes up once the caller has closed the missions screen; 5 s is
            // the wait allowed.
            Assert.True(game.RunUntil(() => hud.CalibrateScreenGameObject.activeInHierarchy, 5f));
            game.Tap("HUDController.CalibrateButtonSelected");
            game.Run(3f);   // the 3-2-1 count-down
            SinglePlayer.Die(game, 120f);   // the level's patches are random: obstacles may come only after a while
            // The enabled Play again button marks the end of the screen's counting, and the ad
            // test taps it next.
            Assert.True(game.IsShowing("SinglePlayerGameOverController") && game.Find<SinglePlayerGameOverController>().PlayAgainButton.isEnabled);
        }

        // Two points refilled by the clock at the start (65 minutes), one spent by a game; saved.
        [Fact]
        public void TheClockRefillsEnergyAndAGameCostsOne()
        {
            using (GameSession game = SinglePlayer.NewGame(Energy(2, 65)))
            {
                // 4 of 7 points: 4 / 7 = 0.571, shown as 0.57.
                Assert.Equal("0.57", game.Shown("MainMenuEagleEnergyMeterController", "EnergyProgressBar"));
                // 2 + two refills = 4, already saved at the start, before any game.
                Assert.Equal(4, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).EnergyLevel);

                SinglePlayer.StartRun(game);
                game.Tap("MissionStatusController.CloseButtonSelected");
                CrashIntoAnObstacle(game);
                // 3 of 7 after the game: 3 / 7 = 0.429, the "0.43" checked below.
                Assert.Equal(3, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).EnergyLevel);

                // A restart, so the meter is read back from the saved profile.
                game.Start();
                Assert.Equal("0.43", game.Shown("MainMenuEagleEnergyMeterController", "EnergyProgressBar"));
            }
        }

        // Ten hours refill no more than the maximum, 7.
        [Fact]
        public void RefillStopsAtTheMaximum()
        {
            using (GameSession game = SinglePlayer.NewGame(Energy(5, 600)))
            {
                // 5 + 600 / 30 = 25 is more than the meter holds; it stops at 7, which shows as a
                // full bar, "1".
                Assert.Equal(7, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).EnergyLevel);
                Assert.Equal("1", game.Shown("MainMenuEagleEnergyMeterController", "EnergyProgressBar"));
            }
        }

        // At the maximum since long ago, a game still costs one: the refill clock starts when the energy drops.
        [Fact]
        public void AGameFromFullEnergyStartsTheRefillClock()
        {
            using (GameSession game = SinglePlayer.NewGame(Energy(7, 600)))
            {
                SinglePlayer.StartRun(game);
                game.Tap("MissionStatusController.CloseButtonSelected");
                CrashIntoAnObstacle(game);
                EagleProfile saved = PersistenceManager.GetEagleProfile(EagleType.BaldEagle);
                Assert.Equal(6, saved.EnergyLevel);
                // The timestamp moves to now. Left at 600 minutes ago, the next start would refill
                // the spent point at once.
                Assert.True(DateTime.Now - saved.EnergyLevelLastUpdateTimestamp < TimeSpan.FromMinutes(1));
            }
        }

        // No energy: the play buttons bring the alert, no game.
        [Theory]
        [InlineData("MainMenuController.SinglePlayerButtonSelected")]
        [InlineData("MainMenuController.MultiPlayerButtonSelected")]
        public void NoEnergyBringsTheAlertInsteadOfAGame(string playButton)
        {
            // One minute since the last refill is short of 30, so the energy stays 0.
            using (GameSession game = SinglePlayer.NewGame(Energy(0, 1)))
            {
                game.Tap(playButton);

                Assert.Equal("Do not have energy to play game, Please wait to refill Energy Bar.", game.Shown("MessageDialogController", "Message"));
                Assert.True(game.IsShowing("MainMenuController"));
                Assert.False(game.IsShowing("EnvironmentSelectionController"));
                Assert.False(game.IsShowing("MultiPlayerModeSelectionController"));
            }
        }

        // The game-over screen shows an ad after every third single-player game over (Play again keeps the count).
        [Fact]
        public void AnAdIsShownAfterEveryThirdGameOver()
        {
            // Full energy covers the three games (7 → 4), and a refill time of 0 adds nothing.
            using (GameSession game = SinglePlayer.NewGame(Energy(7, 0)))
            {
                SinglePlayer.StartRun(game);
                game.Tap("MissionStatusController.CloseButtonSelected");
                // The ad shows only as a console line, so the output is captured. Console.Out is
                // process-wide, so it is restored in finally; otherwise later tests would write
                // into this log.
                TextWriter console = Console.Out;
                StringWriter log = new StringWriter();
                Console.SetOut(log);
                try
                {
                    int[] adsAfter = new int[3];
                    for (int round = 0; round < 3; round++)
                    {
                        // Later games start with Play again, which keeps the ad count.
                        if (round > 0)
                        {
                            game.Tap("SinglePlayerGameOverController.PlayButtonSelected");
                        }
                        CrashIntoAnObstacle(game);
                        // The counts are cumulative: {0, 0, 1} means no ad after games one and
                        // two, and one after the third.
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
            // Each occurrence removed shortens the text by line.Length: two 10-character matches
            // cut 20 characters, giving 2. Overlapping matches count once.
            return (text.Length - text.Replace(line, "").Length) / line.Length;
        }
    }
}
