using UnityEngine;

namespace Game
{
    /// <summary>
    /// A stepper whose steps are texts: it shows its description and the label of the current step.
    /// </summary>
    public class UITextStepper : UIStepper
    {
        [SerializeField]
        private UILabel _descriptionLabel;

        [SerializeField]
        private UILabel _valueLabel;

        private CommonButtonData[] _data;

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
        /// The steps, in order.
        /// </summary>
        public CommonButtonData[] Data
        {
            get { return _data; }
            set
            {
                _data = value;
                _stepCount = _data != null ? _data.Length : 0;
                SetValue(_value);
            }
        }

        protected override void Refresh()
        {
            if (_valueLabel != null)
            {
                _valueLabel.text = (_data != null && _value < _data.Length) ? _data[_value].Label : string.Empty;
            }
        }
    }
}
