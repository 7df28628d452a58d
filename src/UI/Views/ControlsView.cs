using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// The view of the controls: a page for batting, fielding, running and pitching. The bumpers ask for the previous
    /// and the next page, back leaves.
    /// </summary>
    public class ControlsView : PagedScreenView<ControlsVariables>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uiScreenId">UI screen ID for this instance.</param>
        /// <param name="prefab">NGUI Prefab to use to show this screen.</param>
        /// <param name="destObj">Parent GameObject of this screen.</param>
        public ControlsView(UIScreenID uiScreenId, UnityEngine.Object prefab
            , GameObject destObj) : base(uiScreenId, prefab, destObj) { }

        public int PageCount
        {
            get { return _menuVariables.Pages.Length; }
        }

        /// <summary>
        /// Shows the page and its title.
        /// </summary>
        public void ShowPage(int pageIndex)
        {
            string[] subTitles = new string[]
            {
                UILocalization.kControlsSubTitleBattings,
                UILocalization.kControlsSubTitleFielding,
                UILocalization.kControlsSubTitleRunning,
                UILocalization.kControlsSubTitlePitching,
            };

            _menuVariables.Title.text = UILocalization.kControlsTitle;
            _menuVariables.SubTitle.text = pageIndex < subTitles.Length ? subTitles[pageIndex] : string.Empty;
            for (int i = 0; i < _menuVariables.Pages.Length; ++i)
            {
                _menuVariables.Pages[i].SetActive(i == pageIndex);
            }
        }
    }
}
