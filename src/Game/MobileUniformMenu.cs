/*
 * Shows a vertical menu of up to three uniforms for one team and reports the confirmed choice as a
 * uniform Id through OnUniformSelected. OnEnable builds the renderers once; Show filters the
 * team's uniforms by side, picks a starting entry and subscribes to the shared focus controller's
 * select, back and generic inputs. The bumpers and Start pick entries 0 to 2 through SetSelected,
 * which refuses locked uniforms with an error sound and popup. Select confirms an unlocked choice
 * and back restores the entry held when the menu opened; both end in Hide, which reports the
 * choice, unsubscribes and deactivates the menu.
 */
using GameFramework.User;
using UnityEngine;
using System;
using System.Collections.Generic;
using Game;
using GameFramework;

namespace Game
{
    public class MobileUniformMenu : MonoBehaviour
    {
        /// <summary>
        /// Called by Hide with the Id of the chosen entry; it starts as an empty delegate so it can
        /// be called with no subscriber.
        /// </summary>
        public Action<int> OnUniformSelected = delegate(int _){};

        private const float kFullAlpha = 1.0f;
        private const float kLowAlpha = 0.1f;
        /// <summary>
        /// Number of renderers built in OnEnable and looped over by UncheckAllUniform and
        /// ResetScaleOnAllUniform, whether or not each one has data.
        /// </summary>
        private const int kUniformCount = 3;
        [SerializeField]
        private UniformTexturesBank _uniformsBank;
        public UIUniformRenderer UniformRendererPrefab;

        public UIObjectAlpha SelectButton;
        public GameObject UniformSection;
        public GameObject MobileLockedInfoPopup;
        
        public UniformTexturesBank UniformsBank { get { return _uniformsBank; } }

        public bool IsMenuShowed { get; private set; }

        private UIUniformRenderer[] _uniformRenderers;
        private eTeam _team;
        private TeamSide _teamSide;

        /// <summary>
        /// Hide sets this to null, so every Show after a Hide rebuilds the uniform list.
        /// </summary>
        private UniformSelectionData _choosenUniform;
        private List<UniformSelectionData> _uniformsData;

        /// <summary>
        /// Entry index that Show starts on and that OnBackInput restores.
        /// </summary>
        private int _indexOfUniformWhenEntered;

        /// <summary>
        /// Stays -1 until the first accepted selection, so SetSelected knows that no renderer has
        /// been shifted yet.
        /// </summary>
        private int _choosenUniformIndex = -1;

        private readonly Vector3 kNormalScale = Vector3.one;
        private readonly Vector3 kSelectedScale = new Vector3(1.1f, 1.1f, 1.1f);
        /// <summary>
        /// Leftward shift added to the selected renderer and subtracted again when it is
        /// deselected.
        /// </summary>
        private readonly Vector3 kSelectedOffset = new Vector3(-15f, 0f, 0f);
        /// <summary>
        /// Renderer i sits at y = -133 * i, so at 0, -133 and -266.
        /// </summary>
        private readonly Vector3 kRendererSpacing = new Vector3(0f, -133f, 0f);
        private Transform _lockedMenuParentTransform;
        private MobileLockedInfoPopupMenu _lockedInfoPopupInstance;

        /// <summary>
        /// The null check keeps renderer creation to one run, even though OnEnable runs again each
        /// time Show reactivates the object.
        /// </summary>
        public void OnEnable()
        {
            if (_uniformRenderers != null)
            {
                return;
            }
            _uniformRenderers = new UIUniformRenderer[kUniformCount];

            for (int i = 0; i < kUniformCount; i++)
            {
                UIUniformRenderer uniformRenderer =
                    ((GameObject) Instantiate(UniformRendererPrefab.gameObject)).GetComponent<UIUniformRenderer>();
                uniformRenderer.transform.parent = UniformSection.transform;
                uniformRenderer.transform.localPosition = kRendererSpacing * i;
                uniformRenderer.transform.localRotation = Quaternion.identity;
                uniformRenderer.transform.localScale = Vector3.one;
                
                SetInFocusAndActivate setInFocus = uniformRenderer.gameObject.AddComponent<SetInFocusAndActivate>();
                // Renderer i fakes the generic input i steps after LeftBumper in the enum;
                // OnGenericInput maps LeftBumper, RightBumper and Start to entries 0, 1 and 2.
                setInFocus.InputsToFake[0] = UIFocusController.GenericInputs.LeftBumper + i;

                _uniformRenderers[i] = uniformRenderer;
                uniformRenderer.transform.FindChild( "TeamWindow" ).gameObject.layer = LayerMask.NameToLayer( "UI" );
                Destroy(uniformRenderer.GetComponent<UIButtonScale>());
            }
        }

