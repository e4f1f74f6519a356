/*
 * Binds a debug settings panel of sliders, a toggle and labels to the shared game settings object.
 * Start, and each ShowDebugUI, copy the current settings into the controls. Each control's change
 * handler then writes its value straight back into the settings and refreshes its label. Most
 * labels show the raw value with two decimals, but the kill distance, flapping boost and health
 * depletion labels show a derived figure. CloseDebugUI hides the panel and raises
 * GameConfigurationsChanged so listeners can re-read the settings they depend on.
 */
using System;
using UnityEngine;


public class DebugController : MonoBehaviour
{
    /// <summary>
    /// Each label below is paired with the slider after it and shows that slider's value, or a
    /// figure derived from it, once its handler runs.
    /// </summary>
    public UILabel EnemyApproachDistanceValueLabel;
    public UISlider EnemyApproachDistanceValueSlider;

    public UILabel EnemyHorizontalToleranceLengthValueLabel;
    public UISlider EnemyHorizontalToleranceLengthValueSlider;

    public UILabel EnemyDetectHeightLabel;
    public UISlider EnemyDetectHeightSlider;

    public UILabel DestructibleTrackDistanceLabel;
    public UISlider DestructibleTrackDistanceSlider;

    public UILabel DestructibleAlignmentToleranceLabel;
    public UISlider DestructibleAlignmentToleranceSlider;

    public UILabel DestructibleDestructibleLockTimeLabel;
    public UISlider LockTimeSlider;

    /// <summary>
    /// Has no paired label; its handler only writes the settings flag.
    /// </summary>
    public UIToggle MissileReleaseRequiredToggle;

    public UILabel ClawsInAnimationSpeedLabel;
    public UISlider ClawsInAnimationSpeedSlider;

    public UILabel ClawsOutAnimationSpeedLabel;
    public UISlider ClawsOutAnimationSpeedSlider;

    public UILabel ClawsInAnimationDelayValueLabel;
    public UISlider ClawsInAnimationDelayValueSlider;

    public UILabel CameraXLimitValueLabel;
    public UISlider CameraXLimitValueSlider;

    public UILabel CameraYLimitValueLabel;
    public UISlider CameraYLimitValueSlider;

    public UILabel KillDistanceValueLabel;
    public UISlider KillDistanceValueSlider;

    public UILabel EagleHorizontalLimitLabel;
    public UISlider EagleHorizontalLimitSlider;

    public UILabel EagleVerticalLimitLabel;
    public UISlider EagleVerticalLimitSlider;

    public UILabel CruisingSpeedLabel;
    public UISlider CruisingSpeedSlider;

    public UILabel FlappingBoostLabel;
    public UISlider FlappingBoostSlider;

    public UILabel HealthDepletionRateLabel;
    public UISlider HealthDepletionRateSlider;

    public UILabel EnvironmentLabel;
    public UIPopupList PatchSetPopup;

    /// <summary>
    /// Root object of the panel, activated by ShowDebugUI and deactivated by CloseDebugUI.
    /// </summary>
    public GameObject SettingsUI;

    /** Reference to game state holding game parameters */
    private GameState _gameState;

    /** Reference to game settings */
    private GameSettingsData _gameSettings;

    // Event raised when one or more game configuration properties change
    public event EventHandler<EventArgs> GameConfigurationsChanged;

    // Use this for initialization
    void Start()
    {
        // Both references come from the shared AppController instance, so writes here change the
        // same settings object that other components such as the camera read.
        _gameState = AppController.GetSharedInstance().GameState;
        _gameSettings = AppController.GetSharedInstance().GameSettings;
        // Must run after the settings reference is set, since it reads every default from it.
        ConfigureDebugUIDefaultValues();	
	}

    /// <summary>
    /// Handlers from here on follow one pattern: copy the slider value into the settings, then show
    /// it on the label with two decimals, so 3.456 shows as 3.46.
    /// </summary>
    public void ApproachDistanceChanged()
    {
        _gameSettings.EnemyApproachDistance = EnemyApproachDistanceValueSlider.value;
        EnemyApproachDistanceValueLabel.text = EnemyApproachDistanceValueSlider.value.ToString("0.00");
    }

