using System.Collections.Generic;
using GameFramework;
using UnityEngine;

namespace Game
{

/// <summary>
/// A list of items shown by renderers made from a prefab under a parent, one below the other by a fixed offset.
/// At most a number of them show at once: the window scrolls to keep the selected or focused item in view, and a
/// finger dragged along the list scrolls it by a row for each row's length it moves.
/// The items out of the window stay active, so that the pad's navigation reaches them, with their widgets hidden.
/// The list tells its listener when an item is focused, unfocused or selected (with the item index), and when it scrolls.
/// </summary>
public class UIScrollList<T>
{
	public delegate void ScrollListEvent( eScrollListEvents scrollListEvent, Device device, object obj );

	public event ScrollListEvent OnScrollListEvent = ( scrollListEvent, device, obj ) => { };

	private GameObject _parent;
	private GameObject _rendererPrefab;
	private int _visibleCount;
	private Vector3 _delta;
	private int _firstVisibleIndex;
	private Vector3 _parentStartPosition;
	private float _draggedRows;

	public UIScrollList( GameObject parent, GameObject rendererPrefab, int visibleCount, Vector3 delta )
	{
		_parent = parent;
		_rendererPrefab = rendererPrefab;
		_visibleCount = Mathf.Max( visibleCount, 1 );
		_delta = delta;
		_parentStartPosition = parent.transform.localPosition;
		Data = new List<T>();
		Renderers = new List<UIRenderer<T>>();
		ScrollingDuration = 0f;
	}

	/// <summary>
	/// The items, in order; Renderers[i] shows Data[i].
	/// </summary>
	public List<T> Data { get; private set; }

	public List<UIRenderer<T>> Renderers { get; private set; }

	/// <summary>
	/// Time the list takes to scroll by one item.
	/// </summary>
	public float ScrollingDuration { get; set; }

	public int SelectedIndex { get; private set; }

	/// <summary>
	/// Makes a renderer for each item.
	/// </summary>
	public void SetData( List<T> data )
	{
		ClearRenderers();

		Data = new List<T>( data );
		for( int i = 0; i < Data.Count; ++i )
		{
			GameObject rendererObject = NGUITools.AddChild( _parent, _rendererPrefab );
			rendererObject.transform.localPosition = _delta * i;

			UIRenderer<T> itemRenderer = rendererObject.GetComponent<UIRenderer<T>>();
			itemRenderer.SetData( Data[i] );
			itemRenderer.onDrag = OnItemDragged;
			Renderers.Add( itemRenderer );

			UIEventDeviceListener listener = UIEventDeviceListener.Get( rendererObject );
			listener.onItemFocused += OnItemFocused;
			listener.onItemUnfocused += OnItemUnfocused;
			listener.onItemReleased += OnItemReleased;
		}

		_firstVisibleIndex = 0;
		_draggedRows = 0f;
		SelectedIndex = 0;
		UpdateWindow();
	}

	/// <summary>
	/// Selects the item and scrolls it into view.
	/// </summary>
	public void SetSelectedIndex( int index )
	{
		if( Data.Count == 0 )
		{
			return;
		}

		SelectedIndex = Mathf.Clamp( index, 0, Data.Count - 1 );
		ScrollTo( SelectedIndex, Device.Invalid );
	}

	/// <summary>
	/// Destroys the renderers and puts the list back where it started.
	/// </summary>
	public void Reset()
	{
		ClearRenderers();
		Data = new List<T>();
		_firstVisibleIndex = 0;
		SelectedIndex = 0;
		_parent.transform.localPosition = _parentStartPosition;
	}

	private void ClearRenderers()
	{
		foreach( UIRenderer<T> itemRenderer in Renderers )
		{
			if( itemRenderer != null )
			{
				UIEventDeviceListener listener = UIEventDeviceListener.Get( itemRenderer.gameObject );
				listener.onItemFocused -= OnItemFocused;
				listener.onItemUnfocused -= OnItemUnfocused;
				listener.onItemReleased -= OnItemReleased;
				Object.Destroy( itemRenderer.gameObject );
			}
		}
		Renderers.Clear();
	}

	private int IndexOf( GameObject source )
	{
		for( int i = 0; i < Renderers.Count; ++i )
		{
			if( Renderers[i] != null && Renderers[i].gameObject == source )
			{
				return i;
			}
		}
		return -1;
	}

	private void OnItemFocused( GameObject source, Device device )
	{
		int index = IndexOf( source );
		if( index >= 0 )
		{
			ScrollTo( index, device );
			OnScrollListEvent( eScrollListEvents.ItemFocused, device, index );
		}
	}

	private void OnItemUnfocused( GameObject source, Device device )
	{
		int index = IndexOf( source );
		if( index >= 0 )
		{
			OnScrollListEvent( eScrollListEvents.ItemUnfocused, device, index );
		}
	}

	private void OnItemReleased( GameObject source, Device device )
	{
		int index = IndexOf( source );
		if( index >= 0 )
		{
			SelectedIndex = index;
			OnScrollListEvent( eScrollListEvents.ItemSelected, device, index );
		}
	}

	// Moves the window of visible items so that the item is in it.
	private void ScrollTo( int index, Device device )
	{
		int first = _firstVisibleIndex;
		if( index < first )
		{
			first = index;
		}
		else if( index >= first + _visibleCount )
		{
			first = index - _visibleCount + 1;
		}

		ScrollWindow( first, device, index );
	}

	private void ScrollWindow( int first, Device device, int index )
	{
		if( first != _firstVisibleIndex )
		{
			eScrollListEvents scrollEvent = first > _firstVisibleIndex ? eScrollListEvents.ScrollingNext : eScrollListEvents.ScrollingPrev;
			_firstVisibleIndex = first;
			UpdateWindow();
			OnScrollListEvent( scrollEvent, device, index );
		}
	}

	// A finger moved up the list brings the next items into view, as the list follows it.
	private void OnItemDragged( Vector2 delta )
	{
		_draggedRows -= Vector2.Dot( delta, _delta ) / _delta.sqrMagnitude;
		int rows = (int)_draggedRows;
		if( rows != 0 )
		{
			_draggedRows -= rows;
			int first = Mathf.Clamp( _firstVisibleIndex + rows, 0, Mathf.Max( Data.Count - _visibleCount, 0 ) );
			ScrollWindow( first, Device.Invalid, first );
		}
	}

	private void UpdateWindow()
	{
		_parent.transform.localPosition = _parentStartPosition - _delta * _firstVisibleIndex;
		for( int i = 0; i < Renderers.Count; ++i )
		{
			bool isVisible = i >= _firstVisibleIndex && i < _firstVisibleIndex + _visibleCount;
			foreach( UIWidget widget in Renderers[i].GetComponentsInChildren<UIWidget>( true ) )
			{
				widget.enabled = isVisible;
			}
		}
	}
}

} // namespace Game
