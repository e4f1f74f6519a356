// The single-player game-over screen (SinglePlayerGameOverController): the run's figures added to the profile and saved,
// the best score, the leaderboard report, and the screen's buttons.
using System.IO;
using UnityEngine;
using Xunit;

namespace InsaneEagles.Tests
{
    public class GameOverTests
    {
        // Two coins and the distance flown, then an obstacle: the screen shows the run's figures, adds them (and the score's
        // 1 % in coins and 10 % in XP) to the profile and saves it; after a restart My Eagles shows the new totals.
        [Fact]
        public void TheGameOverScreenAddsTheRunToTheProfileWhichKeepsItAfterARestart()
        {
            using (GameSession game = SinglePlayer.NewGame())
            {
                // The obstacles' patch comes first, so Die finds an obstacle soon after the coins.
                SinglePlayer.StartRun(game, seed: SinglePlayer.kObstaclesFirst);
                SinglePlayer.Fly(game);
                game.Run(2f);
                game.Hit("Coin");
                game.Run(0.6f);   // the coin flies up to the eagle and goes (its collider with it)
                game.Hit("Coin");
                SinglePlayer.Die(game);

                GameData run = SinglePlayer.Data;
                // 10000 is the profile's coin total before the run. Both derived values are
                // truncated: a score of 1234 gives 12 coins and 123 XP.
                long coins = 10000 + run.Coins + (int)(run.Score * 0.01f);
                long xp = run.XP + (int)(run.Score * 0.1f);
                Assert.Equal(2, run.Coins);
                Assert.Equal(run.Score.ToString(), game.Shown("SinglePlayerGameOverController", "CurrentScore"));
                Assert.Equal("2", game.Shown("SinglePlayerGameOverController", "CurrentEarningCoins"));
                Assert.Equal(run.XP.ToString(), game.Shown("SinglePlayerGameOverController", "CurrentEarningXp"));
                // This label shows the distance to two decimals.
                Assert.Equal(run.Distance.ToString("0.00"), game.Shown("SinglePlayerGameOverController", "CurrentEarningDimaond"));
                Assert.Equal(coins.ToString(), game.Shown("SinglePlayerGameOverController", "OvarallCoin"));
                Assert.Equal(xp.ToString(), game.Shown("SinglePlayerGameOverController", "OvarallXP"));
                // The overall score equals this run's score because the profile's total starts at
                // zero here.
                Assert.Equal(run.Score.ToString(), game.Shown("SinglePlayerGameOverController", "OvarallScore"));

                EagleProfile saved = PersistenceManager.GetEagleProfile(EagleType.BaldEagle);
                Assert.Equal(coins, saved.Coins);
                Assert.Equal(xp, saved.XP);
                Assert.Equal(run.Score, saved.TotalSinglePlayerScore);
                // The run cost one point of energy.
                Assert.Equal(6, saved.EnergyLevel);

                // After the restart, My Eagles shows what was saved.
                game.Start();
                game.Tap("MainMenuController.MyEaglesButtonSelected");
                Assert.Equal(coins.ToString(), game.Shown("MyEaglesController", "CoinsLabels[0]"));
                Assert.Equal(xp.ToString(), game.Shown("MyEaglesController", "XPLabels[0]"));
            }
        }