    public void DetectHeightChanged()
    {
        _gameSettings.EnemyDetectHeight = EnemyDetectHeightSlider.value;
        EnemyDetectHeightLabel.text = EnemyDetectHeightSlider.value.ToString("0.00");
    }

    public void HorizontalToleranceChanged()
    {
        _gameSettings.EnemyHorizontalTolerance = EnemyHorizontalToleranceLengthValueSlider.value;
        EnemyHorizontalToleranceLengthValueLabel.text = EnemyHorizontalToleranceLengthValueSlider.value.ToString("0.00");
    }

    public void TrackDistanceSliderUpdated()
    {
        _gameSettings.DestructibleTrackDistance = DestructibleTrackDistanceSlider.value;
        DestructibleTrackDistanceLabel.text = DestructibleTrackDistanceSlider.value.ToString("0.00");
    }

    public void AlignmentToleranceSliderUpdated()
    {
        _gameSettings.DestructibleAlignmentTolerance = DestructibleAlignmentToleranceSlider.value;
        DestructibleAlignmentToleranceLabel.text = DestructibleAlignmentToleranceSlider.value.ToString("0.00");
    }

    public void LockTimeSliderUpdated()
    {
        _gameSettings.DestructibleLocktime = LockTimeSlider.value;
        DestructibleDestructibleLockTimeLabel.text = LockTimeSlider.value.ToString("0.00");
    }

    public void ToggleMissileDrop()
    {
        _gameSettings.IsMissileReleaseRequired = MissileReleaseRequiredToggle.value;
    }

    public void SetClawsInDelay()
    {
        _gameSettings.EagleClawsInDelay = ClawsInAnimationDelayValueSlider.value;
        ClawsInAnimationDelayValueLabel.text = ClawsInAnimationDelayValueSlider.value.ToString("0.00");
    }

    public void SetClawsInAnimationSpeed()
    {
        _gameSettings.EagleClawsInAnimationSpeed = ClawsInAnimationSpeedSlider.value;
        ClawsInAnimationSpeedLabel.text = ClawsInAnimationSpeedSlider.value.ToString("0.00");
    }

    public void SetClawsOutAnimationSpeed()
    {
        _gameSettings.EagleClawsOutAnimationSpeed = ClawsOutAnimationSpeedSlider.value;
        ClawsOutAnimationSpeedLabel.text = ClawsOutAnimationSpeedSlider.value.ToString("0.00");
    }

    public void SetCameraHorizontalBounds()
    {
        _gameSettings.CameraHorizontalBounds = CameraXLimitValueSlider.value;
        CameraXLimitValueLabel.text = CameraXLimitValueSlider.value.ToString("0.00");
    }

    public void SetCameraVerticalBounds()
    {
        _gameSettings.CameraVerticalBounds = CameraYLimitValueSlider.value;
        CameraYLimitValueLabel.text = CameraYLimitValueSlider.value.ToString("0.00");
    }

    /// <summary>
    /// The label shows the resulting zoom factor 0.4 + 0.6 × value, the same formula the camera
    /// applies, rather than the slider value; a slider at 0.5 shows 0.70.
    /// </summary>
    public void SetKillDistanceFactor()
    {
        _gameSettings.CameraKillDistance = KillDistanceValueSlider.value;
        float killDistance = 0.4f + _gameSettings.CameraKillDistance * 0.6f;
        KillDistanceValueLabel.text = (killDistance).ToString("0.00");
    }

    public void HorizontalOffsetSliderUpdated()
    {
        _gameSettings.EagleMaxHorizontalOffset = EagleHorizontalLimitSlider.value;
        EagleHorizontalLimitLabel.text = EagleHorizontalLimitSlider.value.ToString("0.00");
    }

    /// <summary>
    /// Like the other handlers, it reads the value from the slider itself.
    /// </summary>
    public void VerticalSpanSliderUpdated(float value)
    {
        _gameSettings.EagleMaxVerticalOffset = EagleVerticalLimitSlider.value;
        EagleVerticalLimitLabel.text = EagleVerticalLimitSlider.value.ToString("0.00");
    }

