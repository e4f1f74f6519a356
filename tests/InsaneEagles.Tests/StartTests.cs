// The start (AppController, splash, MenuSceneController.Start) as the player runs it, and the rules it rests on.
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
            // The session is not started, so the saved data can be edited before the first start
            // reads it.
            using (GameSession game = new GameSession(start: false))
            {
                EagleProfile harpy = PersistenceManager.GetEagleProfile(EagleType.HarpyEagle);
                harpy.EnergyLevel = 3;
                harpy.EnergyLevelLastUpdateTimestamp = DateTime.Now.AddMinutes(-10);
                harpy.Coins = 1234;
                // The profile is saved on its own, and the game state is pointed at it. Start
                // needs both.
                PersistenceManager.SaveEagleProfile(harpy);
                GameState state = PersistenceManager.GetGameState();
                state.CurrentEagleProfile = harpy;
                PersistenceManager.SaveGameState(state);

                game.Start();

                Assert.Equal("MenuScene", game.Scene);
                Assert.True(game.IsShowing("MainMenuController"));
                EagleCustomizationController eagle = game.Find<EagleCustomizationController>();
                Assert.Equal(EagleType.HarpyEagle, eagle.EagleType);
                // The eagle is parented to the main menu position, so it stands on the menu and
                // not elsewhere.
                Assert.Same(game.Find<MainMenuEagleController>().MainMenuEaglePosition, eagle.transform.parent);
                // 3 of 7 energy is 0.4286, shown as "0.43".
                Assert.Equal("0.43", game.Shown("MainMenuEagleEnergyMeterController", "EnergyProgressBar"));
                Assert.Equal("19 minutes", game.Shown("MainMenuEagleEnergyMeterController", "MessageLabel"));
                // the main menu has no coin label in src/: the coins are the profile the game holds.
                Assert.Equal(1234, SinglePlayer.Profile.Coins);
            }
        }

        // The swipe hint shows on the first start only: after its 8 s the state is saved as shown.
        [Fact]
        public void SwipeHintIsShownOnceAndRemembered()
        {
            using (GameSession game = new GameSession())
            {
                Assert.False(PersistenceManager.GetGameState().IsMainMenuSwipeShowed);
                // Eight seconds of play covers the hint's 8 s display. Only then is the game state
                // saved as shown.
                game.Run(8f);
                Assert.True(PersistenceManager.GetGameState().IsMainMenuSwipeShowed);
                Assert.True(game.Find<MainMenuEagleOrbitController>().IsSwipeNotificationShown);
            }
        }
    }
}
