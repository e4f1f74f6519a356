/*
 * Models a level patch as a table of rows and columns: per-row heights, per-column widths, and a
 * cell at each row and column that holds spans, turn flags, bounds and level objects. The
 * constructor builds the size lists first and then the cells, so every index below the row and
 * column counts is filled from the start. Clone copies the whole table, including cell contents,
 * into new objects, while CloneStructure copies only the counts and sizes. Cells and bounds each
 * carry their own copy logic as well.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelPatchGrid
{
	/// <summary>
	/// With no size given, each row and column is 100 units.
	/// </summary>
	public LevelPatchGrid (int numRows, int numCols) : this(numRows, numCols, 100.0f)
	{}

	public LevelPatchGrid (int numRows, int numCols, float cellSize)
	{
		_numRows = numRows;
		_numCols = numCols;
		_cellSize = cellSize;

		// The lists must exist before InitTableDefinition and CreateGridCells fill them.
		_rowDefinitions = new List<LevelPatchRowDefinition> ();
		_colDefinitions = new List<LevelPatchColumnDefinition> ();
		_rows = new List<LevelPatchRow>();
		_defaultCellBounds = new LevelPatchCellBounds ();
		
		InitTableDefinition ();
		CreateGridCells ();
	}

	private int									_numRows;
	private int									_numCols;
	private float 								_cellSize;
	private List<LevelPatchRowDefinition> 		_rowDefinitions;
	private List<LevelPatchColumnDefinition> 	_colDefinitions;
	private List<LevelPatchRow>					_rows;
	private LevelPatchCellBounds				_defaultCellBounds;


	// Public properties
	public int NumRows
	{
		get { return _numRows; }
		set { _numRows = value; }
	}

	public int NumCols
	{
		get { return _numCols; }
		set { _numCols = value; }
	}

	public LevelPatchCellBounds DefaultCellBounds
	{
		get { return _defaultCellBounds; }
		set { _defaultCellBounds = value; }
	}

	public List<LevelPatchRowDefinition> RowDefinitions
	{
		get { return _rowDefinitions; }
		set { _rowDefinitions = value; }
	}

	public List<LevelPatchColumnDefinition> ColDefinitions
	{
		get { return _colDefinitions; }
		set { _colDefinitions = value; }
	}
	

	// Public methods

	public LevelPatchCell GetCell (int row, int col)
	{
		// Rows are indexed first, then columns; an index outside the grid throws
		// ArgumentOutOfRangeException from the list.
		return _rows[row].Cells[col];
	}

	public void SetCell (int row, int col, LevelPatchCell cell)
	{
		// Replaces the cell reference, so the grid and the caller then share the same cell object.
		_rows [row].Cells [col] = cell;
	}

	public void UpdateColumnWidth(int columnIndex, float width)
	{
		_colDefinitions [columnIndex].ColWidth = width;
	}


	/// <summary>
	/// Builds a grid of the same size, whose constructor already made blank cells with empty lists,
	/// then copies every size and cell value into it; for example a 3 by 4 grid copies 3 row
	/// heights, 4 column widths and 12 cells. Bounds and level objects are rebuilt rather than
	/// shared, so edits to the clone leave the source unchanged.
	/// </summary>
	public LevelPatchGrid Clone()
	{
		LevelPatchGrid clone = new LevelPatchGrid (NumRows, NumCols, _cellSize);
		clone.DefaultCellBounds = DefaultCellBounds.Clone ();

		for (int i = 0; i < RowDefinitions.Count; i++)
		{
			clone.RowDefinitions [i].RowHeight = RowDefinitions [i].RowHeight;
		}

		for (int j = 0; j < ColDefinitions.Count; j++)
		{
			clone.ColDefinitions [j].ColWidth = ColDefinitions [j].ColWidth;
		}

		for (int i = 0; i < NumRows; i++)
		{
			for (int j = 0; j < NumCols; j++)
			{
				LevelPatchCell 		originalCell = GetCell (i, j);
				LevelPatchCell 		clonedCell = clone.GetCell (i, j);

				clonedCell.RowSpan = originalCell.RowSpan;
				clonedCell.ColSpan = originalCell.ColSpan;
				clonedCell.CanTurnLeft = originalCell.CanTurnLeft;
				clonedCell.CanTurnRight = originalCell.CanTurnRight;
				clonedCell.HasCustomBounds = originalCell.HasCustomBounds;

				foreach (LevelPatchCellBounds bounds in originalCell.CellBounds)
				{
					LevelPatchCellBounds clonedBounds = new LevelPatchCellBounds () 
					{
						HorizontalBounds = bounds.HorizontalBounds,
						VerticalBounds = bounds.VerticalBounds,
						DepthBounds = bounds.DepthBounds
					};
					clonedCell.CellBounds.Add (clonedBounds);
				}

				foreach (LevelObject levelObject in originalCell.LevelObjects)
				{
					// Each level object is deep copied through LevelObject.Clone.
					clonedCell.LevelObjects.Add (levelObject.Clone());
				}
			}
		}

		return clone;
	}

	/// <summary>
	/// Only the row heights and column widths are carried over; cells come back blank with span 1,
	/// and DefaultCellBounds is a new default instance rather than a copy of this grid's.
	/// </summary>
	public LevelPatchGrid CloneStructure()
	{
		LevelPatchGrid clone = new LevelPatchGrid (NumRows, NumCols, _cellSize);
		
		for (int i = 0; i < RowDefinitions.Count; i++)
		{
			clone.RowDefinitions [i].RowHeight = RowDefinitions [i].RowHeight;
		}
		
		for (int j = 0; j < ColDefinitions.Count; j++)
		{
			clone.ColDefinitions [j].ColWidth = ColDefinitions [j].ColWidth;
		}

		return clone;
	}


	// Internal functions
	void InitTableDefinition()
	{
		// Every row and column starts at the cell size: a grid made with 2 rows, 3 columns and no
		// size gets two rows 100 high and three columns 100 wide.
		float defaultRowHeight = _cellSize;
		float defaultColWidth = _cellSize;
		
		// Clearing first keeps each list's count equal to the row or column count.
		_rowDefinitions.Clear ();
		for (int i = 0; i < _numRows; i++)
		{
			_rowDefinitions.Add(new LevelPatchRowDefinition() { RowHeight = defaultRowHeight });
		}
		
		_colDefinitions.Clear ();
		for (int i = 0; i < _numCols; i++)
		{
			_colDefinitions.Add(new LevelPatchColumnDefinition() { ColWidth = defaultColWidth });
		}
	}

	void CreateGridCells()
	{
		// Each new cell has span 1 on both axes, no turns, and empty bounds and object lists.
		for (int i = 0; i < _numRows; i++)
		{
			LevelPatchRow row = new LevelPatchRow ();

			for (int j = 0; j < _numCols; j++)
			{
				LevelPatchCell cell = new LevelPatchCell ();
				row.Cells.Add (cell);
			}

			// Add the row to the table
			_rows.Add (row);
		}
	}
}

public class LevelPatchRowDefinition
{
	private float _rowHeight;

	public float RowHeight
	{
		get { return _rowHeight; }
		set { _rowHeight = value; }
	}
}

public class LevelPatchColumnDefinition
{
	private float _colWidth;

	public float ColWidth
	{
		get { return _colWidth; }
		set { _colWidth = value; }
	}
}

public class LevelPatchRow
{
	private List<LevelPatchCell>	_cells;

	public LevelPatchRow()
	{
		_cells = new List<LevelPatchCell> ();
	}

	public List<LevelPatchCell> Cells 
	{
		get { return _cells; }
		set { _cells = value; }
	}
}

public class LevelPatchCell
{
	private int 						_rowSpan;
	private int 						_colSpan;
	private bool						_canTurnLeft;
	private bool						_canTurnRight;
	private List<LevelObject>			_levelObjects;
	private bool						_hasCustomBounds;
	private List<LevelPatchCellBounds>	_cellBounds;

	/// <summary>
	/// Both lists start empty rather than null, so callers and the clone methods can add to them
	/// directly.
	/// </summary>
	public LevelPatchCell()
	{
		_rowSpan = 1;
		_colSpan = 1;
		_canTurnLeft = false;
		_canTurnRight = false;
		_hasCustomBounds = false;

		CellBounds = new List<LevelPatchCellBounds> ();
		_levelObjects = new List<LevelObject> ();
	}

	public int RowSpan
	{
		get { return _rowSpan; }
		set { _rowSpan = value; }
	}

	public int ColSpan
	{
		get { return _colSpan; }
		set { _colSpan = value; }
	}

	public bool CanTurnLeft
	{
		get { return _canTurnLeft; }
		set { _canTurnLeft = value; }
	}

	public bool HasCustomBounds
	{
		get { return _hasCustomBounds; }
		set { _hasCustomBounds = value; }
	}

	public List<LevelPatchCellBounds> CellBounds
	{
		get { return _cellBounds; }
		set { _cellBounds = value; }
	}

	public bool CanTurnRight
	{
		get { return _canTurnRight; }
		set { _canTurnRight = value; }
	}

	public List<LevelObject> LevelObjects
	{
		get { return _levelObjects; }
		set { _levelObjects = value; }
	}

	/// <summary>
	/// Makes the same per-cell copy that LevelPatchGrid.Clone does: spans and flags by value,
	/// bounds and level objects as new instances.
	/// </summary>
	public LevelPatchCell Clone()
	{
		LevelPatchCell clonedCell = new LevelPatchCell();

		clonedCell.RowSpan = RowSpan;
		clonedCell.ColSpan = ColSpan;
		clonedCell.CanTurnLeft = CanTurnLeft;
		clonedCell.CanTurnRight = CanTurnRight;
		clonedCell.HasCustomBounds = HasCustomBounds;

		foreach (LevelPatchCellBounds bounds in CellBounds)
		{
			LevelPatchCellBounds clonedBounds = new LevelPatchCellBounds ()
			{
				HorizontalBounds = bounds.HorizontalBounds,
				VerticalBounds = bounds.VerticalBounds,
				DepthBounds = bounds.DepthBounds
			};
			clonedCell.CellBounds.Add (clonedBounds);
		}

		foreach (LevelObject levelObject in LevelObjects)
		{
			clonedCell.LevelObjects.Add (levelObject.Clone());
		}

		return clonedCell;
	}
}

public class LevelPatchCellBounds
{
	private Vector2				_horizontalBounds;
	private Vector2				_verticalBounds;
	private Vector2				_depthBounds;
	
	public Vector2 HorizontalBounds
	{
		get { return _horizontalBounds; }
		set { _horizontalBounds = value; }
	}

	public Vector2 VerticalBounds
	{
		get { return _verticalBounds; }
		set { _verticalBounds = value; }
	}

	public Vector2 DepthBounds
	{
		get { return _depthBounds; }
		set { _depthBounds = value; }
	}

	/// <summary>
	/// The three bounds are Vector2 values, so the copy shares no state with the source.
	/// </summary>
	public LevelPatchCellBounds Clone()
	{
		return new LevelPatchCellBounds () 
		{
			HorizontalBounds = HorizontalBounds,
			VerticalBounds = VerticalBounds,
			DepthBounds = DepthBounds
		};
	}
}
