using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

namespace Game
{
	/// <summary>
	/// Keeps one UIScreenView per UIScreenID and counts its users. The first CreateScreen makes the
	/// view, and only the DestroyScreen of the last user destroys it.
	/// </summary>
	public class UIScreenViewMgr
	{
		private static UIScreenViewMgr instance;


		/// <summary>
		/// Only the first instance made becomes Instance and is initialized. Later instances are
		/// left without a screen table.
		/// </summary>
		public UIScreenViewMgr()
		{
			if (instance != null)
			{
				return;
			}

			instance = this;

			Initialize();
		}


		/// <value>The ui main camera.</value>
		public Camera UIMainCamera
		{
			get;
			private set;
		}

		/// <value>The focus controller.</value>
		public UIFocusController FocusController
		{
			get;
			private set;
		}

		/// <value>The instance.</value>
		public static UIScreenViewMgr Instance
		{
			get
			{
				if (instance == null)
				{
					// The constructor stores itself in instance, so the new object need not be
					// kept here.
					new UIScreenViewMgr();
				}
				return instance;
			}
		}

		private Dictionary<UIScreenID, UIScreenView> loadedScreens;

		// *******************************************
		// PUBLIC FUNCTIONS
		// *******************************************

		private void Initialize()
		{
			loadedScreens = new Dictionary<UIScreenID, UIScreenView>();

			// If no UIRoot is found, the return also skips the camera lookup, so both
			// FocusController and UIMainCamera stay null.
			if (UIConfig.HasUIFocusController)
			{
				UIRoot uiRoot = (UIRoot)UnityEngine.Object.FindObjectOfType(typeof(UIRoot));
				if (uiRoot == null)
				{
					return;
				}
				FocusController = uiRoot.GetComponent<UIFocusController>();
			}

			// The tag must be defined in the project, or Unity throws. A defined tag with no
			// object gives null and leaves UIMainCamera null.
			GameObject mainCam = GameObject.FindGameObjectWithTag("UIMainCamera");
			if (mainCam == null)
			{
				return;
			}
			UIMainCamera = mainCam.GetComponent<Camera>();
		}

		/// <summary>
		/// Responsible for telling the UIFactory to create a any UIscreen.
		/// </summary>
		public void CreateScreen(UIScreenID screenId, string UILayer)
		{
			UIScreenView newScreen = null;

			// The first request makes the screen under the object tagged UILayer. Later requests
			// only add a user.
			if (!loadedScreens.ContainsKey(screenId))
			{
				// find the layer object the screen is parented to
				GameObject uiLayer = GameObject.FindGameObjectWithTag(UILayer);

				// create object based off the menu id and the addition of the parent object
				newScreen = UIScreenFactory.CreateScreenFromID(screenId, uiLayer);

				//add them to the list
				loadedScreens.Add(screenId, newScreen);

			}
			else
			{
				newScreen = loadedScreens[screenId];

				//one more user now holds this screen
				newScreen.ScreenCount++;
			}
		}

		/// <summary>
		/// Forcefully makes sure the given screen is destroyed from the GUI
		/// </summary>
		/// <param name="screenId"></param>
		public void DestroyScreen(UIScreenID screenId)
		{
			//check if the screen being asked is currently a part of the known screens
			if (loadedScreens.ContainsKey(screenId))
			{
				//if more than one user still holds this screen
				if (loadedScreens[screenId].ScreenCount > 1)
				{
					//remove one user
					loadedScreens[screenId].ScreenCount--;
				}
				else
				{
					// Reached when ScreenCount is 1 or less, so this is the last user leaving.
					UIScreenView viewToDestroy = loadedScreens[screenId];
					if (viewToDestroy != null)
					{
						//remove it from our UI object and the reference to the factory, they have no need of it anymore.
						viewToDestroy.Destroy();
						loadedScreens.Remove(screenId);
						UIScreenFactory.DestroyScreenFromID(screenId);
					}
				}
			}
		}

		/// <summary>
		/// Causes the given screen to become visible to the user
		/// </summary>
		/// <param name="screenId"></param>
		/// <param name="primaryDevice"></param>
		public void EnterScreen(UIScreenID screenId, Device primaryDevice)
		{
			//check if the screen being asked is currently a part of the known screens
			if (loadedScreens.ContainsKey(screenId))
			{
				UIScreenView UIscreen = loadedScreens[screenId];
				if (UIscreen != null)
				{
					// Set before Show, so the screen already has its device when it shows.
					UIscreen.PrimaryDevice = primaryDevice;

					//let the known view screen know we want to display it
					UIscreen.Show();
				}
			}
		}

		/// <summary>
		/// Causes the given screen to no longer be visible to the user
		/// </summary>
		/// <param name="screenId"></param>
		public void LeaveScreen(UIScreenID screenId)
		{
			//check if the screen being asked is currently a part of the known screens
			if (loadedScreens.ContainsKey(screenId))
			{
				UIScreenView UIscreen = loadedScreens[screenId];
				if (UIscreen != null)
				{
					UIscreen.Hide();
					// Cleared after Hide. Device.Invalid marks a screen with no user.
					UIscreen.PrimaryDevice = Device.Invalid;
				}
			}
		}

		/// <summary>
		/// An id with no loaded screen is ignored, as in the other screen calls.
		/// </summary>
		public void FocusScreen(UIScreenID screenId)
		{
			//check if the screen being asked is currently a part of the known screens
			if (loadedScreens.ContainsKey(screenId))
			{
				UIScreenView UIscreen = loadedScreens[screenId];
				if (UIscreen != null)
				{
					UIscreen.Focus();
				}
			}
		}

		public void UnfocusScreen(UIScreenID screenId)
		{
			//check if the screen being asked is currently a part of the known screens
			if (loadedScreens.ContainsKey(screenId))
			{
				UIScreenView UIscreen = loadedScreens[screenId];
				if (UIscreen != null)
				{
					UIscreen.Unfocus();
				}
			}
		}

		/// <summary>
		/// Null for a screen never created or already destroyed.
		/// </summary>
		public UIScreenView GetScreen(UIScreenID screenId)
		{
			//check if the screen being asked is currently a part of the known screens
			if (loadedScreens.ContainsKey(screenId))
			{
				return loadedScreens[screenId];
			}
			return null;
		}
	}
}
