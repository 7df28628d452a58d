/*
 * Keeps a sprite background sized to a label. Setting Text writes the label and then widens the
 * background. Start passes the label's existing text through that setter, so the first layout
 * already fits.
 */
using UnityEngine;

namespace Game
{
    public class UILabelDynamicBackground : MonoBehaviour
    {
        [SerializeField]
        private UILabel _label = null;
        [SerializeField]
        private UISprite _background = null;

        [SerializeField]
        protected int _backgroundMarginLeft;
        [SerializeField]
        protected int _backgroundMarginRight;

        public UILabel Label { get { return _label; } }
        public UISprite Background { get { return _background; } }

        public string Text
        {
            get
            {
                return Label.text;
            }
            set
            {
                Label.text = value;
                // The width is the label's width plus both margins, so margins of 10 and 12 around
                // a 100-wide label give 122.
                Background.width = _backgroundMarginLeft + Label.width + _backgroundMarginRight;
            }
        }
        
        private void Start()
        {
            Text = Label.text;
        }
    }
}
