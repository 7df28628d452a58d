/*
 * Seats stop-motion spectators across the stadium's chairs and drives their animation and mood.
 * Update waits until the camera and simulation managers exist, then Initialize places the
 * spectators, builds a culler and subscribes to camera-mode, pre-render and game-model events. A
 * game event writes a mood event into every slice. On each pre-render, one slice of spectators
 * picks an animation from that mood's home or away distribution, and that slice's event is then
 * cleared, so a reaction spreads over kSlices frames. The crowd is not drawn in bat camera mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameFramework;
using Game;

using Random = UnityEngine.Random;

public class Crowd : MonoBehaviour
{
	/// <summary>
	/// Spectators are split into this many batches, and the frame count modulo 20 picks the batch
	/// whose mood updates.
	/// </summary>
	private const int kSlices = 20;
	private const float kCullerVolumeExtent = 60;
	private const int kCullerIteration = 4;

	[SerializeField]
	private List<Game.Spectator> _spectatorDefinitions;

	[SerializeField]
	CrowdConstants _crowdConstants;

	bool _initialized = false;

	Culler _culler;

	bool _visible = false;
	bool Visible
	{
		get { return _visible; }
		set
		{
			_visible = value;
		}
	}

	/// <summary>
	/// Pairs each spectator definition with its StopMotion animator, one pair per occupied chair.
	/// </summary>
	List<KeyValuePair<Game.Spectator, StopMotion>> _spectators;
	CrowdMaterialProvider _materialProvider;
    Dictionary<MoodEvent, MoodConstants> _moods;

    Game.BallGameModel Model { get { return ManagerSingleton<Game.BallGameModel>.Instance; } }
    /// <summary>
    /// One pending mood event per slice; None means the slice has nothing to apply.
    /// </summary>
    MoodEvent[] _lastMoodEvent;
    /// <summary>
    /// The side is shared by all slices, so a newer event also overwrites the side for slices not
    /// yet processed.
    /// </summary>
    Game.TeamSide _lastMoodEventSide;

    // Use this for initialization
    void Start ()
	{
		_initialized = false;
	}

	// Update is called once per frame
	void Update ()
	{
		// Initialize runs once, on the first frame both managers are valid.
		if (!_initialized && ManagerSingleton<Game.CameraManager>.IsValid() && ManagerSingleton<Game.SimulationManager>.IsValid())
		{
			Initialize();
		}
	}

	void Initialize()
	{
		GameObject[] allChairSets = GameObject.FindGameObjectsWithTag("ChairSet");

		_culler = new Culler(kCullerVolumeExtent, kCullerIteration);
		_spectators = new List<KeyValuePair<Game.Spectator, StopMotion>>();

		_materialProvider = new CrowdMaterialProvider(_crowdConstants);

		Visible = false;

        // Filling every slice with NormalFielding makes the first pass reset each spectator to a
        // sitting animation.
        _lastMoodEvent = new MoodEvent[kSlices];
        SetLastMoodEvent(MoodEvent.NormalFielding);

        _moods = new Dictionary<MoodEvent, MoodConstants>();
        foreach (MoodConstants c in _crowdConstants.MoodConstants)
        {
            // Dictionary.Add throws if two mood constants share the same MoodEvent.
            _moods.Add(c.MoodEvent, c);
        }

        if (_spectatorDefinitions.Count > 0)
		{
			foreach (GameObject chairSet in allChairSets)
			{
				Transform chairSetTransfo = chairSet.transform;
				int chairsCount = chairSetTransfo.childCount;
				for (int i = 0; i < chairsCount; ++i)
				{
					// Keep this probability of having a spectator
					if (Random.value > _crowdConstants.EmptySeatProbability)
					{		                
						Transform chairTransfo = chairSetTransfo.GetChild(i);
						// Chairs tagged NoChair stay empty.
						if (chairTransfo.gameObject.tag != "NoChair")
						{
							// Random.Range with int arguments excludes the maximum, so any
							// definition index can be chosen.
							int spectatorIndex = Random.Range(0, _spectatorDefinitions.Count);
							Game.Spectator definition = _spectatorDefinitions[spectatorIndex];

							Material material = _materialProvider.PickRandomMaterial(definition.Gender);
							// If there is no material for the definition's gender, the seat stays
							// empty.
							if (material != null)
							{
								// Each spectator starts on a random frame of the sit animation, so
								// neighbours are out of step.
								StopMotion animator = new StopMotion(chairTransfo, material, definition.Sit, definition.Sit.GetRandomFrameIndex());
								_spectators.Add(new KeyValuePair<Game.Spectator, StopMotion>(definition, animator));
								// A 1x2x1 box centred on the chair is the spectator's culling
								// volume.
								_culler.AddElement(animator, new Bounds(chairTransfo.position, new Vector3(1, 2, 1)));
							}
						}
					}
				}
			}
		}

		// Begin runs after every element has been added.
		_culler.Begin();

        ManagerSingleton<Game.CameraManager>.Instance.OnCameraModeChanged += OnCameraModeChanged;
        ManagerSingleton<Game.SimulationManager>.Instance.OnPreRender += Execute;
        // Initial visibility comes from the current mode, because the change event fires only on
        // later changes.
        SetCrowdVisibility(ManagerSingleton<Game.CameraManager>.Instance.CurrentMode);

		
        Model.OnBallCaught += OnBallCaught;
        Model.OnOffenseEvent += OnOffenseEvent;
        Model.OnOut += OnOut;
        Model.OnSafeCall += OnSafeCall;
        Model.OnRunScored += OnRunScored;
        Model.OnPlayReset += OnPlayReset;

        _initialized = true;
	}

	void OnDestroy()
	{
		// Each group of handlers is removed only while its singleton is still valid.
		if (ManagerSingleton<Game.CameraManager>.IsValid())
		{
			ManagerSingleton<Game.CameraManager>.Instance.OnCameraModeChanged -= OnCameraModeChanged;
		}

		if (ManagerSingleton<Game.SimulationManager>.IsValid())
		{
			ManagerSingleton<Game.SimulationManager>.Instance.OnPreRender -= Execute;
		}

		if (ManagerSingleton<Game.BallGameModel>.IsValid())
		{
			Model.OnBallCaught -= OnBallCaught;
			Model.OnOffenseEvent -= OnOffenseEvent;
			Model.OnOut -= OnOut;
			Model.OnSafeCall -= OnSafeCall;
			Model.OnRunScored -= OnRunScored;
			Model.OnPlayReset -= OnPlayReset;
		}
	}

	void SetCrowdVisibility(Game.CameraMode mode)
	{
		Visible = (mode != Game.CameraMode.Bat);
	}

	void Execute(float deltaTime)
	{
		if (Visible)
		{
			// Culling is run against the main camera only.
			_culler.Execute(new Camera[] { ManagerSingleton<Game.CameraManager>.Instance.GetCamera(Game.CameraManager.CameraInstance.Main) });

			// Example: with 40 spectators, batchSize is 2; on frame 103, slice 3 updates indices 6
			// and 7.
			int slice = Time.frameCount % kSlices;
			int batchSize = _spectators.Count / kSlices;

			int start = slice * batchSize;
			int end = start + batchSize;
			for (int i = start; i < end; ++i)
			{
				KeyValuePair<Game.Spectator, StopMotion> pair = _spectators[i];
				UpdateSpectatorMood(pair.Key, pair.Value, slice);
			}

			Vector3 scale = _crowdConstants.Scale;
			// Every spectator advances its animation each frame, whatever the slice, using the
			// shared scale.
			for (int i = 0; i < _spectators.Count; ++i)
			{ 
				_spectators[i].Value.Execute(deltaTime, ref scale);
			}

			// Clearing after use makes each slice apply an event once.
			_lastMoodEvent[slice] = MoodEvent.None;
		}
	}

	void UpdateSpectatorMood(Game.Spectator spectator, StopMotion animator, int slice)
	{
		if (_lastMoodEvent[slice] != MoodEvent.None)
		{
            MoodConstants moodProperties;
            // Events with no MoodConstants entry are ignored.
            if (_moods.TryGetValue(_lastMoodEvent[slice], out moodProperties))
            { 
			    Game.SpectatorMoodDistribution distribution =
                    (_lastMoodEventSide == Game.TeamSide.Home) ? moodProperties.HomeEventDistribution : moodProperties.AwayEventDistribution;

			    // A NormalFielding event resets spectators toward sitting.
			    SetRandomAnimation(spectator, animator, distribution, (_lastMoodEvent[slice] == MoodEvent.NormalFielding));
			}
		}
	}

    void SetRandomAnimation(Game.Spectator spectator, StopMotion animator, Game.SpectatorMoodDistribution mood, bool reset)
    {
        // Note : Don't want to have unused reference of AnimatorOverrideController here as a spectator will not change mood while another spectator is doing its job with this ref

		float rng = ManagerSingleton<Game.SimulationManager>.Instance.RandomGenerator.NextFloat();
		StopMotionAnimation newAnimation = reset ? spectator.Sit : null;
		StopMotionAnimation overrideIdle = null;
		if (rng <= mood.SittingCheer)
		{
			// A spectator already playing the standing cheer keeps it instead of dropping to the
			// sitting cheer, except on a reset.
			if (animator.PlayingAnimation != spectator.Cheer || reset)
			{
				newAnimation = spectator.CheerSit;
			}
		}
		else if (rng <= mood.SittingCheer + mood.StandingCheer)
		{
			newAnimation = spectator.Cheer;
		}

		if (newAnimation != null)
		{
			animator.ChangeAnimation(newAnimation, overrideIdle, _crowdConstants.GetRandomDelay());
		}
    }

	void OnCameraModeChanged(Game.CameraMode mode)
	{
		SetCrowdVisibility(mode);
	}

    void OnBallCaught(Game.Fielder fielder, Game.CatchInfo catchInfo)
    {
        if (catchInfo.CatchType == Game.eCatchType.Jumping || catchInfo.CatchType == Game.eCatchType.Diving)
        {
            _lastMoodEventSide = Model.GetDefenseSide();

            SetLastMoodEvent(MoodEvent.JumpingOrDivingCatch);
        }
    }

    void OnOffenseEvent(Game.eOffenseEvent offenseEvent, Game.Runner runner, uint runnersOnBase)
    {
        switch (offenseEvent)
        {
            case Game.eOffenseEvent.Double:
            case Game.eOffenseEvent.Triple:
            case Game.eOffenseEvent.GroundRuleDouble:
                _lastMoodEventSide = Model.GetOffenseSide();
                SetLastMoodEvent(MoodEvent.BaseHit);
                break;

            case Game.eOffenseEvent.HomeRun:
                // The home-run side is the team that is not pitching.
                _lastMoodEventSide = Model.IsHomeTeamPitching() ? Game.TeamSide.Away : Game.TeamSide.Home;
                SetLastMoodEvent(MoodEvent.OverTheFence);
                break;
        }
    }

    void OnOut(Game.Runner runner, Game.eOutType outType, int playOutCount)
    {
        _lastMoodEventSide = Model.GetDefenseSide();
        SetLastMoodEvent(MoodEvent.Out);
    }

    void OnSafeCall(Game.Runner runner, Game.eBaseType baseType)
    {
        // A safe call counts as a stolen base only during a steal attempt.
        if (Model.StealAttemptOngoing)
        {
            _lastMoodEventSide = Model.GetOffenseSide();
            SetLastMoodEvent(MoodEvent.StolenBase);
        }
    }

    void OnPlayReset(bool newHalfInning, bool newBatter)
    {
        _lastMoodEventSide = Model.GetDefenseSide();
        SetLastMoodEvent(MoodEvent.NormalFielding);
    }

    void OnRunScored(int quantity)
    {
        // Zero-run notifications are ignored.
        if (quantity > 0)
        {
            _lastMoodEventSide = Model.GetOffenseSide();
            SetLastMoodEvent(MoodEvent.ScoreARun);
        }
    }

    /// <summary>
    /// Filling all slices means each batch reacts once over the next 20 frames, and a newer event
    /// replaces older pending ones.
    /// </summary>
    void SetLastMoodEvent(MoodEvent moodEvent)
    {
        for (int i = 0; i < kSlices; ++i)
        {
            _lastMoodEvent[i] = moodEvent;
        }
    }
}