        public void Show(TeamSide teamSide, eTeam team, eUniformType uniformType)
        {
            _teamSide = teamSide;
            // The popup is created on the first Show only; it goes under the transform from
            // SetLockedMenuTransform if one was set by then, otherwise under this object's parent.
            if (_lockedInfoPopupInstance == null)
            {
                _lockedInfoPopupInstance =
                    ((GameObject) Instantiate(MobileLockedInfoPopup)).GetComponent<MobileLockedInfoPopupMenu>();
                _lockedInfoPopupInstance.transform.parent = _lockedMenuParentTransform ?? transform.parent;
                _lockedInfoPopupInstance.transform.localPosition = Vector3.zero;
                _lockedInfoPopupInstance.transform.localRotation = Quaternion.identity;
                _lockedInfoPopupInstance.transform.localScale = Vector3.one;
            }
            gameObject.SetActive(true); 
            UncheckAllUniform();

            // Rebuilds when there is no current choice (first Show, or any Show after Hide) or the
            // team has changed; _team is compared here before it is updated below.
            if (_choosenUniform == null || _team != team )
            {
                List<UniformSelectionData> uniformDataList = team.GetUniformMenuData(UniformsBank);
                _uniformsData = new List<UniformSelectionData>();
                bool isHomeTeam = teamSide == TeamSide.Home;

                // Home drops entry 1 and away drops entry 0, so the filtered list keeps one side
                // uniform and then entries 2 onward; filtered entry k equals full entry k + 1 for
                // every k of 1 or more.
                for (int i = 0; i < uniformDataList.Count; i++)
                {
                    if (isHomeTeam && i == 1)
                    {
                        continue;
                    }
                    if (!isHomeTeam && i == 0)
                    {
                        continue;
                    }

                    _uniformsData.Add(uniformDataList[i]);
                }

                // Renderers beyond the filtered count keep whatever data they showed before.
                for (int i = 0; i < _uniformsData.Count; i++)
                {
                    _uniformRenderers[i].SetData(_uniformsData[i]);
                    _uniformRenderers[i].gameObject.SetActive( true );
                }

                // A negative type means none was given: a new team starts at entry 0, and the same
                // team keeps a previous choice above 0. A positive type is shifted down by one, so
                // type 2 maps to entry 1, and type 0 maps to entry 0.
                int uniformIndex = (int) uniformType;
                if (uniformIndex < 0)
                {
                    if (_team != team)
                    {
                        _indexOfUniformWhenEntered = 0;
                    }
                    else if (_choosenUniformIndex > 0)
                    {
                        _indexOfUniformWhenEntered = _choosenUniformIndex;
                    }
                    else
                    {
                        _indexOfUniformWhenEntered = 0;
                    }
                }
                else if (uniformType > 0)
                {
                    uniformIndex--;
                    _indexOfUniformWhenEntered = uniformIndex;
                }
                else
                {
                    _indexOfUniformWhenEntered = uniformIndex;
                }
            }
            else
            {
                // Reached only when Show is called again before Hide, so the current choice is
                // kept.
                _indexOfUniformWhenEntered = _choosenUniformIndex;
            }

            _team = team;

            IsMenuShowed = true;

            SetSelected( _indexOfUniformWhenEntered );

            UIScreenViewMgr.Instance.FocusController.OnInputSelectReceived += OnSelectInput;
            UIScreenViewMgr.Instance.FocusController.OnInputBackReceived += OnBackInput;
            UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived += OnGenericInput;
        }

