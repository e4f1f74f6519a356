/*
 * Draws a debug panel with Unity's immediate-mode GUI for driving the shared GameMissionController
 * by hand. Start initialises the controller for one eagle type and difficulty, and a button then
 * fetches the current missions, which are shown in rows of six along with each mission's progress.
 * Below them, text fields hold values for collectibles, environment, distance, rounds, time, prey,
 * coins and XP, and each row's Update button sends that field's current value to the matching
 * controller method. Field values are kept in this component's fields and dictionaries so they
 * survive between OnGUI calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionsTester : MonoBehaviour {

	private List<GameMissionStatus> _currentMissions;
	/// <summary>
	/// Keyed by CollectibleType name and filled lazily with 0 the first time each row is drawn.
	/// </summary>
	private Dictionary<string, int> _collectiblesCollected;
	private Dictionary<LevelObjectType, int> _preyCollected;
	private float _distanceCovered;
	private int _roundsComplete;
	private float _timeSpent;
	private int _coinsSpent;
	private int _xpEarned;
	private GameEnvironment _currentEnvironment;

	void Start () 
	{
		// Init runs once here; OnGUI and ShowGlobalEvents fetch the shared controller again on
		// each call instead of keeping a reference.
		var missionController =	GameMissionController.GetSharedInstance();
		missionController.Init (EagleType.BaldEagle, DifficultyLevel.Level01);
		_collectiblesCollected = new Dictionary<string, int> ();
		_preyCollected = new Dictionary<LevelObjectType, int>();
		_currentEnvironment = GameEnvironment.DownTown;
	}
	
	void Update () 
	{
	
	}

	void OnGUI ()
	{
		var missionController = GameMissionController.GetSharedInstance ();
		GUILayout.BeginVertical ();
		// The fetch button appears only while no missions are held, so an empty result keeps it
		// showing and it can be pressed again.
		if (_currentMissions == null || _currentMissions.Count == 0) {
			if (GUILayout.Button ("Get Missions")) { 
				_currentMissions = missionController.GetCurrentMissions();
			}
		}

		if (_currentMissions != null && _currentMissions.Count > 0) {
			GUILayout.Label ("Current Missions");
			GUILayout.BeginVertical ();
			
			// counter tracks the position in the open row and countdown the number of missions
			// drawn so far. With 8 missions, a row opens at the first mission and closes when
			// counter reaches 6 and resets; a second row opens at the seventh, and at the eighth
			// countdown equals 8 with counter at 2, so that row is closed there. With exactly 6
			// missions, counter is already 0 at the end, so no extra EndHorizontal is issued.
			var itemsPerRow = 6;
			var counter = 0;
			var countdown = 0;
			foreach (var missionStatus in _currentMissions) {
				if (counter == 0) {
					GUILayout.BeginHorizontal ();
				}

				ShowMission (missionStatus);
				GUILayout.Space (100);

				counter++;
				countdown++;
				if (counter == itemsPerRow) {
					GUILayout.EndHorizontal ();
					GUILayout.Space (20);
					counter = 0;
				}

				if (countdown == _currentMissions.Count) {
					GUILayout.FlexibleSpace ();
					if (counter != 0) {
						GUILayout.EndHorizontal ();
					}
				}
			}
			GUILayout.EndVertical ();

			GUILayout.Space (100);

			ShowGlobalEvents ();
		}

		GUILayout.EndVertical ();
	}

	private void ShowMission (GameMissionStatus missionStatus)
	{
		GUILayout.BeginVertical ();
		GUILayout.Label(missionStatus.Mission.Description);
		GUILayout.Label("Progress: "+ missionStatus.MissionProgress);
		GUILayout.Label ("Progress String: " + missionStatus.GetProgressString());
		GUILayout.EndVertical ();
	}

	private void ShowGlobalEvents ()
	{
		var missionController = GameMissionController.GetSharedInstance ();
		GUILayout.Label ("Global Events");
		GUILayout.BeginVertical ();
		// Rows are built from every CollectibleType name, and that name is parsed back to the enum
		// value when Update is pressed.
		string[] collecitblesArray = System.Enum.GetNames(typeof(CollectibleType));
		GUILayout.BeginVertical ();
		foreach (string currentCollecitble in collecitblesArray) {
			GUILayout.BeginHorizontal ();
			GUILayout.Label (currentCollecitble + " Collected: ");
			if (!_collectiblesCollected.ContainsKey (currentCollecitble)) {
				_collectiblesCollected [currentCollecitble] = 0;
			}
			int collected;
			// The text field is re-parsed every frame, and when int.TryParse fails it outputs 0,
			// so non-numeric text resets the stored count to 0.
			int.TryParse( GUILayout.TextField (_collectiblesCollected [currentCollecitble].ToString (), GUILayout.Width (100)), out collected);
			_collectiblesCollected [currentCollecitble] = collected;
			if (GUILayout.Button ("Update", GUILayout.Width (100))) { 
				missionController.UpdateCollectible ((CollectibleType)System.Enum.Parse (typeof(CollectibleType), currentCollecitble), _collectiblesCollected [currentCollecitble]);
			}
			GUILayout.FlexibleSpace ();
			GUILayout.EndHorizontal ();
		}
		GUILayout.EndVertical ();

		GUILayout.Space(20);
		GUILayout.BeginHorizontal();
		GUILayout.Label("Current Environment: ");
		string[] currentEnvironmentValues = System.Enum.GetNames(typeof(GameEnvironment));
		GameEnvironment typedEnvironment;
		if (System.Enum.TryParse(GUILayout.TextField(_currentEnvironment.ToString(), GUILayout.Width(100)), out typedEnvironment)) {
			_currentEnvironment = typedEnvironment;
		}
		if (GUILayout.Button (">>")) { 
			// Finds the current value's position among the names and steps to the next one,
			// wrapping from the last back to 0; a value with no matching name leaves index at -1,
			// which also steps to 0.
			int index = -1;
			for (int i=0; i<currentEnvironmentValues.Length; i++) {
				if (_currentEnvironment.ToString () == currentEnvironmentValues [i]) {
					index = i;
					break;
				}
			}

			index = (index == currentEnvironmentValues.Length - 1) ? 0 : index + 1;

			_currentEnvironment = (GameEnvironment)System.Enum.Parse (typeof(GameEnvironment), currentEnvironmentValues[index]);
		}
		GUILayout.Space (20);
		if (GUILayout.Button ("Update", GUILayout.Width(100))) { 
			missionController.UpdateCurrentEnvironment(_currentEnvironment);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Distance Covered: ");
		// Parsing straight into the field means a failed parse sets the stored distance to 0; the
		// rows for rounds, time, coins and XP behave the same way.
		float.TryParse(GUILayout.TextField(_distanceCovered.ToString(), GUILayout.Width(100)), out _distanceCovered);
		if (GUILayout.Button ("Update", GUILayout.Width(100))) { 
			missionController.UpdateDistance(_distanceCovered);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Rounds Complete: ");
		int.TryParse(GUILayout.TextField(_roundsComplete.ToString(), GUILayout.Width(100)), out _roundsComplete);
		if (GUILayout.Button ("Update", GUILayout.Width(100))) { 
			missionController.UpdateRounds(_roundsComplete);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Time Spent: ");
		float.TryParse(GUILayout.TextField(_timeSpent.ToString(), GUILayout.Width(100)), out _timeSpent);
		if (GUILayout.Button ("Update", GUILayout.Width(100))) { 
			missionController.UpdateTime(_timeSpent);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal ();

		GUILayout.Space(20);

		// Only these nine prey types get rows, and their counts live in _preyCollected, each added
		// with 0 the first time it is drawn.
		LevelObjectType[] preyTypes = new LevelObjectType[] {
			LevelObjectType.BabyCrocodile, 
			LevelObjectType.BabyDeer,
			LevelObjectType.BabyGoat,
			LevelObjectType.BabyTurtle,
			LevelObjectType.Badger,
			LevelObjectType.Bat,
			LevelObjectType.SmallCat,
			LevelObjectType.BigCat,
			LevelObjectType.Rat,
		};
		GUILayout.BeginVertical ();
		
		foreach (LevelObjectType currentPrey in preyTypes) {
			GUILayout.BeginHorizontal ();
			GUILayout.Label (currentPrey.ToString () + " Caught: ");
			if (!_preyCollected.ContainsKey (currentPrey)) {
				_preyCollected [currentPrey] = 0;
			}
			int caught;
			int.TryParse( GUILayout.TextField (_preyCollected [currentPrey].ToString (), GUILayout.Width (100)), out caught);
			_preyCollected [currentPrey] = caught;
			if (GUILayout.Button ("Update", GUILayout.Width (100))) { 
				missionController.UpdatePrey(currentPrey, _preyCollected [currentPrey]);
			}
			GUILayout.FlexibleSpace ();
			GUILayout.EndHorizontal ();
		}

		GUILayout.EndVertical ();

		GUILayout.Space(20);

		GUILayout.BeginHorizontal();
		GUILayout.Label("Coins Spent: ");
			int.TryParse(GUILayout.TextField(_coinsSpent.ToString(), GUILayout.Width(100)), out _coinsSpent);
			if (GUILayout.Button ("Update", GUILayout.Width(100))) { 
				missionController.UpdateCoinsSpent(_coinsSpent);
			}
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal ();

		GUILayout.Space(20);

		GUILayout.BeginHorizontal();
		GUILayout.Label("Earned XP: ");
		int.TryParse(GUILayout.TextField(_xpEarned.ToString(), GUILayout.Width(100)), out _xpEarned);
		if (GUILayout.Button ("Update", GUILayout.Width(100))) { 
			missionController.UpdateXPEarned(_xpEarned);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal ();

		GUILayout.EndVertical ();
	}
	
}
