// J1: the start (AppController, splash, MenuSceneController.Start) as the player runs it, and the rules it rests on.
using System;
using UnityEngine;
using Xunit;

namespace InsaneEagles.Tests
{
    public class StartTests
    {
        // A returning player whose current eagle is the Harpy Eagle: 3 of 7 energy, the last refill 10 minutes ago, 1234 coins.
        [Fact]
        public void StartShowsTheMainMenuWithTheCurrentEagleAndItsEnergy()
        {
            using (GameSession game = new GameSession(start: false))
            {
                EagleProfile harpy = PersistenceManager.GetEagleProfile(EagleType.HarpyEagle);
                harpy.EnergyLevel = 3;
                harpy.EnergyLevelLastUpdateTimestamp = DateTime.Now.AddMinutes(-10);
                harpy.Coins = 1234;
                PersistenceManager.SaveEagleProfile(harpy);
                GameState state = PersistenceManager.GetGameState();
                state.CurrentEagleProfile = harpy;
                PersistenceManager.SaveGameState(state);

                game.Start();

                Assert.Equal("MenuScene", game.Scene);
                Assert.True(game.IsShowing("MainMenuController"));
                EagleCustomizationController eagle = game.Find<EagleCustomizationController>();
                Assert.Equal(EagleType.HarpyEagle, eagle.EagleType);
                Assert.Same(game.Find<MainMenuEagleController>().MainMenuEaglePosition, eagle.transform.parent);
                Assert.Equal("0.43", game.Shown("MainMenuEagleEnergyMeterController", "EnergyProgressBar"));
                Assert.Equal("19 minutes", game.Shown("MainMenuEagleEnergyMeterController", "MessageLabel"));
                // the main menu has no coin label in src/: the coins are the profile the game holds.
                Assert.Equal(1234, SinglePlayer.Profile.Coins);
            }
        }

        // First run: the plug-in answers with a new install's rows (GameSettingsData's defaults, the Bald Eagle, full energy).
        [Fact]
        public void FirstStartReadsTheNewInstallRows()
        {
            using (GameSession game = new GameSession())
            {
                GameSettingsData settings = AppController.GetSharedInstance().GameSettings;
                Assert.Equal(GameVFXQuality.High, settings.VFXQuality);
                Assert.Equal(GameControlMode.Tilt, settings.ControlMode);
                Assert.Equal(0.8f, settings.SFXVolume, 3);
                Assert.Equal(EagleType.BaldEagle, game.Find<EagleCustomizationController>().EagleType);
                Assert.Equal("1", game.Shown("MainMenuEagleEnergyMeterController", "EnergyProgressBar"));
                Assert.Null(game.Shown("MainMenuEagleEnergyMeterController", "MessageLabel"));
                Assert.Equal(LightShadows.Soft, game.Find<MenuSceneController>().SceneLight.shadows);
            }
        }

        // The swipe hint shows on the first start only: after its 8 s the state is saved as shown.
        [Fact]
        public void SwipeHintIsShownOnceAndRemembered()
        {
            using (GameSession game = new GameSession())
            {
                Assert.False(PersistenceManager.GetGameState().IsMainMenuSwipeShowed);
                game.Run(8f);
                Assert.True(PersistenceManager.GetGameState().IsMainMenuSwipeShowed);
                Assert.True(game.Find<MainMenuEagleOrbitController>().IsSwipeNotificationShown);
            }
        }

        // The build order 0 Splash, 1 Menu, 2 GameLoading, 3 Game, 4 Tutorial: AppController takes each scene's
        // SceneDismissed by its index, so playing leaves the menu through the loading scene (to the tutorial at first).
        [Theory]
        [InlineData(false, "GameTutorialScene")]
        [InlineData(true, "GameScene")]
        public void PlayGoesThroughTheLoadingScene(bool tutorialCompleted, string next)
        {
            using (GameSession game = new GameSession())
            {
                AppController.GetSharedInstance().GameState.IsTutorialCompleted = tutorialCompleted;
                game.Tap("MainMenuController.SinglePlayerButtonSelected");
                game.Tap("EnvironmentSelectionController.PlayButtonSelected");
                Assert.True(game.RunUntil(() => game.Scene == "GameLoadingScene", 1f));
                Assert.True(game.RunUntil(() => game.Scene == next, 10f));
            }
        }
    }
}
