using UnityEngine;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
    /// <summary>
    /// The view of the credits: the credit labels, a page of lines at a time. The bumpers ask for the previous and the
    /// next page, back leaves.
    /// </summary>
    public class CreditsView : PagedScreenView<CreditsVariables>
    {
        protected List<UILabel> _lines = new List<UILabel>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uiScreenId">UI screen ID for this instance.</param>
        /// <param name="prefab">NGUI Prefab to use to show this screen.</param>
        /// <param name="destObj">Parent GameObject of this screen.</param>
        public CreditsView(UIScreenID uiScreenId, UnityEngine.Object prefab
            , GameObject destObj) : base(uiScreenId, prefab, destObj) { }

        /// <summary>
        /// Number of pages the credits fill.
        /// </summary>
        public int PageCount
        {
            get
            {
                int linesPerPage = Mathf.Max(_menuVariables.LinesPerPage, 1);
                return Mathf.Max((_lines.Count + linesPerPage - 1) / linesPerPage, 1);
            }
        }

        /// <summary>
        /// Makes a line for each credit label: titles in upper case, spaces left empty.
        /// </summary>
        public void SetCredits(List<CreditsLabel> labels)
        {
            ClearLines();

            _menuVariables.Title.text = UILocalization.kCreditsTitle;
            for (int i = 0; labels != null && i < labels.Count; ++i)
            {
                GameObject lineObject = NGUITools.AddChild(_menuVariables.LinesContainer, _menuVariables.LinePrefab.gameObject);
                UILabel line = lineObject.GetComponent<UILabel>();
                switch (labels[i].type)
                {
                    case CreditsLabel.LabelType.eTitle:
                        line.text = labels[i].text.ToUpper();
                        break;
                    case CreditsLabel.LabelType.eSpace:
                        line.text = string.Empty;
                        break;
                    default:
                        line.text = labels[i].text;
                        break;
                }
                _lines.Add(line);
            }
        }

        /// <summary>
        /// Shows the lines of the page.
        /// </summary>
        public void ShowPage(int pageIndex)
        {
            int linesPerPage = Mathf.Max(_menuVariables.LinesPerPage, 1);
            int firstLine = pageIndex * linesPerPage;
            for (int i = 0; i < _lines.Count; ++i)
            {
                bool isOnPage = i >= firstLine && i < firstLine + linesPerPage;
                _lines[i].gameObject.SetActive(isOnPage);
                if (isOnPage)
                {
                    _lines[i].transform.localPosition = _menuVariables.LineSpacing * (i - firstLine);
                }
            }
        }

        public override void Destroy()
        {
            ClearLines();
            base.Destroy();
        }

        private void ClearLines()
        {
            foreach (UILabel line in _lines)
            {
                if (line != null)
                {
                    UnityEngine.Object.Destroy(line.gameObject);
                }
            }
            _lines.Clear();
        }
    }
}
