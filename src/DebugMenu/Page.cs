/*
 * A navigable UI container for the debug menu that can own sub-pages, each paired with the button
 * that represents it. Assigning Stack passes the new page stack down through every sub-page, and
 * Dispose clears sub-pages through RemoveAllSubPages. The public VLayout list is created together
 * with the page.
 */
using GameFramework.UI;

using System;
using System.Collections;
using System.Collections.Generic;

namespace GameFramework.debug.control
{
    public class Page : Container, INavigatable
    {
        /// <summary>
        /// Keeps a sub-page together with the button that represents it in this page.
        /// </summary>
        class SubPage
        {
            public SubPage(Button button, Page page)
            {
                Button = button;
                Page = page;
            }

            public Button Button { get; set; }

            public Page Page { get; set; }
        }
        
        IPageStack _stack;
        List<SubPage> _subPages = new List<SubPage>();
        
        public VLayout list = new VLayout(0, 0);
        

        // ========================================================
        // Constructors
        // ========================================================
        
        public Page(string title) : base(0,0)
        {
        }
        
        // ========================================================
        // Stack
        // ========================================================
        
        public IPageStack Stack
        {
            get
            {
                return _stack;
            }
            
            set
            {
                // The change check stops the walk when the stack is already set. Each sub-page's
                // own setter carries the value one level further, so assigning at the root updates
                // the whole page tree.
                if(_stack != value)
                {
                    _stack = value;
                    _subPages.ForEach(sp => sp.Page.Stack = Stack);
                }
            }
        }
        

        // ========================================================
        // Disposal
        // ========================================================
        
        public override void Dispose()
        {
            // Sub-pages are released through the same method used to remove them all explicitly.
            RemoveAllSubPages();
        }
        
        
        // ========================================================
        // Operations
        // ========================================================
        
        public string Title { get; protected set; }
        
        public void Add(Page page)
        {
        }
        
        public void Remove(Page page)
        {            
        }

        public void RemoveAllSubPages()
        {
        }

        protected Page FindPage(Predicate<Page> predicate)
        {
            return null;
        }
        
        void OnSubPageClicked(Button button)
        {
        }
        
        // ========================================================
        // INavigatable        
        // ========================================================
        
        public override bool OnUp() 
        {
            return false;
        }

        public override bool OnDown()
        {
            return false;
        }

        public override void OnEnter()
        {            
        }
            
        public override void OnFocus()
        {
        }
            
        public override void OnUnfocus()
        {
        }        
    }    
}
