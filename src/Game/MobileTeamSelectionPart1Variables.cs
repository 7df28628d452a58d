/*
 * Holds the inspector-assigned labels, sprites, colors, object groups and animators of a team
 * selection screen, exposing its serialized private fields through read-only properties. Integer
 * animation callbacks are cast to eAnimationList values and passed on to OnAnimationFinished
 * subscribers.
 */
using System;
using UnityEngine;

namespace Game
{
	public class MobileTeamSelectionPart1Variables : MonoBehaviour
	{
		public enum eAnimationControllerType
		{
			FrontPanel,
			LeftSwapHomeAway,
			RightSwapHomeAway,
		}

		public enum eAnimationList
		{
			Intro,
			Outro,
			Initial,
			/// <summary>
			/// The explicit 600 makes SwapHomeAwayFlareOff 601, while Intro, Outro and Initial stay
			/// 0, 1 and 2.
			/// </summary>
			SwapHomeAwayFlare = 600,
			SwapHomeAwayFlareOff,
		}

		public UILabel title;
		public UISprite cursor_P1;
		public UISprite cursor_CPU;
		/// <summary>
		/// These serialized fields are set through the inspector; other code reads them only
		/// through the getters below.
		/// </summary>
		[SerializeField]
		private UISprite _cursorGeneric;
		[SerializeField]
		private Color _p1Color;
		[SerializeField]
		private Color _p2Color;
		[SerializeField]
		private Color _cpuColor;
		public GameObject HomeAwayPanel;
		public GameObject ReadyLabel;
		public UILabel Player1TeamLabel;
		public UILabel Player2TeamLabel;
		public UILabel Player1Side;
		public UILabel Player2Side;
		public GameObject[] Player1GameObjectToActivate;
		public GameObject[] Player1GameObjectToDeactivate;
		public GameObject[] Player2GameObjectToActivate;
		public GameObject[] Player2GameObjectToDeactivate;

		public GameObject Player1DataSection;
		public GameObject Player2DataSection;
		public GameObject Player2PickTeamButton;
		public GameObject Player1PickTeamButton;

		[SerializeField]
		private MeshRenderer[] _blueStreaks;

		[SerializeField]
		private Animator[] _animationController;

		public UISprite CursorGeneric
		{
			get
			{
				return _cursorGeneric;
			}
		}

		public Color P1Color
		{
			get
			{
				return _p1Color;
			}
		}

		public Color P2Color
		{
			get
			{
				return _p2Color;
			}
		}

		public Color CpuColor
		{
			get
			{
				return _cpuColor;
			}
		}

		public MeshRenderer[] BlueStreaks
		{
			get
			{
				return _blueStreaks;
			}
		}

		public Animator[] AnimationController {
			get {
				return _animationController;
			}
		}

		/// <summary>
		/// The empty default handler lets the event be raised with no subscribers and no null
		/// check.
		/// </summary>
		public event Action<eAnimationList> OnAnimationFinished = (a) => { };

		public void OnAnimationCallback(int animationId)
		{
			// The int is cast with no range check, so a number matching no member reaches
			// subscribers unchanged.
			OnAnimationFinished((eAnimationList)animationId);
		}
	}
}
