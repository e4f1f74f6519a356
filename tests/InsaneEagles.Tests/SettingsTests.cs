// The settings screen of the main menu: changed, saved on close, read back on the next start.
using UnityEngine;
using Xunit;

namespace InsaneEagles.Tests
{
    /// <summary>
    /// Each test opens its own GameSession in a using block, so the session is disposed when the
    /// test ends, even after a failed assertion.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void ChangedSettingsAreSavedAndReadBackOnTheNextStart()
        {
            using (GameSession game = new GameSession())
            {
                // Settings must be opened from the main menu first, because every later Set and
                // Tap addresses SettingsController.
                game.Tap("MainMenuController.SettingsButtonSelected");
                Assert.True(game.IsShowing("SettingsController"));
                game.Set("SettingsController.SFXSlider", 0.3f);
                game.Tap("SettingsController.SFXSliderSelected");
                // The low tab is switched on before its handler is tapped; the third test shows
                // that a handler tapped while its tab is off leaves the quality unchanged.
                game.Set("SettingsController.VFXLowTab", "on");
                game.Tap("SettingsController.VFXQualityLowSelected");
                // Closing is what saves the settings, so the values are read from
                // PersistenceManager only after this tap.
                game.Tap("SettingsController.CloseButtonSelected");

                Assert.False(game.IsShowing("SettingsController"));
                Assert.True(game.IsShowing("MainMenuController"));
                GameSettingsData saved = PersistenceManager.GetGameSettings();
                // The third argument is a precision of 3 decimal places, so the stored float is
                // compared rounded, and 0.3f matches 0.3.
                Assert.Equal(0.3f, saved.SFXVolume, 3);
                Assert.Equal(GameVFXQuality.Low, saved.VFXQuality);
                Assert.Equal(LightShadows.None, game.Find<MenuSceneController>().SceneLight.shadows);

                // Start runs the game again from the saved data, so the shadows and the shown
                // controls can only come from what the close saved.
                game.Start();
                Assert.Equal(LightShadows.None, game.Find<MenuSceneController>().SceneLight.shadows);
                game.Tap("MainMenuController.SettingsButtonSelected");
                // Shown returns control values as strings: the slider reads "0.3" and the tabs
                // read "on" or "off".
                Assert.Equal("0.3", game.Shown("SettingsController", "SFXSlider"));
                Assert.Equal("on", game.Shown("SettingsController", "VFXLowTab"));
                Assert.Equal("off", game.Shown("SettingsController", "VFXHighTab"));
            }
        }

        // The volume sliders act on the audio at once, before the settings are saved.
        [Fact]
        public void VolumeSlidersSetTheAudioSources()
        {
            using (GameSession game = new GameSession())
            {
                game.Tap("MainMenuController.SettingsButtonSelected");
                game.Set("SettingsController.SFXSlider", 0.25f);
                game.Tap("SettingsController.SFXSliderSelected");
                game.Set("SettingsController.MusicSlider", 0.5f);
                // The handler name has a lowercase "slider", and the tap must use that spelling.
                game.Tap("SettingsController.MusicsliderSelected");

                AudioController audio = AudioController.GetSharedInstance();
                Assert.Equal(0.25f, audio.SFXAudioSource.volume, 3);
                Assert.Equal(0.5f, audio.MusicAudioSource.volume, 3);
                // The close was never tapped, so the stored SFX volume is still the 0.8 the
                // session starts with.
                Assert.Equal(0.8f, PersistenceManager.GetGameSettings().SFXVolume, 3);
            }
        }

        // A VFX handler takes its quality only while its toggle is on; the control mode follows the tilt toggle.
        [Fact]
        public void TogglesDecideVfxQualityAndControlMode()
        {
            using (GameSession game = new GameSession())
            {
                // This is the live settings object, so it shows each tap's effect without a save.
                GameSettingsData settings = AppController.GetSharedInstance().GameSettings;
                game.Tap("MainMenuController.SettingsButtonSelected");
                // The Medium tab is still off here, so the tap leaves the quality at High.
                game.Tap("SettingsController.VFXQualityMediumSelected");
                Assert.Equal(GameVFXQuality.High, settings.VFXQuality);
                game.Set("SettingsController.VFXMediumTab", "on");
                game.Tap("SettingsController.VFXQualityMediumSelected");
                Assert.Equal(GameVFXQuality.Medium, settings.VFXQuality);

                game.Set("SettingsController.TiltTab", "off");
                game.Set("SettingsController.TouchTab", "on");
                game.Tap("SettingsController.TouchControlToggleSelected");
                game.Tap("SettingsController.CloseButtonSelected");
                Assert.Equal(GameControlMode.Touch, PersistenceManager.GetGameSettings().ControlMode);
                // Medium quality leaves the scene light with hard shadows, unlike the None seen
                // for Low.
                Assert.Equal(LightShadows.Hard, game.Find<MenuSceneController>().SceneLight.shadows);
            }
        }
    }
}
