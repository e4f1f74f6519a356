// Tests of PersistenceManager on the Android plug-in's stand-in: what the game saves it reads back.
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace InsaneEagles.Tests
{
    /// <summary>
    /// xUnit builds a new instance of this class for each test and calls Dispose after it, so every
    /// test gets its own fresh session and database and no saved value carries over from one test
    /// to the next.
    /// </summary>
    public class PersistenceTests : IDisposable
    {
        // the plug-in's "database" (INSANE_EAGLES_DATA) on a fresh temp folder, the engine's objects forgotten; undone on Dispose
        private readonly GameSession _data = new GameSession(start: false);

        /// <summary>
        /// This runs after each test, and the next test starts only from what its own new session
        /// sets up.
        /// </summary>
        public void Dispose()
        {
            _data.Dispose();
        }

        /// <summary>
        /// This turns plain ints into the enum so InlineData can pass int arrays. The order is kept
        /// and the casts are not range-checked. For example, Attachments(34, 11, 58) gives a
        /// three-item list in that order, and the list equality checks below depend on that order.
        /// </summary>
        private static List<EagleAttachmentType> Attachments(params int[] values)
        {
            return values.Select(v => (EagleAttachmentType)v).ToList();
        }

        // DateTime.ToString() keeps whole seconds only.
        private static DateTime ToSeconds(DateTime time)
        {
            // Worked example: 17:45:12.345 loses its remainder of TimeSpan.TicksPerSecond
            // (10,000,000 ticks) and becomes 17:45:12.000. Kind is passed on, so only the part
            // below the second changes.
            return new DateTime(time.Ticks - time.Ticks % TimeSpan.TicksPerSecond, time.Kind);
        }

        [Fact]
        public void GameSettings_AreReadBackAsSaved()
        {
            // CameraView is never set here. The Closeup check below is on whatever value a new
            // GameSettingsData carries through the save and the read.
            GameSettingsData saved = new GameSettingsData();
            saved.VFXQuality = GameVFXQuality.Low;
            saved.ControlMode = GameControlMode.Touch;
            saved.MusicVolume = 0.3f;
            saved.SFXVolume = 0.55f;
            saved.TiltSensitivity = 1f;
            saved.TouchSensitivity = 0.25f;
            PersistenceManager.SaveGameSettings(saved);

            GameSettingsData read = PersistenceManager.GetGameSettings();
            Assert.Equal(GameVFXQuality.Low, read.VFXQuality);
            Assert.Equal(GameControlMode.Touch, read.ControlMode);
            Assert.Equal(GameCameraView.Closeup, read.CameraView);
            // The floats are compared exactly, so values such as 0.55f must come back from storage
            // with no rounding.
            Assert.Equal(new[] { 0.3f, 0.55f, 1f, 0.25f }, new[] { read.MusicVolume, read.SFXVolume, read.TiltSensitivity, read.TouchSensitivity });
        }

        // Both ways of each flag (saved as 1/0), scores beyond int range (saved as strings), the current eagle's own profile.
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void GameState_IsReadBackAsSaved_WithTheCurrentEaglesProfile(bool tutorialCompleted, bool swipeShowed)
        {
            // The Crowned Eagle's own record is saved with 123 coins before it becomes current.
            // The read-back state's profile must then carry those coins rather than a fresh
            // profile's.
            EagleProfile crowned = PersistenceManager.GetEagleProfile(EagleType.CrownedEagle);
            crowned.Coins = 123;
            PersistenceManager.SaveEagleProfile(crowned);
            GameState saved = PersistenceManager.GetGameState();
            saved.IsTutorialCompleted = tutorialCompleted;
            saved.IsMainMenuSwipeShowed = swipeShowed;
            saved.Environment = GameEnvironment.Park;
            saved.CurrentEagleProfile = crowned;
            // Each of these scores is above int.MaxValue (2147483647), so reading any of them back
            // through an int would not give the saved number.
            saved.LastSyncedScore = 5000000001;
            saved.MultiplayerScore = 5000000002;
            saved.LeaderBoardScore = 5000000003;
            PersistenceManager.SaveGameState(saved);

            GameState read = PersistenceManager.GetGameState();
            Assert.Equal(tutorialCompleted, read.IsTutorialCompleted);
            Assert.Equal(swipeShowed, read.IsMainMenuSwipeShowed);
            Assert.Equal(GameEnvironment.Park, read.Environment);
            Assert.Equal(new long[] { 5000000001, 5000000002, 5000000003 }, new[] { read.LastSyncedScore, read.MultiplayerScore, read.LeaderBoardScore });
            Assert.Equal(EagleType.CrownedEagle, read.CurrentEagleProfile.EagleType);
            Assert.Equal(123, read.CurrentEagleProfile.Coins);
        }

        [Fact]
        public void EagleProfile_WithAttachmentsAndInventory_IsReadBackAsSaved()
        {
            EagleProfile saved = PersistenceManager.GetEagleProfile(EagleType.HarpyEagle);
            saved.EagleLevel = EagleLevel.Level3;
            saved.DifficultyLevel = DifficultyLevel.Level12;
            // XP, Coins and TotalSinglePlayerScore are all above int range. The timestamp carries
            // 345 ms, which the read drops, so the check compares it to ToSeconds of the saved
            // value.
            saved.XP = 3000000000;
            saved.Coins = 4000000000;
            saved.TotalSinglePlayerScore = 6000000000;
            saved.BestSinglePlayerScoreInOneGame = 4321;
            saved.EnergyLevel = 3;
            saved.EnergyLevelLastUpdateTimestamp = new DateTime(2024, 3, 9, 17, 45, 12, 345);
            // The active list is out of numeric order and is a subset of the owned list. Equality
            // on the read lists therefore checks both the order and the contents.
            saved.ActiveAttachments = Attachments(34, 11, 58);
            saved.Inventory.CoinMultiplier = true;
            saved.Inventory.CoinMagnetLevel2 = true;
            // A false flag between true ones shows that each flag is stored and read on its own,
            // and not shifted into a neighbour.
            saved.Inventory.CoinMagnetLevel3 = false;
            saved.Inventory.CoinMagnetLevel4 = true;
            saved.Inventory.Missiles = 45;
            saved.Inventory.EnergyJuice = 2;
            saved.Inventory.JetpackFuel = 35;
            saved.Inventory.Attachments = Attachments(24, 34, 11, 58, 65);
            PersistenceManager.SaveEagleProfile(saved);

            EagleProfile read = PersistenceManager.GetEagleProfile(EagleType.HarpyEagle);
            Assert.Equal(EagleType.HarpyEagle, read.EagleType);
            Assert.Equal(EagleLevel.Level3, read.EagleLevel);
            Assert.Equal(DifficultyLevel.Level12, read.DifficultyLevel);
            Assert.Equal(new long[] { 3000000000, 4000000000, 6000000000 }, new[] { read.XP, read.Coins, read.TotalSinglePlayerScore });
            Assert.Equal(4321, read.BestSinglePlayerScoreInOneGame);
            Assert.Equal(3, read.EnergyLevel);
            Assert.Equal(ToSeconds(saved.EnergyLevelLastUpdateTimestamp), read.EnergyLevelLastUpdateTimestamp);
            Assert.Equal(saved.ActiveAttachments, read.ActiveAttachments);
            Assert.Equal(new[] { true, true, false, true }, new[] { read.Inventory.CoinMultiplier, read.Inventory.CoinMagnetLevel2, read.Inventory.CoinMagnetLevel3, read.Inventory.CoinMagnetLevel4 });
            Assert.Equal(new[] { 45, 2, 35 }, new[] { read.Inventory.Missiles, read.Inventory.EnergyJuice, read.Inventory.JetpackFuel });
            Assert.Equal(saved.Inventory.Attachments, read.Inventory.Attachments);
        }

        // The comma-separated lists at their edges: emptied (after a saved list), one item (no comma), the first and last values.
        [Theory]
        [InlineData(new int[0], new int[0])]
        [InlineData(new[] { 44 }, new[] { 44 })]
        [InlineData(new[] { 67, 1 }, new[] { 1, 67, 23 })]
        public void AttachmentLists_RoundTripExactly(int[] active, int[] owned)
        {
            // A non-empty list is saved first, so the second save has to replace it. An emptied
            // list that left the earlier values behind would fail the check. For example, the
            // third case turns {24, 1} into {67, 1}.
            EagleProfile profile = PersistenceManager.GetEagleProfile(EagleType.BaldEagle);
            profile.ActiveAttachments = Attachments(24, 1);
            profile.Inventory.Attachments = Attachments(24, 1, 2);
            PersistenceManager.SaveEagleProfile(profile);
            // The same profile object is changed and saved again, so this covers overwriting an
            // existing record rather than creating a new one.
            profile.ActiveAttachments = Attachments(active);
            profile.Inventory.Attachments = Attachments(owned);
            PersistenceManager.SaveEagleProfile(profile);

            EagleProfile read = PersistenceManager.GetEagleProfile(EagleType.BaldEagle);
            Assert.Equal(Attachments(active), read.ActiveAttachments);
            Assert.Equal(Attachments(owned), read.Inventory.Attachments);
        }

        [Fact]
        public void MissionStatus_IsReadBackAsSaved_AndACompletedMissionLeavesTheCurrentOnes()
        {
            // Three missions are added for one eagle, and all of them start at zero progress.
            PersistenceManager.AddMissions(EagleType.BaldEagle, new List<int> { 1, 2, 3 });
            List<GameMissionStatus> missions = PersistenceManager.GetMissionsForEagleProfile(EagleType.BaldEagle);
            Assert.Equal(new[] { 1, 2, 3 }, missions.Select(m => m.Mission.MissionId));
            Assert.All(missions, m => Assert.Equal(0f, m.MissionProgress));
            // Each field gets a distinct value, so a field saved into or read from another field's
            // place shows up as a mismatch.
            GameMissionStatus first = missions[0];
            first.MissionProgress = 0.4f;
            first.GameRounds = 2;
            first.TimeElapsedSeconds = 61.5f;
            first.XpCount = 250;
            first.PreyCount = 3;
            first.CoinsSpend = 700;
            first.DistanceCovered = 0.75f;
            first.NumberOfBridgesCovered = 4;
            first.FlapWingDuration = 12.25f;
            first.CollectibleCount = 9;
            // After the update, mission 2 leaves the current list and is reported only by
            // GetCompletedMissionIds: the current missions read back as {1, 3} and the completed
            // ones as {2}.
            missions[1].IsComplete = true;
            PersistenceManager.UpdateMissionsForEagleProfile(EagleType.BaldEagle, missions);

            List<GameMissionStatus> read = PersistenceManager.GetMissionsForEagleProfile(EagleType.BaldEagle);
            Assert.Equal(new[] { 1, 3 }, read.Select(m => m.Mission.MissionId));
            Assert.Equal(new[] { 2 }, PersistenceManager.GetCompletedMissionIds(EagleType.BaldEagle));
            // read[0] is mission 1, the one whose progress fields were set above.
            GameMissionStatus back = read[0];
            Assert.False(back.IsComplete);
            Assert.Equal(new[] { 0.4f, 61.5f, 0.75f, 12.25f }, new[] { back.MissionProgress, back.TimeElapsedSeconds, back.DistanceCovered, back.FlapWingDuration });
            Assert.Equal(new[] { 2, 250, 3, 700, 4, 9 }, new[] { back.GameRounds, back.XpCount, back.PreyCount, back.CoinsSpend, back.NumberOfBridgesCovered, back.CollectibleCount });
        }

        [Fact]
        public void MultiPlayerResult_IsReadBackAsSaved()
        {
            // A fresh result with every field set, so each one is checked after the round trip.
            MultiPlayerGameResult saved = new MultiPlayerGameResult();
            saved.Player1Name = "Ana";
            saved.Player1EagleType = EagleType.HarpyEagle;
            saved.Player1DifficultyLevel = DifficultyLevel.Level07;
            // A name with quotes and a comma must come back unchanged.
            saved.Player2Name = "Ben \"B\", Jr.";
            saved.Player2EagleType = EagleType.AsianStellersEagle;
            saved.Player2DifficultyLevel = DifficultyLevel.Level19;
            // This date has 900 ms, which are not kept. The check therefore compares it with
            // ToSeconds, which gives 23:59:58.000.
            saved.MatchDate = new DateTime(2025, 12, 31, 23, 59, 58, 900);
            saved.XPRewards = 1500;
            saved.CoinRewards = 250;
            saved.Environment = GameEnvironment.TrainStation;
            saved.ChallengeType = MultiplayerMode.HighScoreChallenge;
            PersistenceManager.SaveMultiPlayerGameResult(saved);

            // Assert.Single also shows that this test's fresh database held no earlier results.
            MultiPlayerGameResult read = Assert.Single(PersistenceManager.GetMultiPlayerGameResultList());
            Assert.Equal(new[] { "Ana", "Ben \"B\", Jr." }, new[] { read.Player1Name, read.Player2Name });
            Assert.Equal(new[] { EagleType.HarpyEagle, EagleType.AsianStellersEagle }, new[] { read.Player1EagleType, read.Player2EagleType });
            Assert.Equal(new[] { DifficultyLevel.Level07, DifficultyLevel.Level19 }, new[] { read.Player1DifficultyLevel, read.Player2DifficultyLevel });
            Assert.Equal(ToSeconds(saved.MatchDate), read.MatchDate);
            Assert.Equal(new[] { 1500, 250 }, new[] { read.XPRewards, read.CoinRewards });
            Assert.Equal(GameEnvironment.TrainStation, read.Environment);
            Assert.Equal(MultiplayerMode.HighScoreChallenge, read.ChallengeType);
        }
    }
}
