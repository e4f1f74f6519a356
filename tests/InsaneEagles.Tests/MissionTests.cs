// Tests of GameMissionController as AppController and GameController call it, on the shipped
// missions (Resources/Missions/Missions.txt) and the Android plug-in's stand-in. Bucket 1 (DifficultyLevel01-05) holds
// 1 = catch 5 Rat, 2 = pick 100 Coin, 3 = fly 1 mile, 4 = earn 2500 XP; bucket 6 holds 5 = catch 10 Fish in Beach, 7 = fly 300 s.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace InsaneEagles.Tests
{
    /// <summary>
    /// Tests drive GameMissionController directly, with no scene, using the calls AppController and
    /// GameController make. xUnit builds a new instance of the class for each test, so each test
    /// gets its own GameSession, and Dispose releases it when the test ends.
    /// </summary>
    public class MissionTests : IDisposable
    {
        // GameController reports the distance flown in units of 0.01 mile (kUnitDistanceInMilesRequiredToAddScore).
        private const float kDistanceUnit = 0.01f;

        private readonly GameSession _data = new GameSession(start: false);

        public void Dispose()
        {
            _data.Dispose();
        }

        // As the first scene makes it: Awake sets the shared instance at once outside a scene build.
        private static GameMissionController NewController(DifficultyLevel level)
        {
            // Adding the component runs Awake. The next line checks that Awake has already
            // registered this controller as the shared instance that game code reads.
            GameMissionController controller = new GameObject("GameMissionController").AddComponent<GameMissionController>();
            Assert.Same(controller, GameMissionController.GetSharedInstance());
            controller.Init(EagleType.BaldEagle, level);
            return controller;
        }

        // The game quits and starts again on the same saved data.
        private static GameMissionController Restart(DifficultyLevel level)
        {
            // EngineHost.Reset drops the running objects. The new controller's Init can only get
            // its missions from the saved profile, so any state that was not saved is lost here.
            EngineHost.Reset();
            return NewController(level);
        }

        private static int[] Ids(GameMissionController controller)
        {
            return controller.GetCurrentMissions().Select(m => m.Mission.MissionId).ToArray();
        }

        private static GameMissionStatus Mission(GameMissionController controller, int missionId)
        {
            // Single throws if the id is not among the current missions or appears twice, so every
            // lookup also checks that the mission is present.
            return controller.GetCurrentMissions().Single(m => m.Mission.MissionId == missionId);
        }

        // Completes one of bucket 1's missions with the calls GameController makes during a run.
        private static void Complete(GameMissionController controller, int missionId)
        {
            // Each case makes the smallest set of calls that meets the mission's target. An id
            // outside 1-4 skips the switch and fails in the Mission lookup below.
            switch (missionId)
            {
                case 1:
                    for (int i = 0; i < 5; i++)
                    {
                        controller.UpdatePrey(LevelObjectType.Rat, 1);
                    }
                    break;
                case 2:
                    controller.UpdateCollectible(CollectibleType.Coin, 100);
                    break;
                case 3:
                    // A single 1-mile report avoids the float drift of 0.01 steps that
                    // FlyingAMile_CompletesTheDistanceMission has to allow for.
                    controller.UpdateDistance(1f);
                    break;
                case 4:
                    controller.UpdateXPEarned(2500);
                    break;
            }
            Assert.True(Mission(controller, missionId).IsComplete);
        }

        [Theory]
        [InlineData(DifficultyLevel.Level05, 1)]
        [InlineData(DifficultyLevel.Level06, 6)]
        [InlineData(DifficultyLevel.Level11, 11)]
        [InlineData(DifficultyLevel.Level16, 16)]
        public void Init_OnAFirstRun_GivesThreeMissionsOfTheEaglesBucket_AndARestartReadsThemBack(DifficultyLevel level, int bucket)
        {
            GameMissionController controller = NewController(level);
            int[] ids = Ids(controller);
            // Only distinctness and the bucket are checked, not which three ids are chosen.
            Assert.Equal(3, ids.Distinct().Count());
            Assert.All(controller.GetCurrentMissions(), m => Assert.Equal(bucket, m.Mission.DifficultyLevel));

            controller = Restart(level);
            Assert.Equal(ids, Ids(controller));
            // A restart restores the same missions, none of them complete.
            Assert.All(controller.GetCurrentMissions(), m => Assert.False(m.IsComplete));
        }

        [Fact]
        public void CatchingTheMissionsPrey_CompletesIt()
        {
            GameMissionController controller = NewController(DifficultyLevel.Level01);
            controller.UpdateCurrentEnvironment(GameEnvironment.DownTown);
            for (int i = 0; i < 4; i++)
            {
                controller.UpdatePrey(LevelObjectType.Rat, 1);
            }
            Assert.False(Mission(controller, 1).IsComplete);

            // The fifth Rat reaches the target of 5. That gives progress 5/5 = 1, while the coin
            // and distance missions stay at 0.
            controller.UpdatePrey(LevelObjectType.Rat, 1);
            Assert.True(Mission(controller, 1).IsComplete);
            Assert.Equal(1f, Mission(controller, 1).MissionProgress);
            Assert.Equal(new[] { 0f, 0f }, new[] { Mission(controller, 2).MissionProgress, Mission(controller, 3).MissionProgress });
        }

        // GameController reports coins 1 or 2 at a time; the coin mission completes with the one that reaches 100.
        [Fact]
        public void CoinsAsGameControllerReportsThem_CompleteTheCoinMission()
        {
            GameMissionController controller = NewController(DifficultyLevel.Level01);
            // Forty-nine reports of 2 coins give 98, just short of 100. The fiftieth brings it to
            // exactly 100.
            for (int i = 0; i < 49; i++)
            {
                controller.UpdateCollectible(CollectibleType.Coin, 2);
            }
            Assert.False(Mission(controller, 2).IsComplete);

            controller.UpdateCollectible(CollectibleType.Coin, 2);
            Assert.True(Mission(controller, 2).IsComplete);
            Assert.Equal(1f, Mission(controller, 2).MissionProgress);
        }

        // Float sums of 0.01 reach 1 mile one unit late (100 x 0.01f = 0.99999934): a mile takes 100 or 101 units.
        [Fact]
        public void FlyingAMile_CompletesTheDistanceMission()
        {
            GameMissionController controller = NewController(DifficultyLevel.Level01);
            int units = 0;
            // The 200-unit cap keeps a broken mission from looping forever. 101 units give 1.01,
            // which is why the progress tolerance is 0.011.
            while (!Mission(controller, 3).IsComplete && units < 200)
            {
                controller.UpdateDistance(kDistanceUnit);
                units++;
            }
            Assert.InRange(units, 100, 101);
            Assert.Equal(1f, Mission(controller, 3).MissionProgress, 0.011f);
        }

        [Fact]
        public void FlyingFiveMinutes_CompletesTheTimeMission()
        {
            GameMissionController controller = NewController(DifficultyLevel.Level06);
            int frames = 0;
            // The expected range assumes one frame of EngineHost.FrameTime is 1/30 s, so 300 s
            // takes 300 × 30 = 9000 frames. One frame either way allows for rounding in the float
            // sum. The 20000-frame cap stops the loop.
            while (!Mission(controller, 7).IsComplete && frames < 20000)
            {
                controller.UpdateTime(EngineHost.FrameTime);
                frames++;
            }
            Assert.InRange(frames, 300 * 30 - 1, 300 * 30 + 1);
        }

        // Mission 5 (10 Fish) is limited to Beach; mission 1 (5 Rat) names no environment and counts anywhere.
        [Theory]
        [InlineData(DifficultyLevel.Level06, 5, LevelObjectType.Fish, GameEnvironment.DownTown, 0f)]
        [InlineData(DifficultyLevel.Level06, 5, LevelObjectType.Fish, GameEnvironment.Beach, 0.1f)]
        [InlineData(DifficultyLevel.Level01, 1, LevelObjectType.Rat, GameEnvironment.Beach, 0.2f)]
        public void EnvironmentConstraint_APreyCountsOnlyInTheMissionsEnvironment(DifficultyLevel level, int missionId, LevelObjectType prey, GameEnvironment environment, float progress)
        {
            // The environment must be set before the prey is reported. For example, one Fish on
            // Beach gives 1/10 = 0.1 toward mission 5, and one Rat gives 1/5 = 0.2 toward mission
            // 1.
            GameMissionController controller = NewController(level);
            controller.UpdateCurrentEnvironment(environment);
            controller.UpdatePrey(prey, 1);
            Assert.Equal(progress, Mission(controller, missionId).MissionProgress);
        }

        [Fact]
        public void OtherPreyCollectiblesAndTime_DoNotCountForPreyCoinAndDistanceMissions()
        {
            GameMissionController controller = NewController(DifficultyLevel.Level01);
            controller.UpdatePrey(LevelObjectType.Fish, 3);
            controller.UpdateCollectible(CollectibleType.Diamond, 5);
            controller.UpdateCollectible(CollectibleType.CoinMagnet, 1);
            // None of bucket 1's first three missions (1, 2, 3) is time-based. So even 600 s,
            // twice the time mission's target, leaves every progress at 0.
            controller.UpdateTime(600f);
            Assert.All(controller.GetCurrentMissions(), m => Assert.Equal(0f, m.MissionProgress));
        }

        // Mission 3's replacement must be 4, not 3 again (completed ids are excluded), and must survive a restart.
        [Fact]
        public void ACompletedMission_IsReplacedByANewOne_AndTheNewSetIsSaved()
        {
            GameMissionController controller = NewController(DifficultyLevel.Level01);
            Complete(controller, 3);
            // The replacement takes the completed mission's place in the order, which is why the
            // result is 1, 2, 4 and not 1, 2, 3.
            controller.UpdateMissionsForEagleProfile();
            Assert.Equal(new[] { 1, 2, 4 }, Ids(controller));

            controller = Restart(DifficultyLevel.Level01);
            Assert.Equal(new[] { 1, 2, 4 }, Ids(controller));
            // The restored mission 4 starts from zero, so 2500 XP in one call is exactly its
            // target.
            controller.UpdateXPEarned(2500);
            Assert.True(Mission(controller, 4).IsComplete);
            Assert.Equal(1f, Mission(controller, 4).MissionProgress);
        }

        [Fact]
        public void PartialProgress_IsSavedAtTheEndOfARun_AndResumedAfterARestart()
        {
            GameMissionController controller = NewController(DifficultyLevel.Level01);
            controller.UpdatePrey(LevelObjectType.Rat, 1);
            controller.UpdatePrey(LevelObjectType.Rat, 1);
            // Saving at the end of a run stores counts as well as ids. After the restart, 2 of 5
            // Rats reads back as 0.4, and three more Rats complete the mission.
            controller.UpdateMissionsForEagleProfile();

            controller = Restart(DifficultyLevel.Level01);
            Assert.Equal(2, Mission(controller, 1).PreyCount);
            Assert.Equal(0.4f, Mission(controller, 1).MissionProgress);
            for (int i = 0; i < 3; i++)
            {
                controller.UpdatePrey(LevelObjectType.Rat, 1);
            }
            Assert.True(Mission(controller, 1).IsComplete);
        }

        // Once bucket 1's four missions are all done, the history is cleared and the eagle is topped up to three again,
        // whether some current missions remain (first case) or none (second case).
        [Theory]
        [InlineData(new[] { 4 })]
        [InlineData(new[] { 1, 2, 4 })]
        public void WhenTheBucketRunsOut_TheEagleHasThreeMissionsAgain(int[] completedInLastRun)
        {
            GameMissionController controller = NewController(DifficultyLevel.Level01);
            Complete(controller, 3);
            // This first save swaps 3 for 4, so the history holds 3. The completions that follow
            // bring the bucket's four missions to all done.
            controller.UpdateMissionsForEagleProfile();
            foreach (int missionId in completedInLastRun)
            {
                Complete(controller, missionId);
            }
            // For {4}, missions 1 and 2 remain and one more is drawn from the cleared bucket. That
            // can only be 3, since 1 and 2 are current. For {1, 2, 4}, all three slots are
            // refilled.
            controller.UpdateMissionsForEagleProfile();
            // The ids are sorted because the order in which the refilled missions come back is not
            // asserted.
            Assert.Equal(new[] { 1, 2, 3 }, Ids(controller).OrderBy(id => id));
            Assert.All(controller.GetCurrentMissions(), m => Assert.False(m.IsComplete));

            controller = Restart(DifficultyLevel.Level01);
            Assert.Equal(new[] { 1, 2, 3 }, Ids(controller).OrderBy(id => id));
        }
    }
}
