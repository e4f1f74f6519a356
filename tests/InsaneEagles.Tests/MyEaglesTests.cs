// My Eagles from the main menu: switching the eagle profile, and the level-up that opening it brings
// (MyEaglesController's XP thresholds, the level-up screen, back to My Eagles).
using UnityEngine;
using Xunit;

namespace InsaneEagles.Tests
{
    public class MyEaglesTests
    {
        // The Harpy Eagle chosen in My Eagles is the saved current eagle, gets its missions and is the menu's eagle.
        [Fact]
        public void SwitchingTheEagleSavesItLoadsItsMissionsAndRedrawsTheMenuEagle()
        {
            using (GameSession game = new GameSession())
            {
                // The Harpy Eagle starts with no missions, so the three counted after the switch
                // can only come from switching to it.
                Assert.Empty(PersistenceManager.GetMissionsForEagleProfile(EagleType.HarpyEagle));
                game.Tap("MainMenuController.MyEaglesButtonSelected");
                Assert.True(game.IsShowing("MyEaglesController"));
                game.Tap("MyEaglesController.HarpyEagleButtonSelected");

                Assert.Equal("EAGLE PROFILE SWITCHED.", game.Shown("MessageDialogController", "Message"));
                Assert.Equal(EagleType.HarpyEagle, PersistenceManager.GetGameState().CurrentEagleProfile.EagleType);
                Assert.Equal(3, PersistenceManager.GetMissionsForEagleProfile(EagleType.HarpyEagle).Count);
                // The menu's eagle is checked on the controller itself, so it must be redrawn
                // before the dialog is dismissed, not after.
                Assert.Equal(EagleType.HarpyEagle, game.Find<EagleCustomizationController>().EagleType);

                game.Tap("MessageDialogController.OkButtonSelected");
                game.Tap("MyEaglesController.CloseButtonSelected");
                Assert.True(game.IsShowing("MainMenuController"));
            }
        }

        // The current eagle's own button switches nothing: no dialog, the saved state is left as it was.
        [Fact]
        public void SelectingTheCurrentEagleSwitchesNothing()
        {
            using (GameSession game = new GameSession())
            {
                game.Tap("MainMenuController.MyEaglesButtonSelected");
                game.Tap("MyEaglesController.BaldEagleButtonSelected");

                Assert.False(game.IsShowing("MessageDialogController"));
                Assert.Equal(EagleType.BaldEagle, PersistenceManager.GetGameState().CurrentEagleProfile.EagleType);
                // Only a real switch loads missions, so an empty list here shows the tap did no
                // hidden switch.
                Assert.Empty(PersistenceManager.GetMissionsForEagleProfile(EagleType.HarpyEagle));
            }
        }

        // An eagle with 100000 XP opens My Eagles on the level-up screen; closing it shows My Eagles with the new level.
        [Fact]
        public void LevelUpScreenShowsTheNewLevelThenMyEagles()
        {
            // The session is not started, so the Bald Eagle's saved profile can be seeded before
            // the game first reads it.
            using (GameSession game = new GameSession(start: false))
            {
                GameSession.SeedBaldEagle(e => e.XP = 100000);
                game.Start();
                game.Tap("MainMenuController.MyEaglesButtonSelected");
                // Two seconds of play let the menu open and the XP check run before anything is
                // asserted.
                game.Run(2f);

                Assert.True(game.IsShowing("LevelUpScreenController"));
                Assert.False(game.IsShowing("MyEaglesController"));
                Assert.Equal("Your Eagle has reached LEVEL06", game.Shown("LevelUpScreenController", "CongratulationMessageLabel"));
                // saved as the screen comes up: Level02 to Level06 pay 15000 coins
                EagleProfile saved = PersistenceManager.GetEagleProfile(EagleType.BaldEagle);
                Assert.Equal(DifficultyLevel.Level06, saved.DifficultyLevel);
                Assert.Equal(EagleLevel.Level2, saved.EagleLevel);
                // The seeded eagle starts with 10000 coins, so after the rewards the coins label
                // reads 25000.
                Assert.Equal(10000 + 15000, saved.Coins);

                game.Tap("LevelUpScreenController.CloseButtonClicked");
                Assert.False(game.IsShowing("LevelUpScreenController"));
                Assert.Equal("6", game.Shown("MyEaglesController", "LevelLabels[0]"));
                Assert.Equal("25000", game.Shown("MyEaglesController", "CoinsLabels[0]"));
                // Read again after Close: closing the screen must not apply the level-up a second
                // time.
                saved = PersistenceManager.GetEagleProfile(EagleType.BaldEagle);
                Assert.Equal(EagleLevel.Level2, saved.EagleLevel);
                Assert.Equal(DifficultyLevel.Level06, saved.DifficultyLevel);
            }
        }

        // MyEaglesController raises the difficulty level at the XP thresholds of the data and pays the reward
        // (DifficultyLevelDataHelper: Level02 at 10000 XP for 1000 coins ... Level06 at 100000); without a new eagle level
        // (EagleLevelDataHelper: Level2 from Level06) the level-up screen does not show.
        [Theory]
        [InlineData(DifficultyLevel.Level01, 9999, DifficultyLevel.Level01, 0)]
        [InlineData(DifficultyLevel.Level01, 10000, DifficultyLevel.Level02, 1000)]
        [InlineData(DifficultyLevel.Level01, 99999, DifficultyLevel.Level05, 10000)]
        public void XpThresholdsRaiseTheLevelsAndPayTheReward(DifficultyLevel from, long xp, DifficultyLevel difficulty, long reward)
        {
            using (GameSession game = new GameSession(start: false))
            {
                GameSession.SeedBaldEagle(e => { e.DifficultyLevel = from; e.XP = xp; });
                game.Start();
                game.Tap("MainMenuController.MyEaglesButtonSelected");
                game.Run(2f);

                // The last row stops one XP short of Level06. Level02 to Level05 pay 10000 and
                // Level02 to Level06 pay 15000, so Level06 alone pays 5000.
                EagleProfile saved = PersistenceManager.GetEagleProfile(EagleType.BaldEagle);
                Assert.Equal(difficulty, saved.DifficultyLevel);
                // Without Level06 the eagle level stays Level1 in every row, so My Eagles opens
                // directly.
                Assert.Equal(EagleLevel.Level1, saved.EagleLevel);
                Assert.Equal(10000 + reward, saved.Coins);
                Assert.False(game.IsShowing("LevelUpScreenController"));
                Assert.True(game.IsShowing("MyEaglesController"));
            }
        }
    }
}
