/*
 * Drives one player's panel on the team selection screen, which shows either a team description or
 * a uniform picker. SetPanelState swaps the two sub-panels, and switching back to team navigation
 * also tears down the uniform list. The description methods fill the name, city and panel color
 * and instantiate a 3D logo under the logo container. SetUniformMenu builds a scroll list of
 * uniforms and registers its renderers as focus groups for one device. OnScrollListEvent reports
 * focus and selection through OnUniformChanged, and ResetUniformMenu releases the focus and the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;
using GameFramework;

public class TeamPanel : MonoBehaviour
{
    /// <summary>
    /// Assigned to the scroll list's ScrollingDuration each time the uniform menu is built.
    /// </summary>
    protected const float kScrollingDuration = 0.1f;
    public delegate void UniformChanged(TeamPanel source, int dataId);

    /// <summary>
    /// Spacing passed to UIScrollList: each uniform button sits 115 units below the previous one.
    /// </summary>
    protected readonly Vector3 kUniformButtonDelta = new Vector3(0.0f, -115.0f, 0.0f);

    [SerializeField]
    protected GameObject _uniformRendererPrefab = null;
    [SerializeField]
    protected GameObject _teamDescriptionPanel = null;
    [SerializeField]
    protected GameObject _uniformPanel = null;
    [SerializeField]
    protected GameObject _readyPanel = null;

    [SerializeField]
    protected UILabel _teamName = null;
    [SerializeField]
    protected UILabel _playerTag = null;
    [SerializeField]
    protected UILabel _teamCity = null;
    [SerializeField]
    protected UILabel _teamSide = null;

    [SerializeField]
    protected GameObject _teamLogoContainer = null;
    [SerializeField]
    protected Renderer _panelRenderer = null;

    [SerializeField]
    protected Renderer _playerNamePieceRenderer = null;

    [SerializeField]
    protected GameObject _lockInfoPanel = null;
    [SerializeField]
    protected UILabel _lockInfoTitle = null;
    [SerializeField]
    protected UILabel _lockInfoSubtitle = null;
    [SerializeField]
    protected UILabel _lockInfo = null;

    /// <summary>
    /// The device whose focus group the uniform menu holds; Invalid means none, so ResetUniformMenu
    /// skips the focus cleanup.
    /// </summary>
    protected Device _currentDevice = Device.Invalid;

    /// <summary>
    /// Null whenever no uniform menu is built; ResetUniformMenu relies on that to do nothing.
    /// </summary>
    protected UIScrollList<UniformSelectionData> _uniformScrollList = null;

    /// <summary>
    /// Only SetDescription(TeamData) sets this. A logo added through Set3DLogo or the two-argument
    /// overload is not kept, so SetPanelVisibility(true) does not restore it.
    /// </summary>
    private GameObject _logo3DPrefab = null;

    /// <summary>
    /// Starting with an empty handler lets the event be raised without a null check.
    /// </summary>
    public event UniformChanged OnUniformChanged = (source, dataId) => { };

    public TeamSelectionView.PlayerState CurrentState { get; protected set; }

    private void Awake()
    {
        // Awake clears every text and the logo, and starts the panel in team navigation.
        SetTeamSide(TeamSide.None);
        ResetDescription();
        SetPlayerName(string.Empty, Color.white);

        SetPanelState(TeamSelectionView.PlayerState.eTeamNav);
        _currentDevice = Device.Invalid;
    }

    public void SetPanelState(TeamSelectionView.PlayerState state)
    {
        CurrentState = state;

        if (state == TeamSelectionView.PlayerState.eTeamNav)
        {
            if (_uniformPanel != null)
            {
                _uniformPanel.SetActive(false);
                ResetUniformMenu();
            }

            if (_teamDescriptionPanel != null)
            {
                _teamDescriptionPanel.SetActive(true);
            }
        }
        else if (state == TeamSelectionView.PlayerState.eUniformNav)
        {
            if (_teamDescriptionPanel != null)
            {
                _teamDescriptionPanel.SetActive(false);
            }

            if (_uniformPanel != null)
            {
                _uniformPanel.SetActive(true);
            }
        }
    }

    public TeamSelectionView.PlayerState GetPanelState()
    {
        return CurrentState;
    }

    public void SetPanelVisibility(bool isVisible)
    {
        // Hiding destroys the logo instance and showing instantiates it again from the remembered
        // prefab, which survives the hide.
        if (_logo3DPrefab != null)
        {
            if (!isVisible)
            {
                RemoveLogoFromContainer();
            }
            else
            {
                AddLogoToContainer(_logo3DPrefab);
            }
        }

        // This releases the device focus held by the uniform list before the panel is deactivated.
        if (GetPanelState() == TeamSelectionView.PlayerState.eUniformNav && !isVisible)
        {
            ResetUniformMenu();
        }

        
        gameObject.SetActive(isVisible);
    }

    public void Set3DLogo(GameObject logoPrefab)
    {
        // Reset3DLogo also clears _logo3DPrefab, and it is not set again here.
        Reset3DLogo();
        AddLogoToContainer(logoPrefab);
    }

    private void AddLogoToContainer(GameObject logoPrefab)
    {
        if (logoPrefab != null && _teamLogoContainer != null)
        {
            NGUITools.AddChild(_teamLogoContainer, logoPrefab);
        }
    }

    public void Reset3DLogo()
    {
        RemoveLogoFromContainer();
        _logo3DPrefab = null;
    }

    private void RemoveLogoFromContainer()
    {
        if (_teamLogoContainer != null && _teamLogoContainer.transform.childCount > 0)
        {
            // Only the first child is destroyed, so each added logo needs a matching removal to
            // keep at most one in the container.
            UnityEngine.Object.Destroy(_teamLogoContainer.transform.GetChild(0).gameObject);
        }
    }

    public void ResetDescription()
    {
        if (_teamName != null)
        {
            _teamName.text = string.Empty;
        }

        if (_teamCity != null)
        {
            _teamCity.text = string.Empty;
        }

        if (_panelRenderer != null)
        {
            // Gray tints the first material to mark that no team is shown.
            _panelRenderer.materials[0].color = Color.gray;
        }

        Reset3DLogo();
    }

    public void SetDescription(TeamData data, GameObject logoPrefab)
	{
        Reset3DLogo();

		if (data != null)
		{
			if (_teamName != null)
			{
				// A random team shows the localized randomize text and an empty city, instead of
				// its name and city.
				_teamName.text = data.IsRandom ? UILocalization.kRandomizeTeam : data.TeamName.ToUpper();
			}

			if (_teamCity != null)
			{
				_teamCity.text = (data.IsRandom) ? string.Empty : data.TeamCity;
			}
            
			if (_panelRenderer != null)
			{
				_panelRenderer.materials[0].color = data.TeamColor;
            }

            if (_teamLogoContainer != null)
            {
                AddLogoToContainer(logoPrefab); 
            }
        }
		else
		{
			ResetDescription();
		}
	}

    public void SetDescription(TeamData data)
    {
        Reset3DLogo();

        // Passing null fills the text and color without a logo. The logo is then looked up in
        // TeamAssets by the team enum, stored, and added once.
        SetDescription(data, null);
        if (data != null)
        {
            _logo3DPrefab = ManagerSingleton<TeamAssets>.Instance.Teams[(int)data.Team].Logo3D;
            AddLogoToContainer(_logo3DPrefab); 
        }
    }

    public void SetUniformText()
    {
        // Unlike the other label writers, this has no null check, so _teamCity must be assigned.
        _teamCity.text = UILocalization.kUniformSelection;
    }

    /// <summary>
    /// Does the same as ResetDescription, except that the panel color is left unchanged.
    /// </summary>
    public void ResetTeamDescription()
    {
        if (_teamName != null)
        {
            _teamName.text = string.Empty;
        }

        if (_teamCity != null)
        {
            _teamCity.text = string.Empty;
        }

        Reset3DLogo();
    }

    public void SetReadyFlag(bool isReady, bool animated = false)
    {
        // An animated call can only show the flag: (false, true) changes nothing, while (false,
        // false) hides it.
        if (!animated || isReady)
        {
            if (_readyPanel != null)
            {
                _readyPanel.SetActive(isReady);
            }
        }
    }

    public void SetPlayerNameVisibility(bool isVisible)
    {
        if (_playerTag != null)
        {
            _playerTag.gameObject.SetActive(isVisible);
            // The name-piece renderer is toggled under the _playerTag check alone, so it must be
            // assigned whenever the tag is.
            _playerNamePieceRenderer.gameObject.SetActive(isVisible);
        }
    }

    public void SetPlayerName(string playerName, Color playerColor)
    {
        if (_playerTag != null)
        {
            _playerTag.text = playerName;
            _playerTag.color = playerColor;
        }
    }

    public void SetTeamSideVisibility(bool isVisible)
    {
        if (_teamSide != null)
        {
            _teamSide.gameObject.SetActive(isVisible);
        }
    }

    public void SetTeamSide(TeamSide side)
    {
        if (_teamSide != null)
        {
            // None clears the label; any other side is treated as Home or Away.
            if (side == TeamSide.None)
            {
                _teamSide.text = string.Empty;
            }
            else
            {
                _teamSide.text = (side == TeamSide.Home) ? UILocalization.kTeamHome : UILocalization.kTeamAway;
            }
        }
    }

    public void SetLockInfo(string info)
    {
        // All three lock labels must be assigned.
        _lockInfoTitle.text = UILocalization.kRBIChallenge.ToUpper();
        _lockInfoSubtitle.text = UILocalization.kHowToUnlock;
        _lockInfo.text= info;
    }

    public void SetUniformMenu(TeamData data, Device device, bool isHome, int selectedIndex)
    {
        var tmpList = new List<UniformSelectionData>();
        for (var i = 0; i < data.UniformsData.Count; ++i)
        {
            // Drops the other side's uniform: a home panel skips the entry at the Away index, an
            // away panel skips the one at the Home index, and every other entry is kept.
            if ((isHome && i == (int)UniformOwner.Away) || (!isHome && i == (int)UniformOwner.Home))
            {
                continue;
            }
                
            tmpList.Add(data.UniformsData[i]);
        }

        // Resetting first releases any earlier list, its event subscription and the device focus.
        ResetUniformMenu();
        
        _uniformScrollList = new UIScrollList<UniformSelectionData>(_uniformPanel,
                                                                _uniformRendererPrefab,
                                                                3,
                                                                kUniformButtonDelta);

        _uniformScrollList.SetData(tmpList);
        _uniformScrollList.ScrollingDuration = kScrollingDuration;
        _uniformScrollList.OnScrollListEvent += OnScrollListEvent;

        int selectedId = selectedIndex;
        // Maps the unfiltered index onto the filtered list: 2 becomes 1, while 0 and 1 both become
        // 0.
        if (selectedId > 0)
        {
            selectedId--;
        }
        _uniformScrollList.SetSelectedIndex(selectedId);

        List<List<GameObject>> groups = new List<List<GameObject>>();
        for (int i = 0; i < _uniformScrollList.Renderers.Count; ++i)
        {
            groups.Add(new List<GameObject> { (_uniformScrollList.Renderers[i] as MonoBehaviour).gameObject });
            UIUniformRenderer renderer = _uniformScrollList.Renderers[i] as UIUniformRenderer;
            
            // Each renderer's Id goes through the same mapping, with Id 0 becoming the Home value
            // and any other Id becoming Id−1; for example, Id 3 gives 2 and is selected when
            // selectedId is 2.
            renderer.Selected = (renderer.Data.Id == 0 ? (int)UniformOwner.Home : renderer.Data.Id - 1) == selectedId;
        }

        // Each renderer forms its own group, and the first renderer receives initial focus
        // regardless of which one is selected.
        UIScreenViewMgr.Instance.FocusController.SetFocusGroup(groups, device, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric);
        UIScreenViewMgr.Instance.FocusController.SetFocus(groups[0][0], device, true);
        // Recorded so that ResetUniformMenu can clear this device's focus later.
        _currentDevice = device;
    }

    protected void OnScrollListEvent(eScrollListEvents scrollListEvent, Device device, object obj)
    {
        UniformSelectionData uniformSelectionData = null;

        switch (scrollListEvent)
        {
            case eScrollListEvents.ItemFocused:
                // For these events, obj carries the item index into Data and Renderers.
                uniformSelectionData = _uniformScrollList.Data[(int)obj];

                // Focusing a locked uniform shows how to unlock it: trial mode gets the full-game
                // message, otherwise a localized string keyed by the prefix plus the uniform name.
                // OnUniformChanged is still raised for locked uniforms.
                if (uniformSelectionData.IsLocked)
                {
                    if (Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode)
                    {
                        SetLockInfo(UILocalization.kNeedFullGame);
                    }
                    else
                    {
                        SetLockInfo(Localization.instance.Get(UIConfig.kLockableUniformPrefix + uniformSelectionData.Uniform.ToString()));
                    }
                }

                OnUniformChanged(this, uniformSelectionData.Id);
                break;
            case eScrollListEvents.ItemSelected:
                uniformSelectionData = _uniformScrollList.Data[(int)obj];
                UIUniformRenderer uniformRenderer = _uniformScrollList.Renderers[(int)obj] as UIUniformRenderer;
                // A locked uniform is marked unselected and plays the error sound, and no change
                // is raised.
                uniformRenderer.Selected = !uniformSelectionData.IsLocked;
                if (!uniformSelectionData.IsLocked)
                {
                    OnUniformChanged(this, uniformSelectionData.Id);
                }
                else
                {
                    UISound.Play(UISound.SoundType.eError, UISound.SoundEvent.eGeneric);
                }
                break;
        }
    }

    public void ResetUniformMenu()
    {
        if (_uniformScrollList != null)
        {
            // Focus and the focus group are cleared before the list is dropped, and unsubscribing
            // stops the old list from raising events into this panel.
            if (_currentDevice != Device.Invalid)
            {
                UIScreenViewMgr.Instance.FocusController.SetFocus(null, _currentDevice, true);
                UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(_currentDevice);
                _currentDevice = Device.Invalid;
            }
            _uniformScrollList.OnScrollListEvent -= OnScrollListEvent;
            _uniformScrollList.Reset();
            _uniformScrollList = null;
        }
    }

    private void OnDestroy()
    {
        // Destroys the logo instance along with the panel.
        Reset3DLogo();
    }
}
