/*
 * Moves a focus cursor over a grid of GameObjects for directional menu navigation. The grid is
 * given as a list of rows. Its size is fixed at construction from the row count and the length of
 * the first row, so every row must be at least that long. Focus starts unset at (-1, -1) and must
 * be placed with SetCurrentFocusItem before any Navigate call has an effect. Each Navigate method
 * scans one way from the focus, skipping empty cells, disabled items and cells holding the focused
 * object itself, and may wrap to the opposite edge depending on the loop type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
public struct NavCoordinates
{
	public int Row { get; set; }
	public int Col { get; set; }
}

public class UINavigation
{
	/// <summary>
	/// Chooses which axes wrap from one edge to the other when a scan runs past the last cell.
	/// </summary>
	public enum eLoopType
	{
		None,
		Horizontal,
		Vertical,
		HorizontalAndVertical
	}
	
	public List<List<GameObject>> Map { get; private set; }
	private int _maxRow;
	private int _maxCol;
	private int _currentRowFocus;
	private int _currentColFocus;
	
	private eLoopType _loopType;
	public eLoopType LoopType
	{
		get
		{
			return _loopType;
		}
	}

#region Construct
	public UINavigation( List<List<GameObject>> mapNav, eLoopType loopType = eLoopType.None )
	{
		_currentRowFocus = -1;
		_currentColFocus = -1;
		
		_loopType = loopType;
		
		Map = mapNav;
		_maxRow = Map.Count;
		// The column count comes from row 0 only; an empty map throws here.
		_maxCol = Map[0].Count;
	}
#endregion
	
#region Set/Has Focus
	/// <summary>
	/// Null clears the focus; an object not found in the map leaves the previous focus unchanged.
	/// </summary>
	public void SetCurrentFocusItem( GameObject go )
	{
		if ( go == null )
		{
			_currentRowFocus = -1;
			_currentColFocus = -1;
			return;
		}
		
		NavCoordinates coordinates = GetItemCoordinates( go );
		if ( coordinates.Row != -1 && coordinates.Col != -1 )
		{
			_currentRowFocus = coordinates.Row;
			_currentColFocus = coordinates.Col;
		}
	}
	
	public bool HasFocus()
	{
		if ( _currentRowFocus == -1 || _currentColFocus == -1 )
		{
			return false;
		}
		
		return true;
	}
#endregion
	
#region Method
	/// <summary>
	/// An item counts as enabled when it is itself active and the Collider found on it or its
	/// children, if there is one, is enabled.
	/// </summary>
	private bool IsItemEnabled( GameObject go )
	{
		bool enabled = go.activeSelf;
		var collider = go.GetComponentInChildren<Collider>();
		if ( collider != null )
		{
			enabled &= collider.enabled;
		}
		
		return enabled;
	}
#endregion
	
#region Getter/Setter
	public GameObject GetItem( int row, int col )
	{
		if ( row > _maxRow - 1 || row < 0 )
		{
			return null;
		}
		if ( col > _maxCol - 1 || col < 0 )
		{
			return null;
		}
		return Map[row][col];
	}
	
	/// <summary>
	/// The break leaves only the inner loop, so an object in several rows ends with the first
	/// matching column of the last matching row, e.g. cells (0,1) and (1,0) give (1,0). Index
	/// errors from short rows are caught and logged, and whatever was found before the error is
	/// returned.
	/// </summary>
	public NavCoordinates GetItemCoordinates( GameObject go )
	{
		NavCoordinates coordinates = new NavCoordinates();
		coordinates.Row = -1;
		coordinates.Col = -1;
		
		try
		{
			for ( int i = 0; i < _maxRow; ++i )
			{
				for ( int j = 0; j < _maxCol; ++j )
				{
					GameObject item = Map[i][j];
					if ( item == go )
					{
						coordinates.Row = i;
						coordinates.Col = j;
						break;
					}
				}
			}
		}
		catch
		{
			Debug.Log( "Error with the navigation map and the indexes ! : _maxRow=" + _maxRow+" _maxCol=" + _maxCol + " Map Count=" + Map.Count + System.String.Empty );
		}
		return coordinates;
	}
	
	public GameObject GetCurrentFocusItem()
	{
		if ( HasFocus() == false )
		{
			return null;
		}
		
		return Map[_currentRowFocus][_currentColFocus];
	}
	
	/// <summary>
	/// Counts distinct enabled objects in the row, so an object spanning cells counts once, e.g.
	/// [A, A, B] gives 2. The wrap checks need more than one so that a lone item never loops onto
	/// itself.
	/// </summary>
	private int GetNumberOfActiveItemsOnRow( int rowId )
	{
		int activeItem = 0;
		List<GameObject> checkedItems = new List<GameObject>();
		
		for ( int i = 0; i < _maxCol; ++i )
		{
			GameObject find = Map[rowId][i];
			if ( find != null )
			{
				if ( IsItemEnabled(find) == false )
				{
					continue;
				}
				
				bool check = false;
				for ( int j = 0; j < checkedItems.Count; ++j )
				{
					if ( find == checkedItems[j] )
					{
						check = true;
						break ;
					}
				}
				
				if ( check == false )
				{
					checkedItems.Add( find );
					activeItem += 1;
				}
			}
		}
		
		return activeItem;
	}
	
	private int GetNumberOfActiveItemsOnCol( int colId )
	{
		int activeItem = 0;
		List<GameObject> checkedItems = new List<GameObject>();
		
		for ( int i = 0; i < _maxRow; ++i )
		{
			GameObject find = Map[i][colId];
			if ( find != null )
			{
				if ( IsItemEnabled(find) == false )
				{
					continue;
				}
				
				bool check = false;
				for ( int j = 0; j < checkedItems.Count; ++j )
				{
					if ( find == checkedItems[j] )
					{
						check = true;
						break ;
					}
				}
				
				if ( check == false )
				{
					checkedItems.Add( find );
					activeItem += 1;
				}
			}
		}
		
		return activeItem;
	}
#endregion
	
#region Navigate
	/// <summary>
	/// A negative fromCol starts one cell right of the focus; recursion passes the next column to
	/// try. Past the last column it wraps to column 0 if looping allows it. For example, with focus
	/// on B in [A, B, C] and C disabled, column 2 fails and column 3 is out of range, so the scan
	/// wraps and lands on A.
	/// </summary>
	public void NavigateRight( int fromCol = -1 )
	{
		if ( HasFocus() == false )
		{
			return;
		}
		
		int col = fromCol >= 0 ? fromCol : _currentColFocus + 1;
		if ( col <= _maxCol - 1 )
		{
			GameObject go = GetItem( _currentRowFocus, col );
			if ( go != null && IsItemEnabled(go) && go != GetCurrentFocusItem() )
			{
				_currentColFocus = col;
			}
			else
			{
				NavigateRight( col + 1  );
			}
		}
		else if ( LoopType == eLoopType.Horizontal || LoopType == eLoopType.HorizontalAndVertical )
		{
			if ( _maxCol > 1 && GetNumberOfActiveItemsOnRow( _currentRowFocus ) > 1 )
			{
				NavigateRight( 0 );
			}
		}
	}
	
	/// <summary>
	/// If column 0 is unsuitable, the scan stops there without wrapping. Wrapping to the last
	/// column happens only when the first step already falls below 0, that is, when the focus is in
	/// column 0.
	/// </summary>
	public void NavigateLeft( int fromCol = -1 )
	{
		if ( HasFocus() == false )
		{
			return;
		}
		
		int col = fromCol >= 0 ? fromCol : _currentColFocus - 1;
		if ( col >= 0 )
		{
			GameObject go = GetItem( _currentRowFocus, col );
			if ( go != null && IsItemEnabled(go) && go != GetCurrentFocusItem() )
			{
				_currentColFocus = col;
			}
			else if ( col > 0 )
			{
				NavigateLeft( col - 1 );
			}
		}
		else if ( LoopType == eLoopType.Horizontal || LoopType == eLoopType.HorizontalAndVertical )
		{
			if ( _maxCol > 1 && GetNumberOfActiveItemsOnRow( _currentRowFocus ) > 1 )
			{
				NavigateLeft( _maxCol - 1 );
			}
		}
	}
	
	/// <summary>
	/// Same scan as NavigateRight down the current column, wrapping to row 0 under vertical looping
	/// when the column has more than one distinct enabled item.
	/// </summary>
	public void NavigateDown( int fromRow = -1 )
	{
		if ( HasFocus() == false )
		{
			return;
		}
		
		int row = fromRow >= 0 ? fromRow : _currentRowFocus + 1;
		if ( row <= _maxRow - 1 )
		{
			GameObject go = Map[row][_currentColFocus];
			if ( go != null && IsItemEnabled(go) && go != GetCurrentFocusItem() )
			{
				_currentRowFocus = row;
			}
			else
			{
				NavigateDown( row + 1 );
			}
		}
		else if ( LoopType == eLoopType.Vertical || LoopType == eLoopType.HorizontalAndVertical )
		{
			if ( _maxRow > 1 && GetNumberOfActiveItemsOnCol( _currentColFocus ) > 1 )
			{
				NavigateDown( 0 );
			}
		}
	}
	
	/// <summary>
	/// Mirrors NavigateLeft along the column: it stops at row 0 when nothing suitable is found and
	/// wraps to the last row only when the focus starts in row 0.
	/// </summary>
	public void NavigateUp( int fromRow = -1 )
	{
		if ( HasFocus() == false )
		{
			return;
		}
		
		int row = fromRow >= 0 ? fromRow : _currentRowFocus - 1;
		if ( row >= 0 )
		{
			GameObject go = Map[row][_currentColFocus];
			if ( go != null && IsItemEnabled(go) && go != GetCurrentFocusItem() )
			{
				_currentRowFocus = row;
			}
			else if ( row > 0 )
			{
				NavigateUp( row - 1 );
			}
		}
		else if ( LoopType == eLoopType.Vertical || LoopType == eLoopType.HorizontalAndVertical )
		{
			if ( _maxRow > 1 && GetNumberOfActiveItemsOnCol( _currentColFocus ) > 1 )
			{
				NavigateUp( _maxRow - 1 );
			}
		}
	}
#endregion

#region Destroy
	/// <summary>
	/// Drops the map, so afterwards any method that indexes Map throws.
	/// </summary>
	public void Destroy()
	{
		Map = null;
	}
#endregion
}

} // namespace Game
