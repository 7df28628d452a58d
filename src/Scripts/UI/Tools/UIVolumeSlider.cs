/*
 * Holds a volume in [0,1], shown as the thumb's local x (value times bar width) and as a label
 * from 0 to 100. Directional input from the focused device, polled in Update, moves it by one step
 * per change of quadrant and ends the change at once; NGUI press and drag on the bar set it from
 * the pointer and end the change on release. Every user change passes through ChangeValue, which
 * rounds to hundredths and raises OnValueChanged only when the value moves; the Value setter shows
 * a value without raising anything.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// A volume from 0 to 1: left and right on the focused slider move it by a step, a touch or a drag on its bar sets
    /// it where the finger is. The listeners hear each change, and the end of a change.
    /// </summary>
    public class UIVolumeSlider : MonoBehaviour
    {
        public delegate void ValueChanged(float value);
        public delegate void ValueChangeFinish();

        public event ValueChanged OnValueChanged = delegate { };
        public event ValueChangeFinish OnValueChangeFinish = delegate { };

        [SerializeField]
        private UILabel _descriptionLabel;

        [SerializeField]
        private UILabel _valueLabel;

        // The bar: its left end is the local origin of the slider, its length is _barWidth.
        [SerializeField]
        private Transform _thumb;

        /// <summary>
        /// Bar length in the slider's local units, used both to place the thumb and to map the
        /// pointer; zero or less leaves pointer input without effect.
        /// </summary>
        [SerializeField]
        private float _barWidth = 200f;

        /// <summary>
        /// With 0.1, ten presses go from 0 to 1.
        /// </summary>
        [SerializeField]
        private float _step = 0.1f;

        private float _value;
        /// <summary>
        /// Set by a press on the bar; it gates drag updates, and only a release that follows such a
        /// press ends the change.
        /// </summary>
        private bool _isPressed;
        private Device _focusedDevice = Device.Invalid;
        private InputUtils.eInputQuadrant _lastQuadrant = InputUtils.eInputQuadrant.None;

        public string Description
        {
            get { return _descriptionLabel != null ? _descriptionLabel.text : string.Empty; }
            set
            {
                if (_descriptionLabel != null)
                {
                    _descriptionLabel.text = value;
                }
            }
        }

        /// <summary>
        /// The volume shown; setting it does not tell the listeners.
        /// </summary>
        public float Value
        {
            get { return _value; }
            set
            {
                // Clamped but not rounded to hundredths, unlike user changes.
                _value = Mathf.Clamp01(value);
                Refresh();
            }
        }

        /// <summary>
        /// Forgets the touch and the focus in progress.
        /// </summary>
        public void Reset()
        {
            _isPressed = false;
            _focusedDevice = Device.Invalid;
            _lastQuadrant = InputUtils.eInputQuadrant.None;
        }

        private void Awake()
        {
            UIEventDeviceListener listener = UIEventDeviceListener.Get(gameObject);
            listener.onItemFocused += OnFocused;
            listener.onItemUnfocused += OnUnfocused;
        }

        private void Update()
        {
            if (_focusedDevice == Device.Invalid)
            {
                return;
            }

            InputUtils.eInputQuadrant quadrant = InputUtils.GetInputQuadrant((int)_focusedDevice);
            if (quadrant != _lastQuadrant)
            {
                if (quadrant == InputUtils.eInputQuadrant.Left)
                {
                    ChangeValue(_value - _step);
                    // Raised even when the clamped value did not move, such as pressing right at
                    // 1.
                    OnValueChangeFinish();
                }
                else if (quadrant == InputUtils.eInputQuadrant.Right)
                {
                    ChangeValue(_value + _step);
                    OnValueChangeFinish();
                }
            }
            _lastQuadrant = quadrant;
        }

        // NGUI touch events on the collider of the bar.
        private void OnPress(bool isPressed)
        {
            // A disabled component or collider ignores both the press and the release.
            if (!enabled || (collider != null && !collider.enabled))
            {
                return;
            }

            if (isPressed)
            {
                _isPressed = true;
                ChangeValue(GetValueUnderPointer());
            }
            else if (_isPressed)
            {
                _isPressed = false;
                OnValueChangeFinish();
            }
        }

        /// <summary>
        /// The delta is unused: the value follows the absolute pointer position.
        /// </summary>
        private void OnDrag(Vector2 delta)
        {
            if (_isPressed)
            {
                ChangeValue(GetValueUnderPointer());
            }
        }

        private void ChangeValue(float value)
        {
            // Example: 0.456 becomes 0.46; a pointer left of the bar gives a negative ratio,
            // clamped to 0.
            value = Mathf.Clamp01(Mathf.Round(value * 100f) / 100f);
            // Skips the refresh and the event when the value stays, such as during a drag within
            // the same hundredth.
            if (Mathf.Approximately(value, _value))
            {
                return;
            }

            _value = value;
            Refresh();
            OnValueChanged(_value);
        }

        private void Refresh()
        {
            if (_thumb != null)
            {
                Vector3 position = _thumb.localPosition;
                position.x = _value * _barWidth;
                _thumb.localPosition = position;
            }

            if (_valueLabel != null)
            {
                // 0.46 shows as 46.
                _valueLabel.text = Mathf.RoundToInt(_value * 100f).ToString();
            }
        }

        // The volume at the finger (or mouse) along the bar.
        private float GetValueUnderPointer()
        {
            UICamera uiCamera = UICamera.FindCameraForLayer(gameObject.layer);
            if (uiCamera == null || uiCamera.cachedCamera == null || _barWidth <= 0f)
            {
                return _value;
            }

            // The first touch takes precedence over the mouse.
            Vector3 screenPosition = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
            Vector3 worldPosition = uiCamera.cachedCamera.ScreenToWorldPoint(screenPosition);
            Vector3 localPosition = transform.InverseTransformPoint(worldPosition);
            // With a bar 200 wide, local x 150 gives 0.75; outside the bar the ratio leaves [0,1]
            // until ChangeValue clamps it.
            return localPosition.x / _barWidth;
        }

        private void OnFocused(GameObject source, Device device)
        {
            _focusedDevice = device;
            // Unlike UIStepper, the last quadrant starts at None, so a direction already held when
            // focus arrives steps on the next Update.
            _lastQuadrant = InputUtils.eInputQuadrant.None;
        }

        private void OnUnfocused(GameObject source, Device device)
        {
            // Only the device that holds the focus clears it.
            if (device == _focusedDevice)
            {
                _focusedDevice = Device.Invalid;
            }
        }
    }
}
