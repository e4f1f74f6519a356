using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The LevelManager is a singleton for handling the level building subsystem at the highest level.
/// </summary>
/// 
public class LevelManager : MonoBehaviour
{
	private const int kRenderBufferExtraSize = 3;
	private bool _isInEditorMode;
	private bool _shouldRender;

	public LevelGridRenderer	GridRenderer;
	public List<LevelPatchGrid> RenderQueue = new List<LevelPatchGrid>();

	#region Public properties
	public bool IsInEditorMode
	{
		get { return _isInEditorMode; }
		set { _isInEditorMode = value; }
	}
	#endregion Public properties


	#region Monobehavior
	private static LevelManager _sharedInstance = null;
	public static LevelManager GetSharedInstance()
	{
		if (_sharedInstance == null)
		{
			_sharedInstance = FindObjectOfType(typeof(LevelManager)) as LevelManager;
		}
		return _sharedInstance;
	}

	void OnEnable()
	{
		_sharedInstance = this;
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (GridRenderer != null && _shouldRender)
		{
		}
	}
	#endregion Monobehavior

	#region LevelManager methods
	/// <summary>
	/// This will kick off the level rendering process
	/// </summary>
	public void StartLevelRendering()
	{
		_shouldRender = true;

		// Load level grids
		if (GridRenderer != null)
		{
			FillRenderQueue(true);
			GridRenderer.GridRenderComplete += HandleGridRenderComplete;
		}
	}

	/// <summary>
	/// This will stop the level rendering process (such as to pause the game)
	/// </summary>
	public void StopLevelRendering()
	{
		_shouldRender = false;
		if (GridRenderer != null)
		{
			GridRenderer.GridRenderComplete -= HandleGridRenderComplete;
		}
	}

	private void FillRenderQueue(bool isOnStartGame = false)
	{
		// In editor mode nothing new is loaded. Only grids already queued are passed on, and an
		// empty queue ends here.
		if (_isInEditorMode)
		{
			if (RenderQueue == null || RenderQueue.Count == 0)
			{
				return;
			}
		}

		if (!_isInEditorMode)
		{
			// Tops the renderer up to its target plus a buffer of three. With NumGridsToRender 2
			// and one grid already queued, 2 + 3 - 1 = 4 grids are requested. Sets are added
			// whole, so the count can drop below zero and more than four grids may load.
			int numGridsToLoad = GridRenderer.NumGridsToRender + kRenderBufferExtraSize - GridRenderer.RenderQueue.Count;
			while (numGridsToLoad > 0)
			{
				List<LevelPatchGrid> patchGrids = LevelGridLoader.GetSharedInstance().GetLevelPatchSetForDifficulty(isOnStartGame);
				if (isOnStartGame)
				{
					// Only the first set requested on game start carries the start flag.
					isOnStartGame = false;
				}
				foreach (LevelPatchGrid grid in patchGrids)
				{
					RenderQueue.Add(grid);
					numGridsToLoad--;
				}
			}
		}

		foreach (LevelPatchGrid grid in RenderQueue)
		{
			GridRenderer.RenderQueue.Add(grid);
		}
		// Cleared after handing over so no grid reaches the renderer twice.
		RenderQueue.Clear();
	}
	#endregion LevelManager methods


	#region LevelGridRenderer delegates
	void HandleGridRenderComplete(object sender, GridRenderCompleteEventArgs e)
	{
		if (!_shouldRender)
		{
			return;
		}

		if (_isInEditorMode)
		{
			// Just put the same grid in the queue since we'll be repeating the grid over and over regardless
			RenderQueue.Add (e.Grid);
			FillRenderQueue ();
		}
		else
		{
			if (GridRenderer.RenderQueue.Count < GridRenderer.NumGridsToRender + kRenderBufferExtraSize)
			{
				FillRenderQueue();
			}
		}
	}
	#endregion
}
