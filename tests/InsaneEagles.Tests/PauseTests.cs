// Pause, resume, quit; settings and missions from the pause menu; the tuning panel (DebugController).
using InsaneEaglesPlayer;
using UnityEngine;
using Xunit;

namespace InsaneEagles.Tests
{
    public class PauseTests
    {
        // The HUD's pause button stops the run under the pause menu; Close asks for the tilt calibration again and the run goes on;
        // Quit goes back to the main menu through the loading scene.
        [Fact]
        public void PauseStopsTheRunCloseResumesItAndQuitGoesToTheMainMenu()
        {
            using (GameSession game = SinglePlayer.NewGame())
            {
                SinglePlayer.StartRun(game);
                SinglePlayer.Fly(game);

                game.Tap("HUDController.PauseButtonSelected");
                Assert.True(game.IsShowing("PauseMenuController"));
                Assert.False(game.IsShowing("HUDController"));
                // Distance and health are taken before three seconds of pause; both unchanged
                // shows the run is frozen, not just hidden under the menu.
                float distance = SinglePlayer.Data.Distance;
                float health = SinglePlayer.Data.Health;
                game.Run(3f);
                Assert.Equal(distance, SinglePlayer.Data.Distance);
                Assert.Equal(health, SinglePlayer.Data.Health);

                game.Tap("PauseMenuController.OnCloseButtonSelected");
                Assert.False(game.IsShowing("PauseMenuController"));
                // In tilt mode Close brings back the calibration screen, and the distance is
                // checked to grow only after Calibrate is tapped.
                Assert.True(game.Find<HUDController>().CalibrateScreenGameObject.activeInHierarchy);
                game.Tap("HUDController.CalibrateButtonSelected");
                Assert.NotNull(game.Shown("HUDController", "ScoreLabel"));
                Assert.True(SinglePlayer.Data.Distance > distance);

                game.Tap("HUDController.PauseButtonSelected");
                game.Tap("PauseMenuController.OnQuitButtonSelected");
                // Quit goes through the loading scene, so the main menu arrives frames later;
                // RunUntil allows up to ten seconds instead of checking at once.
                Assert.True(game.RunUntil(() => game.Scene == "MenuScene" && game.IsShowing("MainMenuController"), 10f));
            }
        }

        // Settings from the pause menu: saved on close and applied to the run: low VFX turns the scene light's shadows off, and
        // touch control resumes without a tilt calibration and steers by a finger dragged on the screen.
        [Fact]
        public void SettingsChangedInThePauseMenuAreSavedAndApplied()
        {
            using (GameSession game = SinglePlayer.NewGame())
            {
                SinglePlayer.StartRun(game);
                SinglePlayer.Fly(game);
                game.Tap("HUDController.PauseButtonSelected");

                game.Tap("PauseMenuController.OnSettingsButtonSelected");
                Assert.True(game.IsShowing("SettingsController"));
                Assert.False(game.IsShowing("PauseMenuController"));
                game.Set("SettingsController.VFXLowTab", "on");
                game.Tap("SettingsController.VFXQualityLowSelected");
                // Tilt is switched off and touch on, so the saved mode is Touch.
                game.Set("SettingsController.TiltTab", "off");
                game.Set("SettingsController.TouchTab", "on");
                game.Tap("SettingsController.TouchControlToggleSelected");
                game.Tap("SettingsController.CloseButtonSelected");

                Assert.True(game.IsShowing("PauseMenuController"));
                Assert.False(game.IsShowing("SettingsController"));
                GameSettingsData saved = PersistenceManager.GetGameSettings();
                Assert.Equal(GameVFXQuality.Low, saved.VFXQuality);
                Assert.Equal(GameControlMode.Touch, saved.ControlMode);
                // Low VFX reaches the running scene's light at once, not only the saved settings.
                Assert.Equal(LightShadows.None, game.Find<GameController>().SceneLight.shadows);

                game.Tap("PauseMenuController.OnCloseButtonSelected");
                // With touch control, resuming shows no calibration screen.
                Assert.False(game.Find<HUDController>().CalibrateScreenGameObject.activeInHierarchy);
                Assert.NotNull(game.Shown("HUDController", "ScoreLabel"));
                Transform eagle = SinglePlayer.Eagle(game);
                float x = eagle.position.x;
                // A 60-pixel drag to the right must move the eagle more than 5 units along x
                // within 0.2 seconds.
                Commands.Touch(640f, 360f, TouchPhase.Began);
                Commands.Touch(700f, 360f, TouchPhase.Moved);
                game.Run(0.2f);
                Assert.True(eagle.position.x > x + 5f);
            }
        }

