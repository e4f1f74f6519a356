// Missions progress in play, complete, are paid at game over and replaced; the missions screen at the game's
// start gives a mission up for its coins. On the shipped missions, bucket 1 holds 1 = catch 5 rats, 2 = collect 100 coins,
// 3 = fly 1 mile, 4 = earn 2500 XP; bucket 6 holds 5 = 10 fish at the beach, 6 = 3 diamonds, 7 = fly 5 minutes.
using System.Linq;
using Xunit;

namespace InsaneEagles.Tests
{
    public class MissionPlayTests
    {
        /// <summary>
        /// Reads the saved profile rather than the controller, so it shows what survives a restart.
        /// </summary>
        private static int[] SavedMissionIds()
        {
            return PersistenceManager.GetMissionsForEagleProfile(EagleType.BaldEagle).Select(m => m.Mission.MissionId).ToArray();
        }

        // 99 of mission 2's 100 coins from earlier runs: the run's first coin completes it (MissionComplete); the game-over
        // screen pays its 500 coins and 1000 XP on top of the run's, and mission 4 takes its place, saved.
        [Fact]
        public void AMissionCompletedInARunIsPaidAtGameOverAndReplaced()
        {
            // Mission index 1 (collect 100 coins) starts at 99, so a single coin completes it.
            using (GameSession game = SinglePlayer.NewGame(missions: m => m[1].CollectibleCount = 99))
            {
                SinglePlayer.StartRun(game, seed: SinglePlayer.kObstaclesFirst);
                Assert.Equal("99/100", game.Shown("MissionStatusController", "MissionProgressLabels[1]"));
                GameMissionStatus collectCoins = GameMissionController.GetSharedInstance().GetCurrentMissions()[1];
                GameMission completed = null;
                // Subscribed before the coin is hit, or the event would fire unheard.
                collectCoins.MissionComplete += (s, e) => completed = e.Mission;
                SinglePlayer.Fly(game);
                game.Hit("Coin");
                Assert.True(collectCoins.IsComplete);
                Assert.Same(collectCoins.Mission, completed);
                SinglePlayer.Die(game);

                GameData run = SinglePlayer.Data;
                // The checks are by position: MissionTwoCheck belongs to index 1, the coin
                // mission, and MissionOneCheck to the rat mission at index 0.
                Assert.True(game.Find<SinglePlayerGameOverController>().MissionTwoCheck.activeSelf);
                Assert.False(game.Find<SinglePlayerGameOverController>().MissionOneCheck.activeSelf);
                EagleProfile saved = PersistenceManager.GetEagleProfile(EagleType.BaldEagle);
                // 10000 is the starting coins, the run's coins are added, then the score's 1%
                // truncated (score 1234 gives 12), then the mission's 500.
                Assert.Equal(10000 + run.Coins + (int)(run.Score * 0.01f) + 500, saved.Coins);
                // The score's 10% is truncated (score 1234 gives 123 XP) and added to the run's XP
                // and the mission's 1000.
                Assert.Equal(run.XP + (int)(run.Score * 0.1f) + 1000, saved.XP);
                // Mission 2 drops out and mission 4 is appended at the end, so the remaining ones
                // keep their order.
                Assert.Equal(new[] { 1, 3, 4 }, SavedMissionIds());
                Assert.Equal(new[] { 1, 3, 4 }, GameMissionController.GetSharedInstance().GetCurrentMissions().Select(m => m.Mission.MissionId));
            }
        }

        // "Fly for 5 minutes" counts the run's flying time only: not the count down, not while paused.
        [Fact]
        public void TheTimeMissionCountsOnlyTheTimeFlown()
        {
            // Level06 selects bucket 6. Index 2 is the time mission at 297 s, 3 s short of 300.
            using (GameSession game = SinglePlayer.NewGame(p => p.DifficultyLevel = DifficultyLevel.Level06, missions: m => m[2].TimeElapsedSeconds = 297f))
            {
                SinglePlayer.StartRun(game);
                GameMissionStatus flyFiveMinutes = GameMissionController.GetSharedInstance().GetCurrentMissions()[2];
                Assert.Equal("Fly for 5 minutes", flyFiveMinutes.Mission.Description);
                SinglePlayer.Fly(game);   // 1 s flown after the count down
                game.Tap("HUDController.PauseButtonSelected");
                game.Run(5f);
                // 297 plus about 1 s of flight; the 5 paused seconds must not add, which keeps it
                // below 299.
                Assert.InRange(flyFiveMinutes.TimeElapsedSeconds, 298f, 299f);
                Assert.False(flyFiveMinutes.IsComplete);

                game.Tap("PauseMenuController.OnCloseButtonSelected");
                // The run resumes through the calibration button, as it does at the start.
                game.Tap("HUDController.CalibrateButtonSelected");
                // About 2 s remain, within the 5 s allowed.
                Assert.True(game.RunUntil(() => flyFiveMinutes.IsComplete, 5f));
            }
        }

        // At the game's start a mission is given up for its coins (250): they are taken and saved, and the next
        // mission of the bucket (4) comes in its place, on the screen and after a restart.
        [Fact]
        public void MissionStatusControllerGivesUpAMissionChargesItsCoinsAndBringsANewOne()
        {
            using (GameSession game = SinglePlayer.NewGame())
            {
                SinglePlayer.StartRun(game);
                Assert.Equal("Catch 5 rats", game.Shown("MissionStatusController", "MissionDescriptionLabels[0]"));
                Assert.Equal("250", game.Shown("MissionStatusController", "MissionGiveUpCoinsLabels[0]"));

                game.Tap("MissionStatusController.Mission1GiveUpButtonSelected");

                // 10000 minus the 250 give-up price.
                Assert.Equal("9750", game.Shown("MissionStatusController", "CoinsLabel"));
                // Missions 2 and 3 move up to slots 0 and 1, and mission 4 fills slot 2.
                Assert.Equal("Earn 2500 XP", game.Shown("MissionStatusController", "MissionDescriptionLabels[2]"));
                Assert.DoesNotContain("Catch 5 rats", game.Labels());
                Assert.Equal(9750, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).Coins);
                Assert.Equal(new[] { 2, 3, 4 }, SavedMissionIds());

                // Starts again on the saved data, so the screen must show the saved set and coins.
                game.Start();
                SinglePlayer.StartRun(game);
                Assert.Equal("Collect 100 coins", game.Shown("MissionStatusController", "MissionDescriptionLabels[0]"));
                Assert.Equal("Earn 2500 XP", game.Shown("MissionStatusController", "MissionDescriptionLabels[2]"));
                Assert.Equal("9750", game.Shown("MissionStatusController", "CoinsLabel"));
            }
        }

        // With fewer coins than the mission's give-up price its button is off and the mission stays.
        [Fact]
        public void AMissionCannotBeGivenUpWithoutItsCoins()
        {
            // One coin short of the 250 give-up price.
            using (GameSession game = SinglePlayer.NewGame(p => p.Coins = 249))
            {
                SinglePlayer.StartRun(game);
                Assert.False(game.Find<MissionStatusController>().MissionGiveUpButtons[0].isEnabled);

                // Tapping the disabled button must change neither the coins nor the missions.
                game.Tap("MissionStatusController.Mission1GiveUpButtonSelected");
                Assert.Equal("249", game.Shown("MissionStatusController", "CoinsLabel"));
                Assert.Equal("Catch 5 rats", game.Shown("MissionStatusController", "MissionDescriptionLabels[0]"));
                Assert.Equal(new[] { 1, 2, 3 }, SavedMissionIds());
            }
        }
    }
}
