// From the main menu: multiplayer history, the leaderboard (sign-in, score report, rank), sharing, and the
// menu eagle's swipe with its first-time hint.
using System;
using System.Collections.Generic;
using System.IO;
using InsaneEaglesPlayer;
using UnityEngine;
using Xunit;

namespace InsaneEagles.Tests
{
    public class MainMenuTests
    {
        // Two saved match results are listed in the multiplayer history, winner and loser, mode and rewards.
        [Fact]
        public void HistoryListsTheSavedResults()
        {
            // Unstarted, so the results are saved into the fresh folder before the game first
            // reads them.
            using (GameSession game = new GameSession(start: false))
            {
                SaveResult("alice", "bob", MultiplayerMode.HighScoreChallenge, 250);
                SaveResult("carol", "alice", MultiplayerMode.TimeTrialChallenge, 50);
                game.Start();
                game.Tap("MainMenuController.MultiPlayerButtonSelected");
                game.Tap("MultiPlayerModeSelectionController.HistoryButtonSelected");

                Assert.True(game.IsShowing("HistoryController"));
                // One row per saved result, in saving order: winner, "3", loser, "1", mode, coins,
                // then XP 500. The 3 and 1 come with Level03 and Level01 in SaveResult.
                Assert.Equal(new[] { "alice", "3", "bob", "1", "HighScoreChallenge", "250", "500", "carol", "3", "alice", "1", "TimeTrialChallenge", "50", "500", "0" },
                    Texts(game, "HistoryController"));
                game.Tap("HistoryController.CloseButtonClicked");
                Assert.True(game.IsShowing("MainMenuController"));
            }
        }

        // The history's scroll buttons: down while a record is below the first shown, up once scrolled; none on a first run.
        [Theory]
        [InlineData(0, false)]
        [InlineData(1, false)]
        [InlineData(2, true)]
        public void HistoryScrollsWhileRecordsRemain(int records, bool canScrollDown)
        {
            using (GameSession game = new GameSession(start: false))
            {
                for (int i = 0; i < records; i++)
                {
                    // Distinct names per record, so every record is its own row.
                    SaveResult("p" + i, "q" + i, MultiplayerMode.HighScoreChallenge, 10);
                }
                game.Start();
                game.Tap("MainMenuController.MultiPlayerButtonSelected");
                game.Tap("MultiPlayerModeSelectionController.HistoryButtonSelected");

                HistoryController history = game.Find<HistoryController>();
                // One grid row per saved record; none on a first run.
                Assert.Equal(records, history.Grid.GetChildList().Count);
                // Up is disabled before any scroll, whatever the number of records.
                Assert.False(history.ScrollUP.isEnabled);
                Assert.Equal(canScrollDown, history.ScrollDown.isEnabled);
                if (canScrollDown)
                {
                    game.Tap("HistoryController.ScrollDownButtonClicked");
                    Assert.True(history.ScrollUP.isEnabled);
                    Assert.False(history.ScrollDown.isEnabled);
                }
            }
        }

        // Signed in at the start, the higher score is reported (and saved as synced); the leaderboard lists it with its rank.
        [Fact]
        public void LeaderboardListsTheReportedScoreWithItsRank()
        {
            using (GameSession game = new GameSession(start: false))
            {
                // Scores are strings in the plug-in's JSON.
                SeedLeaderboard(game, "[{\"playerId\":\"player.Zed\",\"score\":\"9000\"},{\"playerId\":\"player.Amy\",\"score\":\"3000\"}]");
                SeedScores(5000, 0);
                game.Start();
                game.Tap("MainMenuController.LeaderBoardButtonSelected");

                string me = OnlineGameManager.GetSharedInstance().LocalPlayer.PlayerId;
                // 5000 falls between 9000 and 3000, so it ranks 2. The last pair is the own score
                // and rank, shown again outside the rows.
                Assert.Equal(new[] { "player.Zed", "9000", "1", me, "5000", "2", "player.Amy", "3000", "3", "5000", "2" }, Texts(game, "LeaderBoardController"));
                // The report at the start also saves the reported score as synced.
                Assert.Equal(5000, PersistenceManager.GetGameState().LastSyncedScore);
                game.Tap("LeaderBoardController.CloseButtonSelected");
                Assert.True(game.IsShowing("MainMenuController"));
            }
        }

        // The start reports the score only when it is above the last synced one; the local player alone is listed once
        // (LoadLeaderboardData clears the rows of an earlier load, however many).
        [Theory]
        [InlineData(5000, 0, true)]
        [InlineData(5000, 5000, false)]
        public void ScoreIsReportedOnlyAboveTheLastSyncedOne(long score, long lastSynced, bool listed)
        {
            using (GameSession game = new GameSession(start: false))
            {
                SeedScores(score, lastSynced);
                game.Start();
                game.Tap("MainMenuController.LeaderBoardButtonSelected");

                string me = OnlineGameManager.GetSharedInstance().LocalPlayer.PlayerId;
                List<string> shown = Texts(game, "LeaderBoardController");
                // When nothing is reported the board has no rows, and the own score and rank show
                // "0" and "0".
                Assert.Equal(listed ? new[] { me, "5000", "1", "5000", "1" } : new[] { "0", "0" }, shown);
            }
        }