        // The best score in one game is kept (with the high-score banner when beaten); the leaderboard score
        // ((multiplayer + best eagle's total single-player score) / 2) is reported only when it rose above the last one synced.
        [Theory]
        [InlineData(0, 0, true)]
        [InlineData(1000000, 1000000, false)]
        public void TheBestScoreIsKeptAndTheLeaderboardReportedWhenItRose(int best, long lastSynced, bool beaten)
        {
            // Row 1: any score beats 0 and rises above 0. Row 2: a short run reaches neither
            // figure, so nothing changes.
            using (GameSession game = SinglePlayer.NewGame(p => p.BestSinglePlayerScoreInOneGame = best, s => s.LastSyncedScore = lastSynced))
            {
                SinglePlayer.StartRun(game, seed: SinglePlayer.kObstaclesFirst);
                SinglePlayer.Fly(game);
                game.Run(3f);
                SinglePlayer.Die(game);
                game.Run(0.5f);   // the plug-in's answer to the report

                int score = SinglePlayer.Data.Score;
                Assert.Equal(beaten ? score : best, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).BestSinglePlayerScoreInOneGame);
                Assert.Equal(beaten, game.Find<SinglePlayerGameOverController>().HighScoreImage.activeSelf);
                // The label shows the best score from before the run, beaten or not.
                Assert.Equal(best.ToString(), game.Shown("SinglePlayerGameOverController", "PreviousBestScore"));
                string leaderboard = File.ReadAllText(Path.Combine(game.DataFolder, "GooglePlayLeaderboard.json"));
                // There is no multiplayer score, and the eagle's total is this run's score: (0 +
                // score) / 2 uses integer division, so 301 gives 150. The number is searched for
                // inside quotes.
                Assert.Equal(beaten, leaderboard.Contains("\"" + score / 2 + "\""));
                // LastSyncedScore moves only when a report was made.
                Assert.Equal(beaten ? score / 2 : lastSynced, PersistenceManager.GetGameState().LastSyncedScore);
            }
        }

        // Play again starts a new run in place (calibration, count down); Main menu and Eagle shop go back to the menu scene
        // through the loading scene, to the main menu or to the shop's categories.
        [Theory]
        [InlineData("PlayButtonSelected", "GameScene", "HUDController")]
        [InlineData("MainMenuButtonSelected", "MenuScene", "MainMenuController")]
        [InlineData("EagleShopButtonSelected", "MenuScene", "EagleShopCategoryListController")]
        public void TheButtonsPlayAgainOrGoToTheMainMenuOrTheShop(string button, string scene, string screen)
        {
            using (GameSession game = SinglePlayer.NewGame())
            {
                SinglePlayer.StartRun(game, seed: SinglePlayer.kObstaclesFirst);
                SinglePlayer.Fly(game);
                SinglePlayer.Die(game);

                game.Tap("SinglePlayerGameOverController." + button);
                // Only Play again stays in GameScene, so the run-in-place checks apply to it
                // alone; the other buttons are checked only for landing on their screen.
                if (scene == "GameScene")
                {
                    Assert.False(game.IsShowing("SinglePlayerGameOverController"));
                    // The new run starts from a zeroed score.
                    Assert.Equal(0, SinglePlayer.Data.Score);
                    game.Tap("HUDController.CalibrateButtonSelected");
                    // 4 s covers the 3-2-1 count-down, after which the eagle covers distance
                    // again.
                    game.Run(4f);
                    Assert.True(SinglePlayer.Data.Distance > 0f);
                }
                // 10 s allows for the loading scene. For Play again, the scene and the HUD are
                // already there.
                Assert.True(game.RunUntil(() => game.Scene == scene && game.IsShowing(screen), 10f));
            }
        }

        // Play again needs energy: the run took the last one, so an alert says so and the game-over screen stays.
        [Fact]
        public void PlayAgainWithoutEnergyShowsAnAlert()
        {
            // One point of energy, which the run spends.
            using (GameSession game = SinglePlayer.NewGame(p => p.EnergyLevel = 1))
            {
                SinglePlayer.StartRun(game, seed: SinglePlayer.kObstaclesFirst);
                SinglePlayer.Fly(game);
                SinglePlayer.Die(game);
                Assert.Equal(0, SinglePlayer.Profile.EnergyLevel);

                game.Tap("SinglePlayerGameOverController.PlayButtonSelected");
                Assert.True(game.IsShowing("MessageDialogController"));
                Assert.True(game.IsShowing("SinglePlayerGameOverController"));
                // The alert's text is looked for among all the labels shown.
                Assert.Contains("Do not have energy to play game, Please wait to refill Energy Bar.", game.Labels());
            }
        }
    }
}
