using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	// -----------------------------------------------------------------------
	// <summary>
	// Bar of button prompts at the bottom of a screen: each prompt shows the icon of a button and what it does,
	// on the left or on the right side of the bar.
	// </summary>
	// -----------------------------------------------------------------------
	public class UIButtonPrompts : MonoBehaviour
	{
		public enum PromptType
		{
			eA_Button,
			eB_Button,
			eX_Button,
			eY_Button
		}

		public enum PromptSide
		{
			eLeft,
			eRight
		}

		// A prompt: an icon sprite and a label.
		[SerializeField]
		private GameObject _promptPrefab;

		[SerializeField]
		private Transform _leftSide;

		[SerializeField]
		private Transform _rightSide;

		// Sprite name of each PromptType.
		[SerializeField]
		private string[] _buttonSpriteNames;

		// Space between two prompts of a side.
		[SerializeField]
		private float _promptSpacing = 150.0f;

		private List<GameObject> _leftPrompts = new List<GameObject>();
		private List<GameObject> _rightPrompts = new List<GameObject>();

		public void Add(PromptType type, string text, PromptSide side)
		{
			bool isLeft = side == PromptSide.eLeft;
			List<GameObject> prompts = isLeft ? _leftPrompts : _rightPrompts;

			GameObject prompt = NGUITools.AddChild(isLeft ? _leftSide.gameObject : _rightSide.gameObject, _promptPrefab);
			// The nth prompt of a side sits n spacings from its anchor, going right on the left
			// side and left on the right side. With spacing 150, the third left prompt is at x =
			// 300.
			prompt.transform.localPosition = new Vector3((isLeft ? 1.0f : -1.0f) * _promptSpacing * prompts.Count, 0.0f, 0.0f);

			UILabel label = prompt.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = text;
			}

			UISprite icon = prompt.GetComponentInChildren<UISprite>();
			// A type past the sprite names keeps the prefab's icon.
			if (icon != null && _buttonSpriteNames != null && (int)type < _buttonSpriteNames.Length)
			{
				icon.spriteName = _buttonSpriteNames[(int)type];
			}

			prompts.Add(prompt);
		}

		public void RemoveAllPrompts()
		{
			foreach (GameObject prompt in _leftPrompts)
			{
				Object.Destroy(prompt);
			}
			foreach (GameObject prompt in _rightPrompts)
			{
				Object.Destroy(prompt);
			}
			// Clearing the lists makes the next Add start again at the anchor.
			_leftPrompts.Clear();
			_rightPrompts.Clear();
		}

		public void Destroy()
		{
			// Removes the whole bar, prompts included.
			Object.Destroy(gameObject);
		}
	}
}
