using UnityEngine;

namespace Game
{

/// <summary>
/// A uniform of a uniform menu: its picture, its text, a mark when it is the one picked and a lock when it is locked.
/// </summary>
public class UIUniformRenderer : UIRenderer<UniformSelectionData>
{
	public UniformSelectionData Data { get; protected set; }

	[SerializeField] private UITexture _uniformTexture;
	[SerializeField] private UILabel _uniformLabel;
	[SerializeField] private GameObject _selectedMark;
	[SerializeField] private GameObject _lockedMark;

	private bool _selected;

	/// <summary>
	/// Whether the uniform is the one picked.
	/// </summary>
	public bool Selected
	{
		get { return _selected; }
		set
		{
			_selected = value;
			if( _selectedMark != null )
			{
				_selectedMark.SetActive( _selected );
			}
		}
	}

	public override void SetData( UniformSelectionData obj )
	{
		Data = obj;
		SetVisual();
	}

	private void SetVisual()
	{
		if( _uniformTexture != null )
		{
			_uniformTexture.mainTexture = Data.UniformTexture2D;
		}

		if( _uniformLabel != null )
		{
			_uniformLabel.text = Data.Label;
		}

		if( _lockedMark != null )
		{
			_lockedMark.SetActive( Data.IsLocked );
		}

		Selected = _selected;
	}
}

} // namespace Game
