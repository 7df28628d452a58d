/*
 * Holds the inspector-set references and animation helpers for the main menu's 3D stadium scene.
 * Animations are started by writing an eAnimationList value into the Transition integer of the
 * Animator chosen by controller index, and animation events come back through OnAnimationCallback,
 * which raises On3dSceneAnimationFinished with the id cast back to the enum. The logo's render
 * layer and the directional light can be switched from outside; LoadingView finds this component
 * through the MainMenusStadium tag and turns the light off.
 */
using UnityEngine;

namespace Game
{
	public class MainMenu3dSceneVariables : MonoBehaviour
	{
		/// <summary>
		/// Values index into the _animationController array.
		/// </summary>
		public enum eAnimationControllerType
		{
			Stadium = 0,
			TeamNamesRings = 1,
			TeamLogos = 2
		};

		public enum eAnimationState
		{
			RingsInitial = 0,
			RingsIntro = 1,
			RingsIdle = 2,
			RingsOutro = 3,
		};

		/// <summary>
		/// These numbers are both what Play3dSceneAnimation writes to Transition and what
		/// OnAnimationCallback casts back, so renumbering affects both directions.
		/// </summary>
		public enum eAnimationList
		{
			None = -1,
			StadiumIntro = 0,
			StadiumIdle = 1,
			TeamLogosIntro = 2,
			TeamLogosOutro = 3,
			TeamLogosIdle = 4,
			TeamLogosInitial = 5,
			RingsIntro = 10,
			RingsOutro = 11,
			RingsIdle = 12,
			RingsInitial = 13,
		};

		public enum eCameraMode
		{
			Default,
			UI3D
		};

		private const string kDefaultLayer = "Default";
		private const string kUi3dLayer = "UI3D";

		[SerializeField]
		private Animator[] _animationController;

		[SerializeField]
		private GameObject _rbiLogo;

		[SerializeField]
		private GameObject _directionalLight;

		[SerializeField]
		private Vector3 _ui3dLogoPosition = new Vector3(3.59f, 0.852f, 2.057f);
		
		[SerializeField]
		private Vector3 _ui3dLogoRotation = new Vector3(0, 120.833f, 0);
		
		[SerializeField]
		private Vector3 _ui3dLogoScale = new Vector3(1, 1, 1);
		
		private Vector3 _defaultLogoPosition;
		private Quaternion _defaultLogoRotation;
		private Vector3 _defaultLogoScale;

		private eCameraMode _currentCameraMode = eCameraMode.Default;
		
		/// <summary>
		/// Starting with an empty handler lets the event be raised when nobody has subscribed.
		/// </summary>
		public event System.Action<eAnimationList> On3dSceneAnimationFinished = (a) => { };

		public Animator[] AnimationController
		{
			get { return _animationController; }
		}

		public GameObject RbiLogo
		{
			get { return _rbiLogo; }
		}

		public GameObject DirectionalLight
		{
			get { return _directionalLight; }
		}

		public Vector3 Ui3dLogoPosition
		{
			get { return _ui3dLogoPosition; }
		}

		public Vector3 Ui3dLogoRotation
		{
			get { return _ui3dLogoRotation; }
		}

		public Vector3 Ui3dLogoScale
		{
			get { return _ui3dLogoScale; }
		}
		
		public eCameraMode CurrentCameraMode
		{
			get { return _currentCameraMode; }
		}

		/// <summary>
		/// Entry order matches eAnimationState's values 0 to 3, so a state can index this array.
		/// </summary>
		private string[] _animationState = { "RingsInitial", "RingsIntro", "RingsIdle", "RingsOutro" };

		public string[] AnimationState
		{
			get { return _animationState; }
		}

		public void OnAnimationCallback(int animationId)
		{
			On3dSceneAnimationFinished((eAnimationList)animationId);
		}


		public void Play3dSceneAnimation(eAnimationControllerType controllerType, eAnimationList animationType)
		{
			int controllerId = (int)controllerType;
			int animationId = (int)animationType;

			if (AnimationController != null && AnimationController.Length > controllerId && AnimationController[controllerId] != null)
			{
				// Nothing happens for an out-of-range or empty controller slot.
				AnimationController[controllerId].SetInteger("Transition", animationId);
			}
		}

		public void Play3dSceneAnimationDirectly(eAnimationControllerType controllerType, string stateName)
		{
			int controllerId = (int)controllerType;

			if (AnimationController != null && AnimationController.Length > controllerId && AnimationController[controllerId] != null)
			{
				AnimationController[controllerId].Play(Mecanim.StringToHash(stateName));
			}
		}

		public bool IsCurrentAnimationState(eAnimationControllerType controllerType, string state)
		{
			int controllerId = (int)controllerType;
			// Unlike the play methods, this has no bounds or null check; the controller index must
			// be valid and its slot filled. It compares the layer 0 state's tag hash, not its name
			// hash.
			return AnimationController[controllerId].GetCurrentAnimatorStateInfo(0).tagHash == Mecanim.StringToHash(state);
		}
		
		public void ApplyUI3DCameraToRBILogo()
		{
			if (RbiLogo != null)
			{
				Utilities.SetRenderLayer(RbiLogo.transform, "RBI_Logo");
				// The camera mode changes only when a logo is assigned; with no logo both apply
				// methods leave the mode as it was.
				_currentCameraMode = eCameraMode.UI3D;
			}
		}
		
		public void ApplyDefaultCameraToRBILogo()
		{
			if (RbiLogo != null)
			{
				Utilities.SetRenderLayer(RbiLogo.transform, kDefaultLayer);
				_currentCameraMode = eCameraMode.Default;
			}
		}

		private void ApplyLightMode(eCameraMode camMode)
		{
			UI3DLights lights = GameObject.Find("UIRoot").GetComponent<UI3DLights>();
			lights.DirectionalLight.gameObject.SetActive(camMode == eCameraMode.Default);
			lights.SpotLight.gameObject.SetActive(camMode == eCameraMode.UI3D);
		}

		public void EnableDirectinalLight(bool aEnable)
		{
			DirectionalLight.SetActive(aEnable);
		}

	}
}