        // Sign-in cancelled at the start (Play Games' answer): opening the leaderboard signs in first, then lists the board.
        [Fact]
        public void LeaderboardSignsInFirst()
        {
            using (GameSession game = new GameSession(start: false))
            {
                SeedLeaderboard(game, "[{\"playerId\":\"player.Zed\",\"score\":\"9000\"}]");
                game.Start();
                // Plays the plug-in's callback, and the 0.1 s of frames lets the game handle it
                // before the check.
                EngineHost.UnitySendMessage("OnlineGameManager", "NotifyGameCenterAuthenticationCancelled", "");
                game.Run(0.1f);
                Assert.False(AppController.GetSharedInstance().UserAuthenticatedForOnlineGamePlay);
                game.Tap("MainMenuController.LeaderBoardButtonSelected");

                Assert.True(AppController.GetSharedInstance().UserAuthenticatedForOnlineGamePlay);
                // Only the first row is compared; the rest depends on the local player's score.
                Assert.Equal(new[] { "player.Zed", "9000", "1" }, Texts(game, "LeaderBoardController").GetRange(0, 3));
            }
        }

        // Both posts are made; Twitter's answer brings the thank-you dialog (the menu has none for Facebook).
        [Fact]
        public void SharingPostsAndTwitterThanks()
        {
            using (GameSession game = new GameSession())
            {
                game.Tap("MainMenuController.FacebookButtonSelected");
                Assert.False(game.IsShowing("MessageDialogController"));
                game.Tap("MainMenuController.TwitterButtonSelected");

                Assert.Equal("Thankyou for sharing Insane Eagles.", game.Shown("MessageDialogController", "Message"));
                // The plug-in records one JSON line per post in the data folder, in tap order.
                string[] posts = File.ReadAllLines(Path.Combine(game.DataFolder, "SocialNetworkPosts.jsonl"));
                Assert.Equal(2, posts.Length);
                Assert.Contains("\"network\":\"Facebook\"", posts[0]);
                Assert.Contains("\"network\":\"Twitter\"", posts[1]);
                game.Tap("MessageDialogController.OkButtonSelected");
                Assert.False(game.IsShowing("MessageDialogController"));
            }
        }

        // A Twitter post that fails (the plug-in cannot record it) brings the try-later dialog.
        [Fact]
        public void FailedTwitterPostSaysTryLater()
        {
            using (GameSession game = new GameSession())
            {
                // A folder where the posts file should be makes the plug-in's write fail.
                Directory.CreateDirectory(Path.Combine(game.DataFolder, "SocialNetworkPosts.jsonl"));
                game.Tap("MainMenuController.TwitterButtonSelected");

                Assert.Equal("Unable to share now, try later.", game.Shown("MessageDialogController", "Message"));
            }
        }

        // A finger put on the eagle and moved turns it (by the swipe's speed, only past 5% of the screen's width);
        // the first touch ends the hint, which is saved as shown.
        [Theory]
        [InlineData(300f, 210.9375f)]  // 300/1280 of the width: 1 frame (1/30 s) to Moved, 2 to Ended, each times EagleOrbitSpeed 20
        [InlineData(50f, 0f)]
        public void SwipeTurnsTheEagleAndEndsTheHint(float dx, float degrees)
        {
            using (GameSession game = new GameSession())
            {
                MainMenuEagleOrbitController orbit = game.Find<MainMenuEagleOrbitController>();
                Assert.False(orbit.IsSwipeNotificationShown);
                Commands.Touch(300f, 400f, TouchPhase.Began);
                Commands.Touch(300f + dx, 400f, TouchPhase.Moved);
                Commands.Touch(300f + dx, 400f, TouchPhase.Ended);

                // Compared to one decimal place.
                Assert.Equal(degrees, Commands.MenuEagleFacing(orbit), 1);
                Assert.True(orbit.IsSwipeNotificationShown);
                Assert.True(PersistenceManager.GetGameState().IsMainMenuSwipeShowed);
            }
        }

        /// <summary>
        /// Eagles, levels, date and 500 XP are fixed; only names, mode and coins vary per record.
        /// </summary>
        private static void SaveResult(string winner, string loser, MultiplayerMode mode, int coins)
        {
            MultiPlayerGameResult result = new MultiPlayerGameResult();
            result.Player1Name = winner;
            result.Player1EagleType = EagleType.HarpyEagle;
            result.Player1DifficultyLevel = DifficultyLevel.Level03;
            result.Player2Name = loser;
            result.Player2EagleType = EagleType.BaldEagle;
            result.Player2DifficultyLevel = DifficultyLevel.Level01;
            result.MatchDate = DateTime.Now;
            result.XPRewards = 500;
            result.CoinRewards = coins;
            result.Environment = GameEnvironment.Beach;
            result.ChallengeType = mode;
            PersistenceManager.SaveMultiPlayerGameResult(result);
        }

        // The Play Games leaderboard's scores before the start (the plug-in's file).
        private static void SeedLeaderboard(GameSession game, string json)
        {
            // The session is not started yet, so the folder may not exist; the file must be there
            // before Start() reads it.
            Directory.CreateDirectory(game.DataFolder);
            File.WriteAllText(Path.Combine(game.DataFolder, "GooglePlayLeaderboard.json"), json);
        }

        private static void SeedScores(long leaderBoardScore, long lastSyncedScore)
        {
            // Reads the whole state and saves it back, so its other fields keep their values.
            GameState state = PersistenceManager.GetGameState();
            state.LeaderBoardScore = leaderBoardScore;
            state.LastSyncedScore = lastSyncedScore;
            PersistenceManager.SaveGameState(state);
        }

        // The texts the screen's visible panels show, in order.
        private static List<string> Texts(GameSession game, string screen)
        {
            // Items with no field name are left out; the order is the one Visible gives.
            return game.Visible().FindAll(i => i.Screen == screen && i.Name != null).ConvertAll(i => i.Text);
        }
    }
}
