/*
 * Shows or hides a UI screen by switching its UIPanel component and a separate background
 * GameObject on or off together.
 */
using UnityEngine;

namespace Game
{

public class CommonBackground : MonoBehaviour
{
	public GameObject Background
	{
		get
		{
			return _background;
		}
	}
	
	[SerializeField] private GameObject _background;
	
	private UIPanel _uiPanel;
	/// <summary>
	/// Looks up the UIPanel lazily on first use and caches it for later calls.
	/// </summary>
	private UIPanel UiPanel
	{
		get
		{
			if ( _uiPanel == null )
			{
				_uiPanel = GetComponent<UIPanel>();
			}
			return _uiPanel;
		}
	}

	public void Show()
	{
		UiPanel.enabled = true;
		
		Background.SetActive(true);
	}
	
	public void Hide()
	{
		UiPanel.enabled = false;

		Background.SetActive(false);
	}
}

} // namespace Game