        /// <summary>
        /// Looks the uniform up in the full, unfiltered team list: entry 0 by the side's integer
        /// value, and entry k above 0 at k + 1, matching the filtered list. An unlocked uniform
        /// moves the enlarged, shifted highlight from the previous index to this one; a locked one
        /// keeps the old choice and opens the popup.
        /// </summary>
        private void SetSelected(int index)
        {
            UniformSelectionData newUniform =
                _team.GetUniformMenuData(UniformsBank)[index == 0 ? (int) _teamSide : 1 + index];

            if (!newUniform.IsLocked)
            {
                UISound.Play( UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric );
                UncheckAllUniform();
                ResetScaleOnAllUniform();
                _choosenUniform = newUniform;
                // Undoes the previous renderer's shift, since otherwise the offsets would add up
                // over repeated selections.
                if (_choosenUniformIndex >= 0)
                {
                    _uniformRenderers[_choosenUniformIndex].transform.localPosition -= kSelectedOffset;
                    _uniformRenderers[_choosenUniformIndex].transform.localScale = kNormalScale;
                }
                _choosenUniformIndex = index;

                _uniformRenderers[_choosenUniformIndex].transform.localScale = kSelectedScale;
                _uniformRenderers[_choosenUniformIndex].transform.localPosition += kSelectedOffset;
                _uniformRenderers[_choosenUniformIndex].Selected = true;
                
            }
            else
            {
                UISound.Play( UISound.SoundType.eError, UISound.SoundEvent.eGeneric );
                _lockedInfoPopupInstance.Open( Localization.instance.Get( UIConfig.kLockableUniformPrefix +
                                                                          newUniform.Uniform.ToString() ) );
            }
        }
        
        private void Hide()
        {
            // Must run before _uniformsData is cleared below; it reports the Id of the filtered
            // entry at the chosen index.
            OnUniformSelected(_uniformsData[_choosenUniformIndex].Id);

            UIScreenViewMgr.Instance.FocusController.OnInputSelectReceived -= OnSelectInput;
            UIScreenViewMgr.Instance.FocusController.OnInputBackReceived -= OnBackInput;
            UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived -= OnGenericInput;

            gameObject.SetActive(false);
            IsMenuShowed = false;
            _choosenUniform = null;
            _uniformsData.Clear();
            _uniformsData = null;
        }

        private void OnBackInput( bool isDown, Device device )
        {
            // Reselects the entry held when the menu opened and confirms it, discarding any choice
            // made while the menu was open.
            if (!isDown && !_lockedInfoPopupInstance.IsOpen)
            {
                SetSelected( _indexOfUniformWhenEntered );
                Hide();
            }
        }

        private void UncheckAllUniform()
        {
            for (int i = 0; i < kUniformCount; i++)
            {
                _uniformRenderers[i].Selected = false;
            }
        }

        private void ResetScaleOnAllUniform()
        {
            for (int i = 0; i < kUniformCount; i++)
            {
                _uniformRenderers[i].transform.localScale = kNormalScale;
            }
        }

        private void OnSelectInput( bool isDown, Device device )
        {
            // Confirms only an unlocked choice while the popup is closed; any other release closes
            // the popup.
            if ( !isDown && !_choosenUniform.IsLocked && !_lockedInfoPopupInstance.IsOpen )
            {
                Hide();
            }
            else if (!isDown)
            {
                _lockedInfoPopupInstance.Close();
            }
        }
        
        private void OnGenericInput( UIFocusController.GenericInputs input, bool isDown, Device device )
        {
            if ( !isDown && !_lockedInfoPopupInstance.IsOpen )
            {
                switch (input)
                {
                    case UIFocusController.GenericInputs.LeftBumper:
                        SetSelected( 0 );
                        break;

                    case UIFocusController.GenericInputs.RightBumper:
                        SetSelected( 1 );
                        break;

                    case UIFocusController.GenericInputs.Start:
                        SetSelected( 2 );
                        break;
                }
            }
        }
        
        /// <summary>
        /// Only affects a popup that does not exist yet, because Show reads this transform once,
        /// when it creates the popup.
        /// </summary>
        public void SetLockedMenuTransform( Transform lockedMenuParentTransform )
        {
            _lockedMenuParentTransform = lockedMenuParentTransform;
        }
    }
}
