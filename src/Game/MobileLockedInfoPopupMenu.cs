/*
 * Keeps a popup that hides itself on Awake, opens by activating its object and setting its text,
 * and closes on click, with IsOpen reporting the object's own active flag.
 */
using UnityEngine;

namespace Game
{
	public class MobileLockedInfoPopupMenu : MonoBehaviour
	{
		public UILabel LockedInfoText;

		public bool IsOpen
		{
			get
			{
				return gameObject.activeSelf;
			}
		}

		public void Awake()
		{
			gameObject.SetActive(false);
		}

		public void Open(string lockedInfo)
		{
			gameObject.SetActive(true);
			LockedInfoText.text = lockedInfo;
		}

		public void Close()
		{
			gameObject.SetActive(false);
		}

		public void OnClick()
		{
			Close();
		}
	}
}
