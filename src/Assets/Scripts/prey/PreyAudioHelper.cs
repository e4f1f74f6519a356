/*
 * Maps each game environment's prey types to a sound name, then loads attack and react clips for
 * one environment at a time from the Resources folders. LoadAudioFilesForEnvironment must run
 * before GetAttackSound or GetReactSound, because the clip dictionaries stay null until the first
 * load. Loading again first unloads and empties the previous environment's clips, and OnDestroy
 * unloads whatever is still loaded. Several types share a name, such as PigeonCW and PigeonOW both
 * using "Pigeon", so both keys load the same resource path.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreyAudioHelper : MonoBehaviour {
	/// <summary>
	/// Per-environment table from prey type to the file name used under both the PreyAttackSound
	/// and PreyReactSound resource folders.
	/// </summary>
	private Dictionary<GameEnvironment, Dictionary<LevelObjectType, string>> _preyAudioDataMapping;
	/// <summary>
	/// Clips for the currently loaded environment, keyed by prey type; null until the first load,
	/// and emptied but kept by UnloadAudioFiles.
	/// </summary>
	private Dictionary<LevelObjectType, AudioClip> _preyAttackSounds;
	private Dictionary<LevelObjectType, AudioClip> _preyReactSounds;

	public PreyAudioHelper()
	{
		// A type missing from an environment's table gets no entry when that environment is
		// loaded, so the getters return null for it.
		_preyAudioDataMapping = new Dictionary<GameEnvironment, Dictionary<LevelObjectType, string>>{
			{ GameEnvironment.DownTown, new Dictionary<LevelObjectType, string>{
					{ LevelObjectType.Rat, "Rat" },
					{ LevelObjectType.Squirrel, "Squirrel" },
					{ LevelObjectType.Rabbit, "Rabbit" },
					{ LevelObjectType.PigeonCW, "Pigeon" },
					{ LevelObjectType.PigeonOW, "Pigeon" },
					{ LevelObjectType.CrowCW, "Crow" },
					{ LevelObjectType.CrowOW, "Crow" },
					{ LevelObjectType.Skunk, "Skunk" },
					{ LevelObjectType.SmallDog, "SmallDog" },
					{ LevelObjectType.SmallCat, "Cat" },
					{ LevelObjectType.Raccoon, "Raccoon" },
					{ LevelObjectType.Duck, "Duck" },
					{ LevelObjectType.MediumDog, "Dog" },
					{ LevelObjectType.BigCat, "Cat" },
					{ LevelObjectType.HawkCW, "Hawk" },
					{ LevelObjectType.HawkOW, "Hawk" },
					{ LevelObjectType.VultureCW, "Vulture" },
					{ LevelObjectType.VultureOW, "Vulture" },
					{ LevelObjectType.LargeDog, "Dog" },
				}
			},
			{ GameEnvironment.Beach, new Dictionary<LevelObjectType, string>{
					{ LevelObjectType.Fish, "Fish" },
					{ LevelObjectType.Crab, "Crab" },
					{ LevelObjectType.PigeonCW, "Pigeon" },
					{ LevelObjectType.PigeonOW, "Pigeon" },
					{ LevelObjectType.BabyTurtle, "Turtle" },
					{ LevelObjectType.BabyCrocodile, "Crocodile" },
					{ LevelObjectType.Skunk, "Skunk" },
					{ LevelObjectType.SmallDog, "SmallDog" },
					{ LevelObjectType.SmallMonkey, "SmallMonkey" },
					{ LevelObjectType.SmallShark, "Shark" },
					{ LevelObjectType.BigTurtle, "Turtle" },
					{ LevelObjectType.Flamingo, "Flamingo" },
					{ LevelObjectType.SeagullCW, "Seagull" },
					{ LevelObjectType.SeagullOW, "Seagull" },
					{ LevelObjectType.MediumDog, "Dog" },
					{ LevelObjectType.SmallCrocodile, "Crocodile" },
					{ LevelObjectType.HawkCW, "Hawk" },
					{ LevelObjectType.HawkOW, "Hawk" },
					{ LevelObjectType.Iguana, "Iguana" },
					{ LevelObjectType.VultureCW, "Vulture" },
					{ LevelObjectType.VultureOW, "Vulture" },
					{ LevelObjectType.MediumShark, "Shark" },
					{ LevelObjectType.Chimpa, "Chimpa" },
				}
			},
			{ GameEnvironment.Park, new Dictionary<LevelObjectType, string>{
					{ LevelObjectType.Duckling, "Duckling" },
					{ LevelObjectType.Squirrel, "Squirrel" },
					{ LevelObjectType.Fish, "Fish" },
					{ LevelObjectType.PigeonCW, "Pigeon" },
					{ LevelObjectType.PigeonOW, "Pigeon" },
					{ LevelObjectType.Snake, "Snake" },
					{ LevelObjectType.BabyTurtle, "Turtle" },
					{ LevelObjectType.SmallMonkey, "SmallMonkey" },
					{ LevelObjectType.Raccoon, "Raccoon" },
					{ LevelObjectType.BigTurtle, "Turtle" },
					{ LevelObjectType.GroundHog, "GroundHog" },
					{ LevelObjectType.Duck, "Duck" },
					{ LevelObjectType.MediumDog, "Dog" },
					{ LevelObjectType.Fox, "Fox" },
					{ LevelObjectType.HawkCW, "Hawk" },
					{ LevelObjectType.HawkOW, "Hawk" },
					{ LevelObjectType.Goose, "Goose" },
					{ LevelObjectType.VultureCW, "Vulture" },
					{ LevelObjectType.VultureOW, "Vulture" },
					{ LevelObjectType.LargeDog, "Dog" },
					{ LevelObjectType.Chimpa, "Chimpa" },
				}
			},
			{ GameEnvironment.TrainStation, new Dictionary<LevelObjectType, string>{
					{ LevelObjectType.Bat, "Bat" },
					{ LevelObjectType.Rat, "Rat" },
					{ LevelObjectType.PigeonCW, "Pigeon" },
					{ LevelObjectType.PigeonOW, "Pigeon" },
					{ LevelObjectType.CrowCW, "Crow" },
					{ LevelObjectType.CrowOW, "Crow" },
					{ LevelObjectType.Rabbit, "Rabbit" },
					{ LevelObjectType.Squirrel, "Squirrel" },
					{ LevelObjectType.Raccoon, "Raccoon" },
					{ LevelObjectType.BabyDeer, "Deer" },
					{ LevelObjectType.BabyGoat, "Goat" },
					{ LevelObjectType.Duck, "Duck" },
					{ LevelObjectType.Badger, "Badger" },
					{ LevelObjectType.Fox, "Fox" },
					{ LevelObjectType.HawkCW, "Hawk" },
					{ LevelObjectType.HawkOW, "Hawk" },
					{ LevelObjectType.Goat, "Goat" },
					{ LevelObjectType.SmallCow, "Cow" },
					{ LevelObjectType.LargeDog, "Dog" },
					{ LevelObjectType.VultureCW, "Vulture" },
					{ LevelObjectType.VultureOW, "Vulture" },
				}
			}
		};
	}

	public void LoadAudioFilesForEnvironment(GameEnvironment environment)
	{
		// Releases and clears clips from a previous load, since the Add calls below throw on a key
		// that is already present.
		if (_preyAttackSounds != null || _preyReactSounds != null)
		{
			UnloadAudioFiles();
		}

		// The dictionaries are created only on the first load; later loads reuse the ones that
		// UnloadAudioFiles emptied.
		if (_preyAttackSounds == null)
		{
			_preyAttackSounds = new Dictionary<LevelObjectType, AudioClip>();
		}

		if (_preyReactSounds == null)
		{
			_preyReactSounds = new Dictionary<LevelObjectType, AudioClip>();
		}

		// Throws KeyNotFoundException for an environment that has no table here.
		Dictionary<LevelObjectType, string> dict = _preyAudioDataMapping[environment];

		foreach (LevelObjectType levelObjectType in dict.Keys)
		{
			AudioClip attackSound = null;
			AudioClip reactSound = null;

			string data = dict[levelObjectType];

			// A null or empty name still adds the key, but with null clips.
			if (!string.IsNullOrEmpty(data))
			{
				// Resources.Load returns null when no asset exists at a path such as
				// "PreyAttackSound/Pigeon", so a missing file is stored as a null entry instead of
				// failing the load.
				attackSound = Resources.Load("PreyAttackSound/" + data, typeof(AudioClip)) as AudioClip;
				reactSound = Resources.Load("PreyReactSound/" + data, typeof(AudioClip)) as AudioClip;
			}

			_preyAttackSounds.Add(levelObjectType, attackSound);
			_preyReactSounds.Add(levelObjectType, reactSound);
		}
	}

	public void UnloadAudioFiles()
	{
		if (_preyAttackSounds != null)
		{
			foreach (LevelObjectType levelObjectType in _preyAttackSounds.Keys)
			{
				// Null entries from missing files are skipped, since there is no asset to release.
				if (_preyAttackSounds[levelObjectType] != null)
				{
					Resources.UnloadAsset(_preyAttackSounds[levelObjectType]);
				}
			}

			// Clear keeps the dictionary object, so the next load refills the same instance.
			_preyAttackSounds.Clear();
		}

		if (_preyReactSounds != null)
		{
			foreach (LevelObjectType levelObjectType in _preyReactSounds.Keys)
			{
				if (_preyReactSounds[levelObjectType] != null)
				{
					Resources.UnloadAsset(_preyReactSounds[levelObjectType]);
				}
			}

			_preyReactSounds.Clear();
		}
	}

	public AudioClip GetAttackSound(LevelObjectType levelObjectType)
	{
		AudioClip attackSound = null;

		// A type absent from the loaded environment and a type whose file was missing both give
		// null, so callers cannot tell the two apart.
		if (_preyAttackSounds.ContainsKey(levelObjectType))
		{
			attackSound = _preyAttackSounds[levelObjectType];
		}

		return attackSound;
	}

	public AudioClip GetReactSound(LevelObjectType levelObjectType)
	{
		AudioClip reactSound = null;

		// Same lookup as GetAttackSound, over the react clips.
		if (_preyReactSounds.ContainsKey(levelObjectType))
		{
			reactSound = _preyReactSounds[levelObjectType];
		}

		return reactSound;
	}

	/// <summary>
	/// Releases any loaded clips when the component is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		UnloadAudioFiles();
	}
}
