/*
 * Parses each environment's JSON level-patch file from Resources into the private JSON record
 * classes with LitJson, and caches the result per environment in one shared instance.
 * LoadLevelPatchesForDifficulty then picks the difficulty band that holds a level and turns its
 * start set and other patch sets into LevelPatchGrid objects made of cells and LevelObjects.
 * GetLevelPatchSetForDifficulty hands out clones of one of those sets, so it must be called after
 * a difficulty has been loaded; otherwise it returns a single empty grid. Cleanup drops both the
 * cached files and the built sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// The LevelGridLoader is a singleton that loads the level patches of the environments (Resources/LevelPatches/[environment])
/// and hands the LevelManager the patch sets of the difficulty being played.
/// </summary>
public class LevelGridLoader
{
	#region Constants
	/// <summary>
	/// Files are looked up as LevelPatches/&lt;environment enum name&gt;, so each file name has to
	/// match an enum member name exactly.
	/// </summary>
	private const string kLevelPatchesFolderName = "LevelPatches";
	/// <summary>
	/// Used when a patch gives a CellSize of zero or less.
	/// </summary>
	private const float kDefaultCellSize = 100.0f;
	#endregion Constants


	#region Private members
	/// <summary>
	/// Only environments whose file was found and parsed get an entry, so a missing file is looked
	/// for again on every later load.
	/// </summary>
	private Dictionary<GameEnvironment, JSONLevelPatchSetCollection> _patchSetCollections = new Dictionary<GameEnvironment, JSONLevelPatchSetCollection>();
	private List<LevelPatchGrid> _startPatchSet = new List<LevelPatchGrid>();
	/// <summary>
	/// Sets whose names all failed to resolve are never added here, so a random pick from this list
	/// always gets at least one grid.
	/// </summary>
	private List<List<LevelPatchGrid>> _patchSets = new List<List<LevelPatchGrid>>();
	#endregion Private members


	#region Singleton
	private static LevelGridLoader _sharedInstance = null;
	/// <summary>
	/// Creates the instance on the first call and returns that same instance afterwards, so the
	/// parsed files stay cached across scenes until Cleanup.
	/// </summary>
	public static LevelGridLoader GetSharedInstance()
	{
		if (_sharedInstance == null)
		{
			_sharedInstance = new LevelGridLoader();
		}
		return _sharedInstance;
	}
	#endregion Singleton


	#region Public methods
	/// <summary>
	/// Loads the level patch set collection of every environment that has a file in Resources/LevelPatches.
	/// </summary>
	public void LoadLevelPatchSetCollection()
	{
		// The enum names are parsed back into values because each name is also the file name to
		// load.
		foreach (string environmentName in Enum.GetNames(typeof(GameEnvironment)))
		{
			GameEnvironment environment = (GameEnvironment)Enum.Parse(typeof(GameEnvironment), environmentName);
			// Environments parsed earlier are skipped, so repeated calls only retry the ones still
			// missing.
			if (_patchSetCollections.ContainsKey(environment))
			{
				continue;
			}

			TextAsset patchesAsset = Resources.Load<TextAsset>(kLevelPatchesFolderName + "/" + environmentName);
			if (patchesAsset != null)
			{
				string data = patchesAsset.text;
				// The text is read into a string before the asset is unloaded, so parsing does not
				// depend on the TextAsset.
				Resources.UnloadAsset(patchesAsset);
				_patchSetCollections[environment] = JsonMapper.ToObject<JSONLevelPatchSetCollection>(data);
			}
		}
	}

	/// <summary>
	/// Builds the level patches of the difficulty band that holds the given difficulty level (1-20, or a tutorial level).
	/// </summary>
	public void LoadLevelPatchesForDifficulty(GameEnvironment environment, int difficultyLevel)
	{
		// Clearing first means every early return below leaves no sets, and
		// GetLevelPatchSetForDifficulty then falls back to its empty grid.
		ClearPatchSets();

		if (!_patchSetCollections.ContainsKey(environment))
		{
			// Parses lazily, for example after Cleanup or when no load has happened yet.
			LoadLevelPatchSetCollection();
		}

		JSONLevelPatchSetCollection collection;
		// Also covers a file that parsed to null.
		if (!_patchSetCollections.TryGetValue(environment, out collection) || collection == null)
		{
			Debug.LogError("There are no level patches for environment : " + environment.ToString());
			return;
		}

		JSONDifficultyBand band = GetDifficultyBand(collection, difficultyLevel);
		if (band == null)
		{
			Debug.LogError("There are no level patches for difficulty level : " + difficultyLevel);
			return;
		}

		// Shared by the start set and all other sets, so a patch named in several sets is built
		// once and the same grid object appears in each of them.
		Dictionary<string, LevelPatchGrid> grids = new Dictionary<string, LevelPatchGrid>();
		_startPatchSet = CreatePatchSet(collection, band.StartSet, grids);
		if (band.PatchSets != null)
		{
			foreach (List<string> patchNames in band.PatchSets)
			{
				List<LevelPatchGrid> patchSet = CreatePatchSet(collection, patchNames, grids);
				if (patchSet.Count > 0)
				{
					_patchSets.Add(patchSet);
				}
			}
		}
	}

	/// <summary>
	/// Returns copies of the next patch set to render: the start set when a game starts, else one of the other sets at random.
	/// Never empty, since the LevelManager asks until it has enough grids.
	/// </summary>
	public List<LevelPatchGrid> GetLevelPatchSetForDifficulty(bool isOnStartGame)
	{
		List<LevelPatchGrid> patchSet = null;
		// Choice order: the start set when a game starts and it has grids, otherwise a random
		// other set, otherwise the start set even in mid-game.
		if (isOnStartGame && _startPatchSet.Count > 0)
		{
			patchSet = _startPatchSet;
		}
		else if (_patchSets.Count > 0)
		{
			// The integer overload of Random.Range excludes its upper bound, so the index runs
			// from 0 to Count - 1.
			patchSet = _patchSets[UnityEngine.Random.Range(0, _patchSets.Count)];
		}
		else if (_startPatchSet.Count > 0)
		{
			patchSet = _startPatchSet;
		}

		List<LevelPatchGrid> grids = new List<LevelPatchGrid>();
		if (patchSet == null)
		{
			Debug.LogError("No level patches are loaded: rendering an empty patch");
			// A 1x1 grid with nothing added to it, so the caller still gets a non-empty list.
			grids.Add(new LevelPatchGrid(1, 1));
			return grids;
		}

		// Each rendered grid must be its own object (the renderer keys its cells and animations by grid and level object)
		foreach (LevelPatchGrid grid in patchSet)
		{
			grids.Add(grid.Clone());
		}
		return grids;
	}

	/// <summary>
	/// Releases the loaded level patches.
	/// </summary>
	public void Cleanup()
	{
		_patchSetCollections.Clear();
		ClearPatchSets();
	}
	#endregion Public methods


	#region Private methods
	/// <summary>
	/// Forgets the patch sets of the difficulty last loaded.
	/// </summary>
	private void ClearPatchSets()
	{
		// New lists are assigned instead of clearing the old ones, so a list handed out earlier is
		// not emptied underneath its holder.
		_startPatchSet = new List<LevelPatchGrid>();
		_patchSets = new List<List<LevelPatchGrid>>();
	}
	#endregion Private methods


	#region Conversion from the level patch data
	/// <summary>
	/// The band that holds the difficulty level.
	/// </summary>
	private JSONDifficultyBand GetDifficultyBand(JSONLevelPatchSetCollection collection, int difficultyLevel)
	{
		// Find returns the first band whose inclusive range holds the level. With bands 1-5 and
		// 5-10, level 5 gets the first band. Returns null when no band matches or when the file
		// has no bands.
		return collection.DifficultyBands == null ? null : collection.DifficultyBands.Find(band => difficultyLevel >= band.MinDifficulty && difficultyLevel <= band.MaxDifficulty);
	}

	/// <summary>
	/// createdGrids caches grids by patch name across calls within one difficulty load.
	/// </summary>
	private List<LevelPatchGrid> CreatePatchSet(JSONLevelPatchSetCollection collection, List<string> patchNames, Dictionary<string, LevelPatchGrid> createdGrids)
	{
		List<LevelPatchGrid> patchSet = new List<LevelPatchGrid>();
		if (patchNames == null)
		{
			return patchSet;
		}

		foreach (string patchName in patchNames)
		{
			LevelPatchGrid grid;
			if (!createdGrids.TryGetValue(patchName, out grid))
			{
				JSONLevelPatch jsonPatch;
				// A patch with fewer than one row or column is treated as missing. Unresolved
				// names are logged and skipped, so the set shrinks instead of the load failing.
				if (collection.Patches == null || !collection.Patches.TryGetValue(patchName, out jsonPatch) || jsonPatch.Rows < 1 || jsonPatch.Cols < 1)
				{
					Debug.LogError("There is no level patch named : " + patchName);
					continue;
				}
				// Every patch gets the file-wide DefaultBounds, not bounds of its own.
				grid = CreateGrid(jsonPatch, collection.DefaultBounds);
				createdGrids.Add(patchName, grid);
			}
			patchSet.Add(grid);
		}
		return patchSet;
	}

	private LevelPatchGrid CreateGrid(JSONLevelPatch jsonPatch, JSONLevelPatchCellBounds defaultBounds)
	{
		// For example, CellSize 0 in the JSON gives 100-unit cells, and CellSize 50 gives 50.
		float cellSize = jsonPatch.CellSize > 0 ? (float)jsonPatch.CellSize : kDefaultCellSize;
		LevelPatchGrid grid = new LevelPatchGrid(jsonPatch.Rows, jsonPatch.Cols, cellSize);

		if (defaultBounds != null)
		{
			// Each grid gets its own bounds object. A missing or short bounds array becomes (0, 0)
			// through ToVector2.
			LevelPatchCellBounds cellBounds = new LevelPatchCellBounds();
			cellBounds.HorizontalBounds = ToVector2(defaultBounds.HorizontalBounds);
			cellBounds.VerticalBounds = ToVector2(defaultBounds.VerticalBounds);
			cellBounds.DepthBounds = ToVector2(defaultBounds.DepthBounds);
			grid.DefaultCellBounds = cellBounds;
		}

		if (jsonPatch.Cells != null)
		{
			foreach (JSONLevelPatchCell jsonCell in jsonPatch.Cells)
			{
				// Only indices from 0 to Rows-1 and from 0 to Cols-1 are kept. With Rows 3, a cell
				// at row 3 is logged and skipped.
				if (jsonCell.Row < 0 || jsonCell.Row >= grid.NumRows || jsonCell.Col < 0 || jsonCell.Col >= grid.NumCols)
				{
					Debug.LogError("Level patch cell out of the grid : " + jsonCell.Row + "," + jsonCell.Col);
					continue;
				}

				// Several JSON entries for the same row and column all add their objects to the
				// same cell.
				LevelPatchCell cell = grid.GetCell(jsonCell.Row, jsonCell.Col);
				if (jsonCell.Objects != null)
				{
					foreach (JSONLevelObject jsonObject in jsonCell.Objects)
					{
						cell.LevelObjects.Add(CreateLevelObject(jsonObject));
					}
				}
			}
		}
		return grid;
	}

	private LevelObject CreateLevelObject(JSONLevelObject jsonObject)
	{
		// Enum.Parse needs ObjectType to name a LevelObjectType member; an unknown or missing name
		// throws and ends the whole difficulty load.
		LevelObject levelObject = new LevelObject((LevelObjectType)Enum.Parse(typeof(LevelObjectType), jsonObject.ObjectType));
		// A missing or short array keeps the value the LevelObject constructor set.
		levelObject.LocalPosition = ToVector3(jsonObject.LocalPosition, levelObject.LocalPosition);
		levelObject.LocalRotation = ToVector3(jsonObject.LocalRotation, levelObject.LocalRotation);
		levelObject.LocalScale = ToVector3(jsonObject.LocalScale, levelObject.LocalScale);

		levelObject.IsObstacle = jsonObject.IsObstacle;
		levelObject.ObstacleDamage = (float)jsonObject.ObstacleDamage;

		levelObject.IsCollectible = jsonObject.IsCollectible;
		// CollectibleType is parsed only for collectibles, so other objects may leave it out.
		if (jsonObject.IsCollectible)
		{
			levelObject.CollectibleType = (CollectibleType)Enum.Parse(typeof(CollectibleType), jsonObject.CollectibleType);
		}

		levelObject.IsDestructible = jsonObject.IsDestructible;
		levelObject.DestructionPoints = jsonObject.DestructionPoints;

		levelObject.IsEnemy = jsonObject.IsEnemy;

		// The presence of an ObjectLayout block is what marks the object as a container.
		if (jsonObject.ObjectLayout != null)
		{
			JSONLevelObjectLayout jsonLayout = jsonObject.ObjectLayout;
			levelObject.IsContainer = true;
			levelObject.ObjectLayout = new LevelObjectLayout();
			levelObject.ObjectLayout.RandomizeCount = jsonLayout.RandomizeCount;
			levelObject.ObjectLayout.RandomCountStart = jsonLayout.RandomCountStart;
			levelObject.ObjectLayout.RandomCountEnd = jsonLayout.RandomCountEnd;
			levelObject.ObjectLayout.FixedCount = jsonLayout.FixedCount;
			levelObject.ObjectLayout.Distance = (float)jsonLayout.Distance;
			levelObject.ObjectLayout.Span = (float)jsonLayout.Span;
			levelObject.ObjectLayout.NumberOfPeriods = (float)jsonLayout.NumberOfPeriods;
			// A missing or empty style leaves the layout's own default style.
			if (!string.IsNullOrEmpty(jsonLayout.LayoutStyle))
			{
				levelObject.ObjectLayout.LayoutStyle = (LevelObjectLayoutStyle)Enum.Parse(typeof(LevelObjectLayoutStyle), jsonLayout.LayoutStyle);
			}
		}

		if (jsonObject.ObjectAnimation != null)
		{
			JSONLevelObjectAnimation jsonAnimation = jsonObject.ObjectAnimation;
			levelObject.IsAnimatable = true;
			levelObject.ObjectAnimation = new LevelObjectAnimation();
			levelObject.ObjectAnimation.Loop = jsonAnimation.Loop;
			levelObject.ObjectAnimation.OrientToPath = jsonAnimation.OrientToPath;
			levelObject.ObjectAnimation.AnimationPathPoints = new List<LevelObjectAnimationPathPoint>();
			if (jsonAnimation.AnimationPathPoints != null)
			{
				foreach (JSONLevelObjectAnimationPathPoint jsonPathPoint in jsonAnimation.AnimationPathPoints)
				{
					LevelObjectAnimationPathPoint pathPoint = new LevelObjectAnimationPathPoint();
					// A path point without three coordinates falls back to the object's local
					// position, so LocalPosition has to be set before this loop runs.
					pathPoint.AnimationPoint = ToVector3(jsonPathPoint.AnimationPoint, levelObject.LocalPosition);
					pathPoint.Delay = (float)jsonPathPoint.Delay;
					pathPoint.Velocity = (float)jsonPathPoint.Velocity;
					pathPoint.AnimationName = jsonPathPoint.AnimationName;
					levelObject.ObjectAnimation.AnimationPathPoints.Add(pathPoint);
				}
			}
		}

		return levelObject;
	}

	/// <summary>
	/// Fewer than two values give (0, 0), and any values past the second are ignored.
	/// </summary>
	private static Vector2 ToVector2(double[] values)
	{
		if (values == null || values.Length < 2)
		{
			return Vector2.zero;
		}
		return new Vector2((float)values[0], (float)values[1]);
	}

	/// <summary>
	/// Fewer than three values return defaultValue, and any values past the third are ignored.
	/// </summary>
	private static Vector3 ToVector3(double[] values, Vector3 defaultValue)
	{
		if (values == null || values.Length < 3)
		{
			return defaultValue;
		}
		return new Vector3((float)values[0], (float)values[1], (float)values[2]);
	}
	#endregion Conversion from the level patch data


	#region Level patch data (JSON)
	/// <summary>
	/// One environment's file: the patches by name, and the patch sets (lists of patch names) of each difficulty band.
	/// </summary>
	private class JSONLevelPatchSetCollection
	{
		public JSONLevelPatchCellBounds DefaultBounds;
		public Dictionary<string, JSONLevelPatch> Patches;
		public List<JSONDifficultyBand> DifficultyBands;
	}

	/// <summary>
	/// MinDifficulty and MaxDifficulty are both inclusive. StartSet and each entry of PatchSets
	/// list patch names from Patches.
	/// </summary>
	private class JSONDifficultyBand
	{
		public int MinDifficulty;
		public int MaxDifficulty;
		public List<string> StartSet;
		public List<List<string>> PatchSets;
	}

	private class JSONLevelPatch
	{
		public int Rows;
		public int Cols;
		/// <summary>
		/// Zero or less selects kDefaultCellSize.
		/// </summary>
		public double CellSize;
		public List<JSONLevelPatchCell> Cells;
	}

	private class JSONLevelPatchCell
	{
		public int Row;
		public int Col;
		public List<JSONLevelObject> Objects;
	}

	/// <summary>
	/// Fractions of the cell the eagle may not fly in: [left, right], [bottom, top], [front, back].
	/// </summary>
	private class JSONLevelPatchCellBounds
	{
		public double[] HorizontalBounds;
		public double[] VerticalBounds;
		public double[] DepthBounds;
	}

	private class JSONLevelObject
	{
		/// <summary>
		/// Must match a LevelObjectType member name exactly.
		/// </summary>
		public string ObjectType;
		public double[] LocalPosition;
		public double[] LocalRotation;
		public double[] LocalScale;
		public bool IsObstacle;
		public double ObstacleDamage;
		public bool IsCollectible;
		public string CollectibleType;
		public bool IsDestructible;
		public int DestructionPoints;
		public bool IsEnemy;
		public JSONLevelObjectLayout ObjectLayout;
		public JSONLevelObjectAnimation ObjectAnimation;
	}

	private class JSONLevelObjectLayout
	{
		/// <summary>
		/// When set, must match a LevelObjectLayoutStyle member name.
		/// </summary>
		public string LayoutStyle;
		public int FixedCount;
		public bool RandomizeCount;
		public int RandomCountStart;
		public int RandomCountEnd;
		public double Distance;
		public double Span;
		public double NumberOfPeriods;
	}

	private class JSONLevelObjectAnimation
	{
		public bool Loop;
		public bool OrientToPath;
		public List<JSONLevelObjectAnimationPathPoint> AnimationPathPoints;
	}

	private class JSONLevelObjectAnimationPathPoint
	{
		/// <summary>
		/// Expects x, y, z in this order; a shorter array means the object's own position.
		/// </summary>
		public double[] AnimationPoint;
		public double Delay;
		public double Velocity;
		public string AnimationName;
	}
	#endregion Level patch data (JSON)
}
