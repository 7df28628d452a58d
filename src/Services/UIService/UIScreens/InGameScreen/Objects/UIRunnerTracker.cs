using UnityEngine;

namespace Game
{
    /// <summary>
    /// A runner's dot on the HUD minimap: it follows its runner between the minimap's bases, and lets the runner go
    /// once he has scored or is out so the dot can follow the next batter.
    /// </summary>
    public class UIRunnerTracker : MonoBehaviour
    {
        private UISprite _sprite;
        private Runner _runner;

        // The minimap positions of the bases, in eBaseType order
        public Transform[] UiBasePositions { get; set; }

        public Runner Runner
        {
            get
            {
                return _runner;
            }
            set
            {
                _runner = value;
                UpdateTracker();
            }
        }

        private void Awake()
        {
            _sprite = GetComponent<UISprite>();
        }

        private void Update()
        {
            UpdateTracker();
        }

        private void UpdateTracker()
        {
            if (_runner != null && (_runner.ActiveState == Runner.eActiveState.BattedIn || _runner.ActiveState == Runner.eActiveState.Retired))
            {
                _runner = null;
            }

            bool isVisible = _runner != null && _runner.ActiveState == Runner.eActiveState.Active && _runner.CurrentBase != null && UiBasePositions != null;

            if (_sprite != null)
            {
                _sprite.enabled = isVisible;
            }

            if (!isVisible)
            {
                return;
            }

            Base fromBase = _runner.CurrentBase;
            Base toBase = _runner.NextBase != null ? _runner.NextBase : fromBase;

            Vector3 fromPosition = fromBase.GetPosition();
            Vector3 basePath = toBase.GetPosition() - fromPosition;
            float progress = 0.0f;
            if (basePath.sqrMagnitude > 0.0f)
            {
                progress = Mathf.Clamp01(Vector3.Dot(_runner.GetPosition() - fromPosition, basePath) / basePath.sqrMagnitude);
            }

            Transform fromUiBase = UiBasePositions[(int)fromBase.BaseType];
            Transform toUiBase = UiBasePositions[(int)toBase.BaseType];
            transform.position = Vector3.Lerp(fromUiBase.position, toUiBase.position, progress);
        }
    }
}
