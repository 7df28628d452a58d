using System.Collections.Generic;
using Game;
using Game.EventData;

/// <summary>
/// What a generic popup shows: its kind, its title and text, its buttons and the button focused when it opens.
/// </summary>
public class GenericPopupConfig
{
	/// <summary>
	/// Kinds of popup: a message to acknowledge, a yes/no question, or a list of choices.
	/// </summary>
	public enum ePopup
	{
		Message,
		Question,
		Choice,
	}

	public GenericPopupConfig(ePopup popup, string title, string description, PopupButtonData.eButtonType defaultFocus, params PopupButtonData[] buttons)
	{
		Popup = popup;
		Title = title;
		Description = description;
		DefaultFocus = defaultFocus;
		Buttons = new List<PopupButtonData>(buttons);
	}

	public ePopup Popup { get; private set; }

	public string Title { get; private set; }

	public string Description { get; private set; }

	public List<PopupButtonData> Buttons { get; private set; }

	public PopupButtonData.eButtonType DefaultFocus { get; private set; }
}
