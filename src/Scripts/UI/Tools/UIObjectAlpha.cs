/*
 * Applies one alpha value to every UIWidget on this object and its children. The widget list is
 * collected again on each Alpha assignment, so children added after Start still get the value.
 */
using UnityEngine;

namespace Game
{
    public class UIObjectAlpha : MonoBehaviour
    {
        protected UIWidget[] _widgets = null;
        private float _alpha = 1.0f;

        public float Alpha
        {
            get
            {
                return _alpha;
            }
            set
            {
                _alpha = value;
                // Collecting here, not only in Start, also covers assignments made before Start
                // has run.
                UpdateWidgetsList();
                if (_widgets != null)
                {
                    for (int i = 0; i < _widgets.Length; ++i)
                    {
                        _widgets[i].alpha = _alpha;
                    }
                }
            }
        }

        private void Start()
        {
            UpdateWidgetsList();
        }

        private void UpdateWidgetsList()
        {
            _widgets = GetComponentsInChildren<UIWidget>();
        }
    }
}
