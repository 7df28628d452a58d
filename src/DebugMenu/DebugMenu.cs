/*
 * Declares the debug menu as a manager singleton implementing IPageStack. It has fields for a root
 * page, a UI container, a background panel, a scrolling page holder, a back button and a list of
 * pages used as the stack. Init marks the menu's GameObject to survive scene loads. As written,
 * the navigation, page operation, rendering, show/hide and stack members do nothing, TopPage
 * returns null and IsVisible returns false.
 */
using GameFramework.UI;
using GameFramework.reflection;

using System;
using System.Collections.Generic;

using UnityEngine;


// References namespaces
using Color = UnityEngine.Color;
using Matrix4x4 = UnityEngine.Matrix4x4;
using Rectangle = UnityEngine.Rect;
using Quaternion = UnityEngine.Quaternion;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Vector4 = UnityEngine.Vector4;


namespace GameFramework.debug
{
    /// <summary>
    /// Debug menu.
    /// </summary>
    public class DebugMenu : ManagerSingleton<DebugMenu>, IPageStack
    {
        // constants
        const float kButtonWidth = 30F;
        GameFramework.debug.control.Page _rootPage;        
        GameFramework.UI.Container _root;
        GameFramework.UI.Panel _background;
        GameFramework.UI.ScrollView _pageHolder;        
        GameFramework.UI.Button backButton;

        List<GameFramework.debug.control.Page> _stack = new List<GameFramework.debug.control.Page>();

        protected override void Init()
        {
            // Keeps the singleton across scene changes, so the menu outlives the scene that
            // created it.
            DontDestroyOnLoad(gameObject);
        }
        
        // ============================================================
        // INavigatable methods
        // ============================================================        

        public void OnUp()
        {
        }
        
        public void OnDown()
        {
        }
        
        public void OnEnter()
        {
        }        
        
        public void OnBack()
        {
        }      
                
        // ============================================================
        // Operations
        // ============================================================
              
        public void Add(GameFramework.debug.control.Page page)
        {
        }   
        
        public void Remove(GameFramework.debug.control.Page page)
        {
        }
        
        // ======================================================
        // Rendering
        // ======================================================
        
        public void OnGUI()
        {
        }        
        
        GameFramework.debug.control.Page TopPage
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Starting with an empty handler lets the event be raised without a null check, even when
        /// nothing subscribes.
        /// </summary>
        public event Action OnHidden = () => { };
        
        public void Show()
        {
        }

        public void Hide()
        {
        }

        public bool IsVisible()
        {
            return false;
        }

        public void SetTop(GameFramework.debug.control.Page page)
        {
        }

        public void Push(GameFramework.debug.control.Page page)
        {
        }

        public void Pop()
        {
        }
    }
}
