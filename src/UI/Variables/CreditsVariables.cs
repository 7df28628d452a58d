using UnityEngine;

namespace Game
{
    public class CreditsVariables : AnimatedScreenVariables
    {
        // The parent of the credit lines, and the line made for each credit label.
        [SerializeField]
        private GameObject _linesContainer;
        public GameObject LinesContainer { get { return _linesContainer; } }

        [SerializeField]
        private UILabel _linePrefab;
        public UILabel LinePrefab { get { return _linePrefab; } }

        // Offset from a line to the next one, and the number of lines of a page.
        [SerializeField]
        private Vector3 _lineSpacing = new Vector3(0f, -30f, 0f);
        public Vector3 LineSpacing { get { return _lineSpacing; } }

        [SerializeField]
        private int _linesPerPage = 12;
        public int LinesPerPage { get { return _linesPerPage; } }
    }
}