    public void CruisingSpeedSliderUpdated()
    {
        _gameSettings.EagleCruisingSpeed = CruisingSpeedSlider.value;
        CruisingSpeedLabel.text = CruisingSpeedSlider.value.ToString("0.00");
    }

    /// <summary>
    /// The label shows (1 + boost) × 100 with one decimal and a percent sign; a boost of 0.25 shows
    /// 125.0%.
    /// </summary>
    public void FlappingBoostSliderUpdated()
    {
        _gameSettings.EagleFlappingBoost = FlappingBoostSlider.value;
        float value = (1 + _gameSettings.EagleFlappingBoost) * 100;
        FlappingBoostLabel.text = value.ToString("0.0") + "%";
    }

    public void HealthDepletionRateSliderUpdated()
    {
        // The slider is clamped to 0.01–1 first, so the stored rate can never be zero or above
        // 0.04.
        HealthDepletionRateSlider.value = Mathf.Clamp(HealthDepletionRateSlider.value, 0.01f, 1);
        // The slider scales linearly to the rate: 0.5 × 0.04 = 0.02, shown as 0.020 with three
        // decimals.
        _gameSettings.EagleHealthDepletionRate = HealthDepletionRateSlider.value * 0.04f;
        HealthDepletionRateLabel.text = _gameSettings.EagleHealthDepletionRate.ToString("0.000");
    }

    /**
     * Configures debug UI with default values for the controls
     */
    private void ConfigureDebugUIDefaultValues()
    {
        // Copies every setting into its control so the panel opens showing the live values.
        EnemyApproachDistanceValueSlider.value = _gameSettings.EnemyApproachDistance;
        EnemyHorizontalToleranceLengthValueSlider.value = _gameSettings.EnemyHorizontalTolerance;
        EnemyDetectHeightSlider.value = _gameSettings.EnemyDetectHeight;
        DestructibleTrackDistanceSlider.value = _gameSettings.DestructibleTrackDistance;
        DestructibleAlignmentToleranceSlider.value = _gameSettings.DestructibleAlignmentTolerance;
        LockTimeSlider.value = _gameSettings.DestructibleLocktime;
        MissileReleaseRequiredToggle.value = _gameSettings.IsMissileReleaseRequired;
        ClawsInAnimationSpeedSlider.value = _gameSettings.EagleClawsInAnimationSpeed;
        ClawsInAnimationDelayValueSlider.value = _gameSettings.EagleClawsInDelay;
        ClawsOutAnimationSpeedSlider.value = _gameSettings.EagleClawsOutAnimationSpeed;
        CameraXLimitValueSlider.value = _gameSettings.CameraHorizontalBounds;
        CameraYLimitValueSlider.value = _gameSettings.CameraVerticalBounds;
        // The slider holds the raw setting; the derived zoom factor appears only on its label.
        KillDistanceValueSlider.value = _gameSettings.CameraKillDistance;
        EagleHorizontalLimitSlider.value = _gameSettings.EagleMaxHorizontalOffset;
        EagleVerticalLimitSlider.value = _gameSettings.EagleMaxVerticalOffset;
        CruisingSpeedSlider.value = _gameSettings.EagleCruisingSpeed;
        FlappingBoostSlider.value = _gameSettings.EagleFlappingBoost;
        // Multiplying by 25 inverts the × 0.04 applied in the health handler, so a stored 0.02
        // puts the slider back at 0.5.
        HealthDepletionRateSlider.value = _gameSettings.EagleHealthDepletionRate * 25;
    }

    /**
     * Show Debug UI
     */
    public void ShowDebugUI()
    {
        SettingsUI.SetActive(true);
        // Refreshing on each show picks up any settings changed since the panel was last open.
        ConfigureDebugUIDefaultValues();
    }

    /**
     * Hides the debug UI and notifies listeners of configuration changes
     * */
    public void CloseDebugUI()
    {
        SettingsUI.SetActive(false);

        // The settings were already written as each control changed; the event is what tells
        // listeners to re-read them, and it is raised only if something has subscribed.
        if (GameConfigurationsChanged != null)
        {
            GameConfigurationsChanged(this, EventArgs.Empty);
        }
    }

}
