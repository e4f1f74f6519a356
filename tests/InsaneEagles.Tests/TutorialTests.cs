// The tutorial (GameTutorialSceneController, GameTutorialController) as the player runs it: forced on a first play or
// started from Help, its steps, skip, and the saved completion; and the rules it rests on.
using System;
using InsaneEaglesPlayer;
using UnityEngine;
using Xunit;

namespace InsaneEagles.Tests
{
    public class TutorialTests
    {
        // A first play is turned into the tutorial. Each play step's screen pauses the game until a touch hides it, then the
        // game plays (on the step's own level: prey for PickPrey, targets for FireMissile) until the Finish button; the HUD
        // intros advance by touch; the touch on the Finish screen, the last, without Skip, saves the tutorial as done and
        // goes on to the game proper.
        [Fact]
        public void FirstPlayRunsTheTutorialStepByStepIntoTheGame()
        {
            using (GameSession game = new GameSession())
            {
                StartTutorial(game, false);
                GameState state = AppController.GetSharedInstance().GameState;
                GameTutorialController tutorial = game.Find<GameTutorialController>();
                LevelGridRenderer level = game.Find<LevelGridRenderer>();
                // The steps are advanced with ++, so this loop relies on NavigateTutorial through
                // PickPreyTutorial being consecutive values.
                for (GameTutorialState step = GameTutorialState.NavigateTutorial; step <= GameTutorialState.PickPreyTutorial; step++)
                {
                    Assert.Equal(step, state.TutorialState);
                    Assert.True(tutorial.SkipTutorialButtonGameObject.activeSelf);
                    // Only the PickPrey step places prey, and only the FireMissile step places
                    // targets.
                    Assert.Equal(step == GameTutorialState.PickPreyTutorial, Count(typeof(EnemyController)) > 0);
                    Assert.Equal(step == GameTutorialState.FireMissileTutorial, Count(typeof(DestructibleController)) > 0);
                    // The step's screen pauses the game until it is touched.
                    Assert.False(level.ShouldGridMove);
                    Touch();
                    // A second of play lets the touch be handled before the grid is checked.
                    game.Run(1f);
                    Assert.True(level.ShouldGridMove);
                    game.Tap("GameTutorialController.FinishTutorialButtonSelected");
                }
                // This loop also relies on CoinTutorial through SpeedTutorial being consecutive
                // values.
                for (GameTutorialState intro = GameTutorialState.CoinTutorial; intro <= GameTutorialState.SpeedTutorial; intro++)
                {
                    Assert.Equal(intro, state.TutorialState);
                    Assert.True(game.IsShowing("HUDController"));
                    Touch();
                    game.Run(0.5f);
                }
                Assert.Equal(GameTutorialState.FinishTutorial, state.TutorialState);
                Assert.True(tutorial.FinishTutorialGameObject.activeSelf);
                // Skip is hidden on the Finish screen, so this last touch completes the tutorial
                // instead of skipping it.
                Assert.False(tutorial.SkipTutorialButtonGameObject.activeSelf);
                Touch();
                // RunUntil gives up after 10 s and returns false, so Assert.True is what fails the
                // test on a hang.
                Assert.True(game.RunUntil(() => game.Scene == "GameScene", 10f));
                Assert.Equal(GamePlayMode.SinglePlayer, state.GamePlayMode);
                Assert.True(PersistenceManager.GetGameState().IsTutorialCompleted);
            }
        }

        // Skip on the first screen ends the tutorial at once and saves it as done (the next start reads it, and a play is
        // no longer turned into the tutorial). AppController sends a first play on to the game, a tutorial started from
        // the Help screen back to the menu with the Help screen up, whose Close returns to the main menu.
        [Theory]
        [InlineData(false, "GameScene")]
        [InlineData(true, "MenuScene")]
        public void SkipSavesTheTutorialAndLeavesByHowItWasStarted(bool fromHelp, string next)
        {
            using (GameSession game = new GameSession())
            {
                StartTutorial(game, fromHelp);
                Assert.Equal(GameTutorialState.NavigateTutorial, AppController.GetSharedInstance().GameState.TutorialState);
                game.Tap("GameTutorialController.SkipTutorialButtonSelected");
                // From Help, reaching MenuScene is not enough: the Help screen must also be up
                // before Close is tapped.
                Assert.True(game.RunUntil(() => game.Scene == next && (!fromHelp || game.IsShowing("HelpController")), 10f));
                if (fromHelp)
                {
                    game.Tap("HelpController.CloseButtonSelected");
                    Assert.True(game.IsShowing("MainMenuController"));
                }

                // The restart reads the completion flag from persistence, not from the state held
                // before.
                game.Start();
                Assert.True(AppController.GetSharedInstance().GameState.IsTutorialCompleted);
                game.Tap("MainMenuController.SinglePlayerButtonSelected");
                game.Tap("EnvironmentSelectionController.PlayButtonSelected");
                // This time Play goes straight to GameScene rather than back into the tutorial.
                Assert.True(game.RunUntil(() => game.Scene == "GameScene", 10f));
            }
        }

        // First play (Single Player, Play) or the Help screen's Tutorial button; then until the loading screen is gone and the first screen is up.
        private static void StartTutorial(GameSession game, bool fromHelp)
        {
            if (fromHelp)
            {
                game.Tap("MainMenuController.HelpButtonSelected");
                Assert.True(game.IsShowing("HelpController"));
                game.Tap("HelpController.TutorialButtonSelected");
            }
            else
            {
                game.Tap("MainMenuController.SinglePlayerButtonSelected");
                game.Tap("EnvironmentSelectionController.PlayButtonSelected");
            }
            // Loading can take longer than a single step does, so this wait allows 30 s.
            Assert.True(game.RunUntil(() => game.Scene == "GameTutorialScene" && !game.Find<GameTutorialSceneController>().GameLoadingScreenGameObject.activeSelf, 30f));
            // Half a second more lets the first screen come up after the loading screen is hidden.
            game.Run(0.5f);
        }

        // A tap of a finger on the screen: down for a frame, lifted the next.
        private static void Touch()
        {
            // Began and Ended are sent as two touches, one per frame, as a real tap would be.
            Commands.Touch(160f, 240f, TouchPhase.Began);
            Commands.Touch(160f, 240f, TouchPhase.Ended);
        }

        private static int Count(Type script)
        {
            // FindObjectsOfType counts only active objects, so hidden prey or targets do not
            // count.
            return UnityEngine.Object.FindObjectsOfType(script).Length;
        }
    }
}
