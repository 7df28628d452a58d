/*
 * Shares one player's buttons and axes across the network so that other code can read them like
 * local input. On the owning peer, Update copies Unity's Input values into dictionaries keyed by
 * input name. OnSerializeNetworkView sends axes and then buttons in array order, and the receiving
 * peer reads them back in the same order, so both arrays must match on every peer. GetAxis and
 * GetButton read those dictionaries once Awake has filled them. Network instantiation registers
 * the component with the multiplayer manager and player factory, and destruction detaches it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class NetworkInput : MonoBehaviour
    {
        Dictionary<string, Button> _inputButtons;
        Dictionary<string, float> _inputAxis;

        bool _isInitialized = false;
        InputUtils.eInput[] _axisInputNames = new InputUtils.eInput[] { InputUtils.eInput.AnalogHorizontal, InputUtils.eInput.AnalogVertical, InputUtils.eInput.DPad_Horizontal, InputUtils.eInput.DPad_Vertical };
        /// <summary>
        /// Replaced in Awake with resolved input names; index order must match _axisInputNames, and
        /// the same holds for the button arrays.
        /// </summary>
        string[] _axisNames = new string[] { "AnalogHorizontal", "AnalogVertical", "DPad_Horizontal", "DPad_Vertical" };
        
        InputUtils.eInput[] _buttonsInputNames = new InputUtils.eInput[] { 
            InputUtils.eInput.Fielding_Throw,
            InputUtils.eInput.Fielding_Switch,
            InputUtils.eInput.UI_LeftBumper,
            InputUtils.eInput.UI_RightBumper,
            InputUtils.eInput.Pitching_Pitch, 
            InputUtils.eInput.Pitching_PickOff};
        string[] _buttonsNames = new string[] { 
            "Fielding_Throw",
            "Fielding_Switch",
            "UI_LeftBumper",
            "UI_RightBumper",             
            "Pitching_Pitch", 
            "Pitching_PickOff" };

        int _device = -1;

        void Awake()
        {
            _device =(int) ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device;

            _inputAxis = new Dictionary<string, float>(_axisNames.Length);
            for (int i = 0; i < _axisNames.Length; i++)
            {
                // Names are resolved for device index 0, so every key is a device-0 name.
                _axisNames[i] = InputUtils.GetInputName(_axisInputNames[i], 0);

                _inputAxis.Add(_axisNames[i], 0.0f);
            }

            _inputButtons = new Dictionary<string, Button>(_buttonsNames.Length);
            for (int i = 0; i < _buttonsNames.Length; i++)
            {
                _buttonsNames[i] = InputUtils.GetInputName(_buttonsInputNames[i], 0);
                _inputButtons.Add(_buttonsNames[i], new Button());
            }
            _isInitialized = true;
        }

        void Update()
        {
            // Only the instance owned by this peer samples local input; the others keep the values
            // last received.
            if (!networkView.isMine)
                return;


            foreach (string axisName in _axisNames)
                _inputAxis[axisName] = Input.GetAxis(axisName);
             
            foreach (string buttonName in _buttonsNames)
            {
                Button button = _inputButtons[buttonName];
                button.Get = Input.GetButton(buttonName);
            }
        }
        public float GetAxis(string axisName)
        {
            axisName=axisName.Replace("_C4","_C0");//for user device 4 in story mode is the same as 0
             // Returns 0 before Awake; after that, a name missing from the dictionary throws
             // KeyNotFoundException.
             return _isInitialized ? _inputAxis[axisName] : 0.0f;
        }

        public bool GetButton(string buttonName)
        {
            buttonName=buttonName.Replace("_C4","_C0");//for user device 4 in story mode is the same as 0
            return _isInitialized ? _inputButtons[buttonName].Get : false;
        }

        public bool GetButtonDown(string buttonName)
        {
            return false;
        }

        public bool GetButtonUp(string buttonName)
        {
            return false;
        }
        void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
        {
            // Nothing is sent or read until Awake has built the dictionaries.
            if (!_isInitialized)
                return;

            if (stream.isWriting)
            {
                foreach (string axisName in _axisNames)
                {
                    float axis = _inputAxis[axisName];
                    stream.Serialize(ref axis);
                }
            }
            else
            {
                foreach (string axisName in _axisNames)
                {
                    float axis = 0.0f;
                    stream.Serialize(ref axis);
                    _inputAxis[axisName] = axis;
                }
            }

            foreach (string buttonName in _buttonsNames)
            {
                Button button = _inputButtons[buttonName];

                // Serialize by ref writes the flag when sending and overwrites it when receiving,
                // so one loop serves both directions; Button is a class, so the ref points into
                // the object stored in the dictionary.
                stream.Serialize(ref button.Get);
            }
        }

        void OnNetworkInstantiate(NetworkMessageInfo info)
        {
            ManagerSingleton<MultiplayerManager>.Instance.OnInstantiateNetworkInput(this);

            ManagerSingleton<PlayerFactory>.Instance.OnNetworkInstanceCreated(this);
        }

        void OnDestroy()
        {
            // Detaches only while the manager singleton is still valid.
            if(ManagerSingleton<MultiplayerManager>.IsValid())
                ManagerSingleton<MultiplayerManager>.Instance.DetachNetworkInput(this);
            
        }

        class Tuple
        {
            public Tuple(string name, Type type, object value)
            {
                Name = name;
                Type = type;
                Value=value;
            }
            public string Name { get; set; }
            public Type Type { get; set; }
            public object Value { get; set; }
        }

        /// <summary>
        /// A class rather than a struct, so updating Get through a fetched reference changes the
        /// entry held in the dictionary.
        /// </summary>
        class Button
        {
            public bool Get;
        }
    }
}
