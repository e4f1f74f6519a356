/*
 * Streams a sequence of level grids past a fixed point. Grids wait in RenderQueue, and up to
 * NumGridsToRender of them are built as GameObjects under a container. Each moving frame, Update
 * slides the built grids toward negative z; when one crosses the boundary it is announced, torn
 * down and replaced from the queue. Cell objects are taken from LevelRendererPool and returned to
 * it on teardown, and animatable objects are tracked in a dictionary and stepped along their paths
 * every moving frame. The renderer also tracks which grid, row and distance into that row lies at
 * the player, which the turn, cell lookup and bounds queries rely on; StartRender must run after
 * RenderQueue is filled, and StopRender tears everything down again.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelGridRenderer : MonoBehaviour
{

	/// <summary>
	/// Raised from UpdateGridMovement when a grid passes behind the boundary. It fires before the
	/// grid's objects are cleared, so handlers can still reach its cells.
	/// </summary>
	public event System.EventHandler<GridRenderCompleteEventArgs> GridRenderComplete;
	
	/// <summary>
	/// At this rate a full 90-degree turn takes nine seconds of frames.
	/// </summary>
	private const float kGridRotationRateDegsPerSec = 10f;

	// Grid container and positioning

	private GameObject _gridContainerGameObject;
	/// <summary>
	/// Gates Update: turning, forward movement and object animation all stand still while this is
	/// false.
	/// </summary>
	public bool ShouldGridMove = false;
	/// <summary>
	/// Starting row for the player cell. StartRender clamps it to the last row when the first grid
	/// has fewer rows than this.
	/// </summary>
	private int _playerCellInitialOffset = 0;
	/// <summary>
	/// Index into _currentRenderQueue of the grid under the player. It drops by one whenever a grid
	/// is retired, so it keeps naming the same grid, and it can go negative.
	/// </summary>
	private int _playerCellGridIndex = 0;
	private int _playerCellGridRowIndex = 0;
	/// <summary>
	/// Distance travelled into the player's current row since that row was entered, in the same
	/// units as RowHeight.
	/// </summary>
	private float _playerCellMovementOffset = 0;
	/// <summary>
	/// Turn flags. If both are set, UpdateGridTurn turns left.
	/// </summary>
	private bool _isTurningRight = false;
	private bool _isTurningLeft = false;
	/// <summary>
	/// Degrees turned so far in the current turn, capped at 90.
	/// </summary>
	private float _currentTurnAngle = 0f;

	/// <summary>
	/// A grid is retired once its back edge is more than this distance behind the container origin
	/// on z.
	/// </summary>
	public float BoundaryDistance = 10f;

	/// <summary>
	/// Grids waiting to be built; FillCurrentRenderQueue takes them from the front.
	/// </summary>
	public List<LevelPatchGrid> RenderQueue = new List<LevelPatchGrid>();
	
	/// <summary>
	/// For each built grid, its cell containers indexed [row][column]. The parent of cell [0][0] is
	/// the grid's own GameObject, which is moved and rotated as a whole.
	/// </summary>
	private Dictionary<LevelPatchGrid, List<List<GameObject>>> _queueGridCells = new Dictionary<LevelPatchGrid, List<List<GameObject>>>();
	/// <summary>
	/// Keyed by the LevelObject data, so each clone made for a container object gets its own
	/// progress entry.
	/// </summary>
	private Dictionary<LevelObject, LevelObjectAnimationStats> _levelObjectAnimationStats = new Dictionary<LevelObject, LevelObjectAnimationStats>();
	private List<LevelPatchGrid> _currentRenderQueue = new List<LevelPatchGrid>();
	/// <summary>
	/// Grids that have crossed the boundary, in retirement order; only StopRender empties it.
	/// </summary>
	private List<LevelPatchGrid> _completedRenderQueue = new List<LevelPatchGrid>();

	/// <summary>
	/// Upper limit on how many grids exist as GameObjects at the same time.
	/// </summary>
	private int _numGridsToRender = 3;
	public float GridMovementSpeed = 75f;
	
	#region Singleton

	// Singleton

	private static LevelGridRenderer _sharedInstance = null;
	
	/// <summary>
	/// Finds an instance in the scene when none has registered. OnEnable overrides this, so the
	/// most recently enabled renderer becomes the shared one.
	/// </summary>
	public static LevelGridRenderer GetSharedInstance()
	{
		if (_sharedInstance == null)
			_sharedInstance = Object.FindObjectOfType(typeof(LevelGridRenderer)) as LevelGridRenderer;
		
		return _sharedInstance;
	}
	
	void OnEnable()
	{
		_sharedInstance = this;
	}
	
	#endregion

	void Start()
	{
		// Inactive children are included so a disabled container is still found. If several
		// children match, the last one listed wins; when none matches, StartRender creates the
		// container.
		Transform[] componentTransforms = GetComponentsInChildren<Transform>(true);
		foreach (Transform componentTransform in componentTransforms)
		{
			if (componentTransform.name == "GridContainer")
			{
				_gridContainerGameObject = componentTransform.gameObject;
			}
		}
	}

	public void Update()
	{
		if (ShouldGridMove)
		{
			UpdateGridMovement();
			UpdateLevelObjectAnimation();
		}
	}

	public void StartMoving()
	{
		ShouldGridMove = true;
	}

	public void StopMoving()
	{
		ShouldGridMove = false;
	}

	/// <summary>
	/// Starting a turn resets the angle. While a turn runs, UpdateGridMovement only rotates, so
	/// forward movement and row tracking pause until the turn finishes.
	/// </summary>
	public void TurnRight()
	{
		_isTurningRight = true;
		_currentTurnAngle = 0f;
	}

	public void TurnLeft()
	{
		_isTurningLeft = true;
		_currentTurnAngle = 0f;
	}

	/// <summary>
	/// Stops movement and pauses every LevelObjectBehaviour under the cells of the built grids.
	/// GetComponentsInChildren without arguments includes the cell itself but skips inactive
	/// objects.
	/// </summary>
	public void PauseLevel()
	{
		ShouldGridMove = false;
		foreach (LevelPatchGrid grid in _currentRenderQueue)
		{
			List<List<GameObject>> cellRows = _queueGridCells[grid];

			foreach (List<GameObject> cols in cellRows)
			{
				foreach (GameObject cell in cols)
				{
					Transform[] cellObjects = cell.transform.GetComponentsInChildren<Transform>();

					foreach (Transform cellObject in cellObjects)
					{
						LevelObjectBehaviour lob = cellObject.GetComponent<LevelObjectBehaviour>();

						if (lob != null)
						{
							lob.Pause();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Mirror of PauseLevel: restarts movement and resumes the same set of behaviours.
	/// </summary>
	public void ResumeLevel()
	{
		ShouldGridMove = true;
		foreach (LevelPatchGrid grid in _currentRenderQueue)
		{
			List<List<GameObject>> cellRows = _queueGridCells[grid];
			
			foreach (List<GameObject> cols in cellRows)
			{
				foreach (GameObject cell in cols)
				{
					Transform[] cellObjects = cell.transform.GetComponentsInChildren<Transform>();
					
					foreach (Transform cellObject in cellObjects)
					{
						LevelObjectBehaviour lob = cellObject.GetComponent<LevelObjectBehaviour>();
						
						if (lob != null)
						{
							lob.Resume();
						}
					}
				}
			}
		}
	}

	// Render logic

	public int NumGridsToRender
	{
		get { return _numGridsToRender; }
		set { _numGridsToRender = value; }
	}

	/// <summary>
	/// RenderQueue must hold at least one grid, because the first built grid is read right after
	/// filling. Player tracking restarts at the first grid and the initial row offset; for example,
	/// an offset of 5 on a three-row grid becomes row 2.
	/// </summary>
	public void StartRender()
	{
		if (_gridContainerGameObject == null)
		{
			_gridContainerGameObject = new GameObject("GridContainer");
			_gridContainerGameObject.transform.parent = transform;
			_gridContainerGameObject.transform.localPosition = Vector3.zero;
		}
		
		FillCurrentRenderQueue();

		_playerCellGridIndex = 0;
		_playerCellGridRowIndex = _playerCellInitialOffset;
		_playerCellMovementOffset = 0f;

		if (_currentRenderQueue[0].NumRows <= _playerCellInitialOffset)
		{
			_playerCellGridRowIndex = _currentRenderQueue[0].NumRows - 1;
		}
	}
	
	/// <summary>
	/// Tears down every built grid and empties all queues and animation state. ShouldGridMove is
	/// left as it is.
	/// </summary>
	public void StopRender()
	{
		foreach (LevelPatchGrid grid in _currentRenderQueue)
		{	
			ClearGrid(grid);
		}
		
		_currentRenderQueue.Clear();
		
		RenderQueue.Clear();
		_completedRenderQueue.Clear();

		_levelObjectAnimationStats.Clear();
	}

	public List<LevelPatchGrid> CurrentRenderQueue
	{
		get { return _currentRenderQueue; }
	}

	/// <summary>
	/// Returns the grid's parent GameObject (the parent of cell [0][0]). It returns null when the
	/// grid has not been built or has already been cleared.
	/// </summary>
	public GameObject GetCellContainer(LevelPatchGrid grid)
	{
		GameObject gridContainer = null;
		
		if(_queueGridCells.ContainsKey(grid))
		{
			List<List<GameObject>> gridRows = _queueGridCells[grid];
			return gridRows[0][0].transform.parent.gameObject;
		}

		return null;
	}

	#region Update methods

	/// <summary>
	/// Each grid parent moves toward negative z by GridMovementSpeed * deltaTime, and the same
	/// distance is added to the player's row offset. For example, a speed of 75 with a 0.02 s frame
	/// moves everything 1.5 units.
	/// </summary>
	private void UpdateGridMovement()
	{
		if (!ShouldGridMove)
			return;

		// If we're turning, do that every frame.
		if (_isTurningRight || _isTurningLeft)
		{
			UpdateGridTurn();
			return;
		}
		
		// store grids to render next frame
		List<LevelPatchGrid> gridsToRemove = new List<LevelPatchGrid>();
		
		// Crossed grids are collected and removed after this loop because the queue cannot be
		// changed while it is being iterated.
		foreach(LevelPatchGrid grid in _currentRenderQueue)
		{
			GameObject currentCellContainer = _queueGridCells[grid][0][0].transform.parent.gameObject;
			
			Vector3 cellContainerPos = currentCellContainer.transform.localPosition;
			cellContainerPos.z -= GridMovementSpeed * Time.deltaTime;
			
			currentCellContainer.transform.localPosition = cellContainerPos;
			
			if(HasGridCrossedBoundary(grid))
			{
				gridsToRemove.Add(grid);
			}
		}

		_playerCellMovementOffset += GridMovementSpeed * Time.deltaTime;

		// Each removal lowers _playerCellGridIndex by one. This keeps it on the same grid whenever
		// the removed grid sat before it in the queue.
		foreach(LevelPatchGrid grid in gridsToRemove)
		{
			OnGridRenderComplete(new GridRenderCompleteEventArgs { Grid = grid });
			
			_completedRenderQueue.Add(grid);
			_currentRenderQueue.Remove(grid);
			_playerCellGridIndex--;
			
			// clear out level
			ClearGrid(grid);
		}
		
		// Refilling keeps NumGridsToRender grids built. New grids are placed directly behind the
		// last remaining one by GetGridDepthOffset.
		if(_currentRenderQueue.Count < _numGridsToRender)
		{
			FillCurrentRenderQueue();
		}
		
		// Movement stops for good once nothing is built and nothing is waiting; otherwise the
		// player row is advanced by the distance just moved.
		if(_currentRenderQueue.Count == 0 && RenderQueue.Count == 0)
		{
			StopMoving();
		}
		else
		{
			// Now check to see if the player grid cell movement index needs to be changed
			AdvanceCurrentPlayerCellIfRequired();
		}
	}

	/// <summary>
	/// The check at the top ends the turn on the frame after 90 degrees is reached. Each step is
	/// clamped so the total lands on exactly 90: at 0.5 s per frame a step is 5 degrees, so from 88
	/// the last step is 2.
	/// </summary>
	private void UpdateGridTurn()
	{
		if (_currentTurnAngle >= 90f)
		{
			_isTurningRight = false;
			_isTurningLeft = false;
			return;
		}

		int direction = _isTurningLeft ? 1 : -1;
		float angle = Mathf.Min(kGridRotationRateDegsPerSec * Time.deltaTime, 90f - _currentTurnAngle);
		_currentTurnAngle += angle;

		// The pivot is the world position of the middle-column cell in the player's row, so the
		// player stays fixed while the grids swing around it.
		LevelPatchGrid currentGrid = _currentRenderQueue[_playerCellGridIndex];
		GameObject currentCellContainer = _queueGridCells[currentGrid][_playerCellGridRowIndex][currentGrid.NumCols/2];

		foreach (LevelPatchGrid grid in _currentRenderQueue)
		{
			GameObject cellContainer = _queueGridCells[grid][0][0].transform.parent.gameObject;
			// Every built grid rotates about the same world point. This keeps the grids joined end
			// to end; a positive angle about Vector3.up turns left.
			cellContainer.transform.RotateAround(currentCellContainer.transform.position, Vector3.up, angle * direction);
		}
	}

	/// <summary>
	/// Advances the current player cell if required.
	/// Loops in case we end up at multiple cells from one frame to another.
	/// </summary>
	private void AdvanceCurrentPlayerCellIfRequired() {
		// Converts the accumulated offset into row steps. For example, with 10-unit rows and an
		// offset of 23, one call steps a row and leaves 13; the recursive call steps again and
		// leaves 3; the next call stops because 3 is less than 10.
		if (_playerCellGridIndex < 0)
			return;

		if (_currentRenderQueue == null || _currentRenderQueue.Count <= _playerCellGridIndex)
			return;

		LevelPatchGrid currentGrid = _currentRenderQueue[_playerCellGridIndex];
		float currentRowHeight = currentGrid.RowDefinitions[_playerCellGridRowIndex].RowHeight;

		if (_playerCellMovementOffset >= currentRowHeight) {
			_playerCellMovementOffset -= currentRowHeight;
			_playerCellGridRowIndex++;
			
			// Passing the last row moves the player to row 0 of the next grid in the queue; that
			// index may exceed the queue until it is refilled, which the range check above guards.
			if (_playerCellGridRowIndex >= currentGrid.NumRows) {
				_playerCellGridRowIndex = 0;
				_playerCellGridIndex++;
			}
			
			// Each call advances at most one row, so the recursion is what lets one long frame
			// cross several rows or grids.
			if (_playerCellMovementOffset > 0) {
				AdvanceCurrentPlayerCellIfRequired();
			}
		}
	}

	public bool CanTurnLeft(Vector3 playerPosition)
	{
		LevelPatchCell playerCell = GetPlayerCell(playerPosition);
		return playerCell != null && playerCell.CanTurnLeft;
	}

	public bool CanTurnRight(Vector3 playerPosition)
	{
		LevelPatchCell playerCell = GetPlayerCell(playerPosition);
		return playerCell != null && playerCell.CanTurnRight;
	}

	/// <summary>
	/// Walks the columns of the player's row left to right and picks the first column whose right
	/// edge is at or past the player's x. With columns centred at -2 and 1 and widths 2 and 4, an x
	/// of -0.5 falls past -1 and so lands in column 1.
	/// </summary>
	public LevelPatchCell GetPlayerCell(Vector3 playerPosition) {
		if (_playerCellGridIndex < 0)
			return null;

		if (_currentRenderQueue == null || _currentRenderQueue.Count <= _playerCellGridIndex)
			return null;

		LevelPatchGrid currentGrid = _currentRenderQueue[_playerCellGridIndex];

		if (!_queueGridCells.ContainsKey(currentGrid))
			return null;

		int colIndex = 0;
		List<GameObject> cols = _queueGridCells[currentGrid][_playerCellGridRowIndex];

		foreach (GameObject col in cols)
		{
			Vector3 colPosition = col.transform.position;
			float colWidth = currentGrid.ColDefinitions[colIndex].ColWidth;
			// Right edge of the column, from its world centre plus half its width.
			float colEndX = colPosition.x + (colWidth / 2);
		
			if (playerPosition.x <= colEndX)
			{
				break;
			}

			colIndex++;
		}
		
		// If the player is right of every column, colIndex equals NumCols when it is passed to
		// GetCell.
		return currentGrid.GetCell(_playerCellGridRowIndex, colIndex);
	}

	public void GetPlayerGridPosition(out LevelPatchGrid grid, out int rowIndex) {
		// The grid is null when the tracked index lies outside the built queue; the row index is
		// returned unchanged either way.
		grid = _playerCellGridIndex < 0 || _playerCellGridIndex >= _currentRenderQueue.Count ? null : _currentRenderQueue[_playerCellGridIndex];
		rowIndex = _playerCellGridRowIndex;
	}

	/// <summary>
	/// Bounds are always computed for the middle column of the player's row. Horizontal bounds span
	/// the cell width on x; vertical bounds run from the cell's y up a fixed 100 units. Both are
	/// then narrowed by fractions taken from the cell or grid.
	/// </summary>
	public void GetPlayerBounds(out Vector2 horizontalBounds, out Vector2 verticalBounds, Vector3 playerPosition) {
		LevelPatchGrid currentGrid;
		int row;
		GetPlayerGridPosition(out currentGrid, out row);
		int col = currentGrid != null ? currentGrid.NumCols / 2 : 0;
		float height = 100.0f;

		if (currentGrid != null) {
			LevelPatchCell currentCell = currentGrid.GetCell(row, col);
			float cellWidth = currentGrid.ColDefinitions[col].ColWidth;
			float cellHeight = currentGrid.RowDefinitions[row].RowHeight;
			GameObject currentCellObject = GetCellGameObject(currentGrid, row, currentGrid.NumCols / 2);

			// Cells with custom bounds use per-depth entries; all other cells use the grid's
			// single default entry.
			if (currentCell.HasCustomBounds && currentCell.CellBounds.Count > 0) {
				// Set up initial base bounds from cell transform.
				horizontalBounds.x = currentCellObject.transform.position.x - (cellWidth / 2f);
				horizontalBounds.y = currentCellObject.transform.position.x + (cellWidth / 2f);
				verticalBounds.x = currentCellObject.transform.position.y;
				verticalBounds.y = currentCellObject.transform.position.y + height;

				// Now refine these bounds for the current depth using the cells bounds info.
				Vector2 depthBounds;
				// Each entry covers part of the cell's depth, trimmed by fractions from the front
				// and back. For example, a cell at z 50 with height 10 spans 45 to 55, and
				// DepthBounds of (0.2, 0.5) narrows that to 47 to 50.
				for (int i = 0; i < currentCell.CellBounds.Count; i++) {
					depthBounds.x = currentCellObject.transform.position.z - (cellHeight / 2f);
					depthBounds.y = currentCellObject.transform.position.z + (cellHeight / 2f);
					depthBounds.x = depthBounds.x + (cellHeight * currentCell.CellBounds[i].DepthBounds.x);
					depthBounds.y = depthBounds.y - (cellHeight * currentCell.CellBounds[i].DepthBounds.y);

					// Bounds are narrowed by fractions of the cell width or of the height. For
					// example, a cell at x 0 and width 4 starts at [-2, 2], and HorizontalBounds
					// of (0.25, 0.25) gives [-1, 1]. Several matching entries narrow the bounds
					// again in turn.
					if (playerPosition.z >= depthBounds.x && playerPosition.z <= depthBounds.y) {
						// Adjust bounds x/y directions according to horizontal/vertical bounds percentages.
						horizontalBounds.x = horizontalBounds.x + (cellWidth * currentCell.CellBounds[i].HorizontalBounds.x);
						horizontalBounds.y = horizontalBounds.y - (cellWidth * currentCell.CellBounds[i].HorizontalBounds.y);
						verticalBounds.x = verticalBounds.x + (height * currentCell.CellBounds[i].VerticalBounds.x);
						verticalBounds.y = verticalBounds.y - (height * currentCell.CellBounds[i].VerticalBounds.y);
					}
				}
			} else {
				// Set up base bounds from cell transform.
				horizontalBounds.x = currentCellObject.transform.position.x - (cellWidth / 2f);
				horizontalBounds.y = currentCellObject.transform.position.x + (cellWidth / 2f);
				verticalBounds.x = currentCellObject.transform.position.y;
				verticalBounds.y = currentCellObject.transform.position.y + height;

				// Now refine these bounds for the current cell using the grids default bounds info.
				horizontalBounds.x = horizontalBounds.x + (cellWidth * currentGrid.DefaultCellBounds.HorizontalBounds.x);
				horizontalBounds.y = horizontalBounds.y - (cellWidth * currentGrid.DefaultCellBounds.HorizontalBounds.y);
				verticalBounds.x = verticalBounds.x + (height * currentGrid.DefaultCellBounds.VerticalBounds.x);
				verticalBounds.y = verticalBounds.y - (height * currentGrid.DefaultCellBounds.VerticalBounds.y);
			}
		} else {
			// With no player grid, both bounds collapse to zero.
			horizontalBounds = Vector2.zero;
			verticalBounds = Vector2.zero;
		}
	}

	public void SetSpeed(float speed)
	{
		// The grid moves at 90 percent of the given speed; for example, 100 becomes 90.
		GridMovementSpeed = speed * 0.9f;
	}

	/// <summary>
	/// Only animatable objects are stepped. Because this runs from Update only while moving, all
	/// path animation freezes when the level is paused.
	/// </summary>
	private void UpdateLevelObjectAnimation()
	{
		if ((_levelObjectAnimationStats == null) || (_levelObjectAnimationStats.Count == 0))
			return;
		
		foreach (LevelObject levelObject in _levelObjectAnimationStats.Keys)
		{
			if (!levelObject.IsAnimatable)
				continue;
			
			UpdateObjectAnimation(levelObject);
		}
	}
	
	void StopAnimation(LevelObject levelObject)
	{
		if(_levelObjectAnimationStats.ContainsKey(levelObject))
		{
			_levelObjectAnimationStats.Remove(levelObject);
		}
	}

	/// <summary>
	/// Paths with fewer than two points are not animated. For example, points (0,0,0), (3,4,0) and
	/// (3,4,5) store segment distances of 5 and 5 on the first two points and a total of 10.
	/// </summary>
	private void InitialiseObjectAnimation(LevelObject levelObject, Transform objectTransform)
	{
		if ((levelObject.ObjectAnimation == null) || (levelObject.ObjectAnimation.AnimationPathPoints == null) || (levelObject.ObjectAnimation.AnimationPathPoints.Count < 2))
			return;

		int numPathPoints = levelObject.ObjectAnimation.AnimationPathPoints.Count;
		float totalDistance = 0f;
		Vector3[] animationPoints = new Vector3[numPathPoints];
		for(int i = 0; i < numPathPoints - 1; i++)
		{
			LevelObjectAnimationPathPoint currentPathPoint = levelObject.ObjectAnimation.AnimationPathPoints[i];
			LevelObjectAnimationPathPoint nextPathPoint = levelObject.ObjectAnimation.AnimationPathPoints[i + 1];
			
			// calculate distance between points
			currentPathPoint.Distance = Vector3.Distance(currentPathPoint.AnimationPoint, nextPathPoint.AnimationPoint);
			totalDistance += currentPathPoint.Distance;
			
			animationPoints[i] = currentPathPoint.AnimationPoint;
			// The loop stops one point short, so the last point is copied on the final iteration.
			if(i == (numPathPoints - 2))
				animationPoints[numPathPoints - 1] = nextPathPoint.AnimationPoint;
		}
		levelObject.ObjectAnimation.TotalDistance = totalDistance;
		
		LevelObjectAnimationStats animationStats = new LevelObjectAnimationStats();
		animationStats.CurrentPathPointIndex = 0;
		animationStats.WaitTimeElapsed = 0f;

		animationStats.DistanceCoveredForCurrentPoint = 0f;
		animationStats.DistanceCoveredForPreviousPoints = 0f;
		
		// A delay on the first point holds the object at its start until UpdateObjectAnimation has
		// counted it down.
		if(levelObject.ObjectAnimation.AnimationPathPoints[0].Delay > 0f)
		{
			animationStats.IsWaiting = true;
		}
		else
		{
			animationStats.IsWaiting = false;
		}
		
		animationStats.PathPoints = animationPoints;
		
		animationStats.ObjectTransform = objectTransform;
		animationStats.IsInitialised = true;
		animationStats.IsAnimationCompleted = false;
		
		// Rendering the same LevelObject again replaces its progress rather than adding a second
		// entry.
		if (_levelObjectAnimationStats.ContainsKey(levelObject))
		{
			_levelObjectAnimationStats[levelObject] = animationStats;
		}
		else
		{
			_levelObjectAnimationStats.Add(levelObject, animationStats);
		}
		
		// The first point's named animation plays at once; later points' animations are started by
		// UpdateObjectAnimation as each is reached.
		AnimationControllerBase anim = objectTransform.gameObject.GetComponentInChildren<AnimationControllerBase>();
		if(anim != null && !string.IsNullOrEmpty(levelObject.ObjectAnimation.AnimationPathPoints[0].AnimationName))
		{
			anim.PlayAnimation(levelObject.ObjectAnimation.AnimationPathPoints[0].AnimationName);
		}
	}

	/// <summary>
	/// Each frame either counts down the current point's delay or moves along the current segment
	/// at that point's velocity. The distance covered is then turned into a fraction of the total
	/// path, which iTween maps to a position on the curve through the stored points.
	/// </summary>
	public void UpdateObjectAnimation(LevelObject levelObject)
	{
		if ((levelObject.ObjectAnimation == null) || (levelObject.ObjectAnimation.AnimationPathPoints == null) || (levelObject.ObjectAnimation.AnimationPathPoints.Count < 2))
			return;

		if (!_levelObjectAnimationStats.ContainsKey(levelObject))
		{
			return;
		}

		if (levelObject.ObjectAnimation.TotalDistance <= 0f)
		{
			return;
		}
		
		LevelObjectAnimationStats animationStats = _levelObjectAnimationStats[levelObject];

		if(!animationStats.IsInitialised)
		{
			return;
		}

		if(animationStats.IsAnimationCompleted)
		{
			return;
		}
		
		// Reading the current point before the wait check means a delay belongs to the point the
		// object has just reached.
		LevelObjectAnimationPathPoint currentPathPoint = levelObject.ObjectAnimation.AnimationPathPoints[animationStats.CurrentPathPointIndex];
		
		if(animationStats.IsWaiting)
		{
			animationStats.WaitTimeElapsed += Time.deltaTime;
			
			if(animationStats.WaitTimeElapsed >= currentPathPoint.Delay)
			{
				animationStats.IsWaiting = false;
				animationStats.WaitTimeElapsed = 0f;
			}
		}
		else
		{
			// Increment the total distance.
			animationStats.DistanceCoveredForCurrentPoint += (currentPathPoint.Velocity * Time.deltaTime);

			// When a segment is finished, any overshoot past its end is dropped as the per-segment
			// counter resets to zero.
			if (animationStats.DistanceCoveredForCurrentPoint >= currentPathPoint.Distance) {
				animationStats.DistanceCoveredForPreviousPoints += currentPathPoint.Distance;
				animationStats.DistanceCoveredForCurrentPoint = 0f;
				animationStats.CurrentPathPointIndex++;
				
				// Past the last point, a looping path restarts from point 0 with its progress
				// reset; otherwise the object stops where it is and is never updated again.
				if (animationStats.CurrentPathPointIndex >= levelObject.ObjectAnimation.AnimationPathPoints.Count) {
					if (levelObject.ObjectAnimation.Loop) {
						animationStats.CurrentPathPointIndex = 0;
						animationStats.DistanceCoveredForPreviousPoints = 0f;
					} else {
						animationStats.IsAnimationCompleted = true;
						return;
					}
				}
				
				animationStats.WaitTimeElapsed = 0f;
				if (levelObject.ObjectAnimation.AnimationPathPoints[animationStats.CurrentPathPointIndex].Delay > 0f)
				{
					animationStats.IsWaiting = true;
				}
				else
				{
					animationStats.IsWaiting = false;
				}
								
				AnimationControllerBase anim = animationStats.ObjectTransform.gameObject.GetComponentInChildren<AnimationControllerBase>();
				if(anim != null && !string.IsNullOrEmpty(levelObject.ObjectAnimation.AnimationPathPoints[animationStats.CurrentPathPointIndex].AnimationName))
				{
					anim.PlayAnimation(levelObject.ObjectAnimation.AnimationPathPoints[animationStats.CurrentPathPointIndex].AnimationName);
				}
			}

			// The fraction of the whole path covered. For example, a total of 10 with 5 covered in
			// earlier segments and 2.5 in the current one gives t = 0.75.
			float t = (animationStats.DistanceCoveredForPreviousPoints +
			           animationStats.DistanceCoveredForCurrentPoint) / levelObject.ObjectAnimation.TotalDistance;
			
			t = Mathf.Clamp01(t);
			
			// now get point on path
			Vector3 pathPoint = iTween.PointOnPath(animationStats.PathPoints, t);		

			// Path points are in the parent's local space, so the position is assigned locally.
			animationStats.ObjectTransform.localPosition = pathPoint;
			
			if(levelObject.ObjectAnimation.OrientToPath)
			{
				// Looks a small step ahead along the path; near the end, where t + 0.01 exceeds 1,
				// the previous orientation is kept.
				t += 0.01f;
				if(t <= 1f)
				{
					Vector3 lookAtPathPoint = iTween.PointOnPath(animationStats.PathPoints, t);
					// LookAt needs a world point, so the local path point is converted through the
					// parent.
					lookAtPathPoint = animationStats.ObjectTransform.parent.TransformPoint(lookAtPathPoint);
					animationStats.ObjectTransform.LookAt(lookAtPathPoint);
				}
			}
		}
	}

	#endregion
	
	#region Render Queue
	
	/// <summary>
	/// Fills the current render queue from the main render queue.
	/// </summary>
	private void FillCurrentRenderQueue()
	{
		// Grids are built in queue order. Each is added to _currentRenderQueue before RenderGrid,
		// so GetGridDepthOffset can find the grid in front of it.
		int numgrids = _currentRenderQueue.Count;
		while(RenderQueue.Count > 0 && numgrids < _numGridsToRender)
		{
			LevelPatchGrid currentGrid = RenderQueue[0];
			_currentRenderQueue.Add(currentGrid);
			RenderQueue.RemoveAt(0);
			numgrids++;
			
			RenderGrid(currentGrid);
		}
	}
	
	#endregion

	#region GameObject rendering

	/// <summary>
	/// Clears the grid's GameObjects from the scene.
	/// </summary>
	/// <param name="grid">The grid for which to remove GameObjects.</param>
	private void ClearGrid(LevelPatchGrid grid)
	{
		// A grid that was never built or is already cleared is ignored.
		LevelRendererPool lvrp = LevelRendererPool.GetSharedInstance();

		if(!_queueGridCells.ContainsKey(grid))
		{
			return;
		}
		
		List<List<GameObject>> gridRows = _queueGridCells[grid];
		
		GameObject gridContainer = gridRows[0][0].transform.parent.gameObject;

		foreach(List<GameObject> cols in gridRows)
		{
			foreach(GameObject cell in cols)
			{
				Transform[] cellObjects = cell.transform.GetComponentsInChildren<Transform>();

				foreach (Transform cellObject in cellObjects)
				{
					LevelObjectBehaviour lob = cellObject.GetComponent<LevelObjectBehaviour>();
					
					if(lob != null)
					{
						// Each behaviour is reset and returned to the pool, and its animation
						// entry is dropped, so the data object no longer animates.
						lob.ResetComponents();
						
						// Return the instance back to the pool
						lvrp.ReclaimToFreePool(lob);

						// Remove object from animation dictionary
						StopAnimation(lob.LevelObjectData);
					}
				}
				
				// DestroyImmediate removes the cell within this frame rather than at the end of
				// it.
				GameObject.DestroyImmediate(cell);
			}
		}
		
		// Once the dictionary entry is gone, GetCellContainer and GetCellGameObject return null
		// for this grid.
		gridRows.Clear();
		
		// Remove grid from queue dictionary
		_queueGridCells.Remove(grid);
		
		// Delete game objects
		GameObject.DestroyImmediate(gridContainer);
		
	}

	/// <summary>
	/// Get the absolute grid size.
	/// </summary>
	/// <param name="grid">Grid.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	public void GetAbsoluteGridSize(LevelPatchGrid grid, out float width, out float height)
	{
		// Width sums the column widths across x; height sums the row heights, which run along z.
		width = 0f;
		height = 0f;
		for (int r = 0; r < grid.NumRows; r++)
		{
			// get row height
			height += grid.RowDefinitions[r].RowHeight;
		}
		
		for (int c = 0; c < grid.NumCols; c++)
		{
			// get col width
			width += grid.ColDefinitions[c].ColWidth;
		}
	} 

	public Vector3 GridSpaceToWorldSpace(Vector3 position)
	{
		// Needs the container, which Start finds or StartRender creates.
		Transform trans = _gridContainerGameObject.transform;
		return trans.TransformPoint(position);
	}

	public Vector3[] GridSpaceToWorldSpace(Vector3[] positions) {
		Transform trans = _gridContainerGameObject.transform;
		// The input array is converted in place, and that same array is returned.
		Vector3[] worldSpacePositions = positions;

		for (int i = 0; i < worldSpacePositions.Length; i++) {
			worldSpacePositions[i] = trans.TransformPoint(worldSpacePositions[i]);
		}

		return worldSpacePositions;
	}

	/// <summary>
	/// Renders the grid's gameobjects into the world.
	/// </summary>
	/// <param name="grid">Grid.</param>
	private void RenderGrid(LevelPatchGrid grid)
	{
		// Cells are laid out from x = -width/2, with rows stacked along z. For example, columns 2
		// and 4 wide give a total of 6, so the column centres are -2 and 1; 10-unit rows have
		// centres at z 5, 15 and so on.
		LevelRendererPool lvrp = LevelRendererPool.GetSharedInstance();
		List<List<GameObject>> gridCols = new List<List<GameObject>>();

		float gridHeight, gridWidth;
		GetAbsoluteGridSize(grid, out gridWidth, out gridHeight);
		
		Vector3 gridCenter = Vector3.zero;
		Vector3 startPosition = gridCenter - new Vector3(gridWidth/2f, 0, 0);
		Vector3 renderPosition = startPosition;

		// Create a parent game object to house the next grid.
		GameObject gridParentObject = new GameObject("grid");
		gridParentObject.transform.parent = _gridContainerGameObject.transform;
		// The grid's parent is placed right behind the previous built grid, or at its own current
		// depth if it is first.
		gridParentObject.transform.localPosition = new Vector3(0, 0, GetGridDepthOffset(grid));
		gridParentObject.transform.localRotation = Quaternion.Euler(0, 0, 0);

		for (int r = 0; r < grid.NumRows; r++)
		{
			renderPosition.x = startPosition.x;
			
			// get row height
			float rHeight = grid.RowDefinitions[r].RowHeight; 
			
			List<GameObject> cols = new List<GameObject>();
			
			// start loop to render columns
			for (int c = 0; c < grid.NumCols; c++)
			{
				// get col width
				float cWidth = grid.ColDefinitions[c].ColWidth;
				
				// add cWidth/2 because renderPosition is set to the start of the cell rather than center
				Vector3 cellCenterPosition = new Vector3(renderPosition.x + cWidth/2, renderPosition.y, renderPosition.z + rHeight/2);

				GameObject cellContainer = new GameObject(string.Format("cell_r{0}_c{1}",r,c));
				cellContainer.transform.parent = gridParentObject.transform;
				cellContainer.transform.localPosition = cellCenterPosition;
				cellContainer.transform.localRotation = Quaternion.Euler(0, 0, 0);
				
				// add game objects as children of the cell container
				LevelPatchCell cell = grid.GetCell(r, c);
				// Objects are named by their position in the cell's LevelObjects list, which
				// GetLevelObject relies on.
				int objectIndex = 0;

				foreach (LevelObject levelObject in cell.LevelObjects)
				{
					// Do we have a container object?
					if (levelObject.IsContainer && levelObject.ObjectLayout != null)
					{
						// A container expands into several clones, either a fixed number or a
						// random count.
						int numObjects = levelObject.ObjectLayout.FixedCount;

						if (levelObject.ObjectLayout.RandomizeCount)
						{
							numObjects = Random.Range(levelObject.ObjectLayout.RandomCountStart, levelObject.ObjectLayout.RandomCountEnd);
						}

						// Calculate our angle delta.
						float deltaAngle = 360.0f;
						// deltaAngle only affects the two sine layouts.
						if (numObjects > 1)
							deltaAngle = (levelObject.ObjectLayout.NumberOfPeriods / (numObjects - 1)) * 360.0f;


						// Ok now we have a container object - lets create our number of objects
						for (int count = 0; count < numObjects; count++)
						{
							// Clone the levelobject
							LevelObject loClone = levelObject.Clone();
							loClone.IsContainer = false;
							loClone.ObjectLayout = null;

							// Depending on the layout requested - adjust the local position.
							switch(levelObject.ObjectLayout.LayoutStyle)
							{
							// Clones are spaced Distance apart along the container's forward axis,
							// starting at its own position.
							case LevelObjectLayoutStyle.Straight:
									float distance = count * levelObject.ObjectLayout.Distance; // Forwards
									loClone.LocalPosition = levelObject.LocalPosition + (Vector3.forward * distance);
								break;
							case LevelObjectLayoutStyle.SineWaveSideways:
									float distanceForwards = count * levelObject.ObjectLayout.Distance; // Forwards
									// With a deltaAngle of 90, clones 0 to 4 get offsets of 0,
									// Span, 0, -Span and 0 sideways.
									float distanceSideways = Mathf.Sin(Mathf.Deg2Rad * deltaAngle * count) * levelObject.ObjectLayout.Span; // Sideways
									loClone.LocalPosition = levelObject.LocalPosition + (Vector3.forward * distanceForwards) + (Vector3.right * distanceSideways);
								break;
							case LevelObjectLayoutStyle.SineWaveUpDown:
									float distanceForwardsUD = count * levelObject.ObjectLayout.Distance; // Forwards
									float distanceSidewaysUD = Mathf.Sin(Mathf.Deg2Rad * deltaAngle * count) * levelObject.ObjectLayout.Span; // Sideways
									loClone.LocalPosition = levelObject.LocalPosition + (Vector3.forward * distanceForwardsUD) + (Vector3.up * distanceSidewaysUD);
								break;
							}

							// render game object instance
							LevelObjectBehaviour lob = lvrp.GetFromFreePool(loClone.ObjectType, 1)[0];
							
							lob.LevelObjectData = loClone;

							// Only the first clone gets the plain name, so GetLevelObject finds
							// only that one.
							if (count == 0) {
								lob.gameObject.name = "Object_" + objectIndex;
							} else {
								lob.gameObject.name = "Object_" + objectIndex + "_" + count;
							}

							
							// set up the object transform
							lob.transform.parent = cellContainer.transform;
							lob.transform.localPosition = loClone.LocalPosition;
							lob.transform.localRotation = Quaternion.Euler(loClone.LocalRotation);
							lob.transform.localScale = loClone.LocalScale;
							
							lob.ConfigureComponents();

							// if the object is animatable see which animation points we have
							if (loClone.IsAnimatable)
							{
								// Each clone is animated with its own progress entry keyed by that
								// clone.
								InitialiseObjectAnimation(loClone, lob.transform);
							}
						}
					}
					else
					{
						// render game object instance
						LevelObjectBehaviour lob = lvrp.GetFromFreePool(levelObject.ObjectType, 1)[0];

						lob.LevelObjectData = levelObject;

						lob.gameObject.name = "Object_" + objectIndex;

						// set up the object transform
						lob.transform.position = Vector3.zero;
						lob.transform.parent = cellContainer.transform;
						lob.transform.localPosition = levelObject.LocalPosition;
						lob.transform.localRotation = Quaternion.Euler(levelObject.LocalRotation);
						lob.transform.localScale = levelObject.LocalScale;
						
						lob.ConfigureComponents();
						
						// if the object is animatable see which animation points we have
						if(levelObject.IsAnimatable)
						{
							InitialiseObjectAnimation(levelObject, lob.transform);
						}
					}
					objectIndex++;
				}
				
				cols.Add(cellContainer);
				
				// move to next column along
				renderPosition.x += cWidth;
			}
			
			gridCols.Add(cols);
			
			// move to next row
			renderPosition.z += rHeight;
		}
		
		// Stored only after all cells exist, replacing any earlier entry for the same grid.
		_queueGridCells[grid] = gridCols;
	}
	
	/// <summary>
	/// Finds an object by the names RenderGrid gives it. It returns null when the grid, cell or
	/// object is missing, and matches only the first clone of a container.
	/// </summary>
	public GameObject GetLevelObject(LevelPatchGrid grid, int row, int col, int objectIndex)
	{
		GameObject obj = null;

		string cellName = string.Format("cell_r{0}_c{1}",row,col);
		string objectName = "Object_" + objectIndex;

		GameObject gridContainer = GetCellContainer(grid);
		if(gridContainer != null)
		{
			Transform cellTransform = gridContainer.transform.FindChild(cellName);
			
			if(cellTransform != null)
			{
				Transform objTransform = cellTransform.FindChild(objectName);
				
				if(objTransform != null)
				{
					obj = objTransform.gameObject;
				}
			}
		}

		return obj;
	}

	/// <summary>
	/// Returns null when the grid is not built; otherwise it looks the cell up by name in the
	/// grid's parent.
	/// </summary>
	public GameObject GetCellGameObject(LevelPatchGrid grid, int row, int col)
	{
		GameObject obj = null;
		
		string cellName = string.Format("cell_r{0}_c{1}",row,col);

		GameObject gridContainer = GetCellContainer(grid);
		if(gridContainer != null)
		{
			Transform cellTransform = gridContainer.transform.FindChild(cellName);
			obj = cellTransform.gameObject;
		}

		return obj;
	}

	#endregion

	#region Grid movement and boundaries

	/// <summary>
	/// Determines whether a grid has cross boundary the specified grid.
	/// </summary>
	/// <returns><c>true</c> if the grid has crossed boundary; otherwise, <c>false</c>.</returns>
	/// <param name="grid">Grid.</param>
	private bool HasGridCrossedBoundary(LevelPatchGrid grid)
	{
		// The back edge is the last row's local centre plus the grid parent's z plus half the row
		// height. For example, with a centre of 45, a parent at -61 and a row height of 10, the
		// edge is -11, which is past a BoundaryDistance of 10.
		Vector3 lastChildContainerPos = _queueGridCells[grid][grid.NumRows - 1][0].transform.localPosition;
		
		Transform parentContainerTransform = _queueGridCells[grid][grid.NumRows - 1][0].transform.parent;
		Vector3 parentContainerPos = parentContainerTransform.localPosition;
		
		float gridWidth, gridHeight;
		GetAbsoluteGridSize(grid, out gridWidth, out gridHeight);
		
		float childHeight = grid.RowDefinitions[grid.NumRows - 1].RowHeight;
		
		float backPos = lastChildContainerPos.z + parentContainerPos.z + (childHeight/2);
		if(backPos < -BoundaryDistance)
		{
			return true;
		}
		
		return false;
	}

	public float GetGridDepthOffset(LevelPatchGrid grid)
	{
		// The grid must already be in _currentRenderQueue; when it is not, the offset is 0.
		int gridIndex = -1;
		for (int i = 0; i < _currentRenderQueue.Count; i++)
		{
			if (_currentRenderQueue[i] == grid)
			{
				gridIndex = i;
				break;
			}
		}

		float zPos = 0f;
		if (gridIndex == 0)
		{
			if (_queueGridCells.ContainsKey(grid))
			{
				// The first grid keeps its current depth once built; before that it starts at 0.
				zPos = _queueGridCells[grid][0][0].transform.parent.localPosition.z;
			}
			else
			{
				zPos = 0;
			}
		}
		else if (gridIndex > 0)
		{
			LevelPatchGrid prevGrid = _currentRenderQueue [gridIndex - 1];
			Vector3 prevContainerPos = _queueGridCells [prevGrid] [0] [0].transform.parent.localPosition;
	
			float gridHeight, gridWidth;
			GetAbsoluteGridSize (prevGrid, out gridWidth, out gridHeight);

			float gridDepth = 0f;
			for (int r = 0; r < prevGrid.NumRows; r++) {
				// get row height
				float rHeight = prevGrid.RowDefinitions [r].RowHeight; 
				gridDepth += rHeight;
			}
			// The new grid starts where the previous one ends. For example, a previous grid at z
			// -30 with rows of 10, 20 and 30 gives a depth of 30.
			zPos = (prevContainerPos.z + gridDepth);
		}

		return zPos;
	}
	
	#endregion
	
	#region Events
	
	protected void OnGridRenderComplete(GridRenderCompleteEventArgs args)
	{
		// Raised only when a handler is subscribed.
		if (GridRenderComplete != null)
			GridRenderComplete(this, args);
	}
	
	#endregion
}

/// <summary>
/// Carries the grid that has just crossed the boundary.
/// </summary>
public class GridRenderCompleteEventArgs : System.EventArgs {
	private LevelPatchGrid _grid;
	
	public LevelPatchGrid Grid {
		get { return _grid; }
		set { _grid = value; }
	}
}

/// <summary>
/// Progress of one object along its path. It is a class, so changes made in UpdateObjectAnimation
/// persist in the dictionary without writing the entry back.
/// </summary>
public class LevelObjectAnimationStats
{
	public bool IsInitialised = false;
	public Vector3[] PathPoints;
	public Transform ObjectTransform;
	/// <summary>
	/// Index of the point whose outgoing segment the object is currently travelling.
	/// </summary>
	public int CurrentPathPointIndex;
	public bool IsWaiting;
	public float WaitTimeElapsed;
	public float DistanceCoveredForCurrentPoint;
	/// <summary>
	/// Sum of the completed segment distances. Added to the current segment progress and divided by
	/// the total distance, it gives the path fraction.
	/// </summary>
	public float DistanceCoveredForPreviousPoints;
	public bool IsAnimationCompleted;
}
