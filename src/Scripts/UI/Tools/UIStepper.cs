/*
 * Keeps an integer step index from 0 to one less than the step count, which a derived class sets
 * along with a Refresh override that shows the step. Two inputs move it: Update polls the focused
 * device's direction quadrant and steps once per change of quadrant, and release events on the
 * arrow objects call Previous or Next. Both go through Step, which clamps or wraps, refreshes,
 * plays a sound and raises OnValueChanged, while SetValue only clamps and refreshes.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// A value picked among a number of steps: left and right on the focused stepper, or its previous and next arrows,
    /// go to the previous and next step (around when it loops) and tell the listeners that the value changed.
    /// </summary>
    public class UIStepper : MonoBehaviour
    {
        public delegate void ValueChanged();

        /// <summary>
        /// Starts with an empty handler so raising it with no listeners does not throw.
        /// </summary>
        public event ValueChanged OnValueChanged = delegate { };

        [SerializeField]
        protected GameObject _previousButton;

        [SerializeField]
        protected GameObject _nextButton;

        protected int _value;
        /// <summary>
        /// Set by derived classes; zero makes Step do nothing.
        /// </summary>
        protected int _stepCount;

        private Device _focusedDevice = Device.Invalid;
        /// <summary>
        /// Quadrant seen on the last frame, so holding a direction moves one step only.
        /// </summary>
        private InputUtils.eInputQuadrant _lastQuadrant = InputUtils.eInputQuadrant.None;

        public bool IsLooping { get; set; }

        public int GetValue()
        {
            return _value;
        }

        /// <summary>
        /// Shows the step; the listeners are not told.
        /// </summary>
        public void SetValue(int value)
        {
            // With 3 steps, SetValue(5) shows step 2; with no steps the upper bound is 0, so the
            // value becomes 0 rather than -1.
            _value = Mathf.Clamp(value, 0, Mathf.Max(_stepCount - 1, 0));
            Refresh();
        }

        public void Next()
        {
            Step(1);
        }

        public void Previous()
        {
            Step(-1);
        }

        protected virtual void Refresh()
        {
        }

        protected virtual void Awake()
        {
            UIEventDeviceListener listener = UIEventDeviceListener.Get(gameObject);
            listener.onItemFocused += OnFocused;
            listener.onItemUnfocused += OnUnfocused;

            if (_previousButton != null)
            {
                UIEventDeviceListener.Get(_previousButton).onItemReleased += OnPreviousReleased;
            }
            if (_nextButton != null)
            {
                UIEventDeviceListener.Get(_nextButton).onItemReleased += OnNextReleased;
            }
        }

        /// <summary>
        /// Drops the focus so a re-enabled stepper ignores directions until it is focused again.
        /// </summary>
        protected virtual void OnDisable()
        {
            _focusedDevice = Device.Invalid;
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
                    Previous();
                }
                else if (quadrant == InputUtils.eInputQuadrant.Right)
                {
                    Next();
                }
            }
            // Stored every frame, None included, so going back to the centre lets the same
            // direction step again.
            _lastQuadrant = quadrant;
        }

        private void Step(int direction)
        {
            if (_stepCount <= 0 || !IsInteractable())
            {
                return;
            }

            int value = _value + direction;
            if (value < 0 || value >= _stepCount)
            {
                if (!IsLooping)
                {
                    return;
                }
                // Adding the count first keeps the dividend non-negative, since the C# remainder
                // keeps its sign: with 4 steps, -1 gives 3 and 4 gives 0.
                value = (value + _stepCount) % _stepCount;
            }

            _value = value;
            // The value and display change before the listeners run, so they read the new step
            // through GetValue.
            Refresh();
            UISound.Play(UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric);
            OnValueChanged();
        }

        // A stepper whose colliders are disabled is shown inactive and does not change.
        private bool IsInteractable()
        {
            Collider ownCollider = collider;
            return ownCollider == null || ownCollider.enabled;
        }

        private void OnFocused(GameObject source, Device device)
        {
            _focusedDevice = device;
            // Takes the quadrant already held as the starting one, so a direction held when focus
            // arrives does not step until it is released and pressed again.
            _lastQuadrant = InputUtils.GetInputQuadrant((int)device);
        }

        private void OnUnfocused(GameObject source, Device device)
        {
            // Only the device that holds the focus clears it.
            if (device == _focusedDevice)
            {
                _focusedDevice = Device.Invalid;
            }
        }

        private void OnPreviousReleased(GameObject source, Device device)
        {
            Previous();
        }

        private void OnNextReleased(GameObject source, Device device)
        {
            Next();
        }
    }
}