        // Missions from the pause menu show the run's progress; a mission cannot be given up during a run; Close goes back.
        [Fact]
        public void MissionsFromThePauseMenuShowTheRunsProgress()
        {
            using (GameSession game = SinglePlayer.NewGame())
            {
                SinglePlayer.StartRun(game, seed: SinglePlayer.kPowerupsFirst);
                SinglePlayer.Fly(game);
                game.Hit("Coin");
                game.Tap("HUDController.PauseButtonSelected");

                game.Tap("PauseMenuController.OnMissionsButtonSelected");
                Assert.True(game.IsShowing("MissionStatusController"));
                Assert.False(game.IsShowing("PauseMenuController"));
                Assert.Equal("Collect 100 coins", game.Shown("MissionStatusController", "MissionDescriptionLabels[1]"));
                // The one coin hit before pausing reads as 1 of 100 on the second mission.
                Assert.Equal("1/100", game.Shown("MissionStatusController", "MissionProgressLabels[1]"));
                Assert.False(game.Find<MissionStatusController>().MissionGiveUpButtons[1].isEnabled);
                // The handler is tapped even though its button is disabled; the coins and the
                // mission stay the same, so the handler gives nothing up during a run.
                game.Tap("MissionStatusController.Mission2GiveUpButtonSelected");
                Assert.Equal(10000, SinglePlayer.Profile.Coins);
                Assert.Equal("Collect 100 coins", game.Shown("MissionStatusController", "MissionDescriptionLabels[1]"));

                game.Tap("MissionStatusController.CloseButtonSelected");
                Assert.False(game.IsShowing("MissionStatusController"));
                Assert.True(game.IsShowing("PauseMenuController"));
            }
        }

        // The tuning panel's sliders set the game's configuration, applied on close (the pause menu comes back): here the
        // cruising speed (0.4 to 0.8 of the base speed more) and the health depletion (slider x 0.04 a second): the eagle then
        // flies faster and soon runs out of health.
        [Fact]
        public void TheTuningPanelChangesTheGamesConfiguration()
        {
            using (GameSession game = SinglePlayer.NewGame())
            {
                SinglePlayer.StartRun(game);
                SinglePlayer.Fly(game);
                LevelGridRenderer level = game.Find<LevelGridRenderer>();
                float speed = level.GridMovementSpeed;
                game.Tap("HUDController.PauseButtonSelected");

                game.Tap("DebugController.ShowDebugUI");
                // 0.4 is the speed the run was started with, so the ratio below compares against
                // it.
                Assert.Equal(0.4f, game.Find<DebugController>().CruisingSpeedSlider.value);   // the panel shows the current values
                game.Set("DebugController.CruisingSpeedSlider", 0.8f);
                game.Tap("DebugController.CruisingSpeedSliderUpdated");
                game.Set("DebugController.HealthDepletionRateSlider", 1f);
                game.Tap("DebugController.HealthDepletionRateSliderUpdated");
                game.Tap("DebugController.CloseDebugUI");
                Assert.True(game.IsShowing("PauseMenuController"));
                // Slider 1 times 0.04 a second.
                Assert.Equal(0.04f, AppController.GetSharedInstance().GameSettings.EagleHealthDepletionRate);

                game.Tap("PauseMenuController.OnCloseButtonSelected");
                game.Tap("HUDController.CalibrateButtonSelected");
                game.Run(4f);
                // 1.8 / 1.4 is about 1.286; the range leaves room on both sides.
                Assert.InRange(level.GridMovementSpeed / speed, 1.25f, 1.35f);   // (1 + 0.8) / (1 + 0.4)
                Assert.True(game.RunUntil(() => game.IsShowing("SinglePlayerGameOverController"), 60f));
                Assert.True(SinglePlayer.Data.TimeElapsed < 60f);   // 0.02 a second, less prey's health
            }
        }
    }
}
