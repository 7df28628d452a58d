using UnityEngine;
using System;
using System.Collections.Generic;
using GameFramework.Hash;


/// <summary>
/// Handle features available in Google Play Games.
/// Add this class as a component on a object in your scene
/// </summary>
public class GamePlatformServicesManager : MonoBehaviour
{
    /// <summary>
    /// Event called when the player changes. 
    /// The first parameter is the previous player ID, the second is the new player ID. 
    /// You can display a popup to the user.
    /// </summary>
    public System.Action<string, string> OnPlayerChanged = null;

    /// <summary>
    /// Event called when achievements descriptions are obtained. 
    /// The parameter is the list of achievements.
    /// </summary>
    public System.Action<List<GamePlatformAchievement>> OnAchievementDescriptionsLoaded = null;

    /// <summary>
    /// Event called when achievements progress are obtained.
    /// The parameter is the list of achievements.
    /// </summary>
    public System.Action<List<GamePlatformAchievement>> OnAchievementProgressLoaded = null;

    /// <summary>
    /// Event called when an achievement is unlocked.
    /// The first parameter is the unlocked achievement.
    /// </summary>
    public System.Action<GamePlatformAchievement> OnAchievementUnlocked = null;

    /// <summary>
    /// Event called when leaderboard/scores are obtained.
    /// </summary>
    public System.Action OnScoresLoaded = null;

    private bool _useReleaseIDs = true;

    // ---- Player player ID ----
    private string _playerID = null; // null if not identified
    private float _nextPlayerChangedCheck = 0.0f;

    /// <summary>
    /// Requires a non-empty id from the player poll as well as sign-in, so queued sends wait until
    /// UpdateNextPlayerChanged has seen a player.
    /// </summary>
    public bool IsLogged => !string.IsNullOrEmpty(_playerID) && IsPlayerAuthenticated;


    /// <summary>
    /// Reference on the static instance
    /// Don't try to access it until the Awake call of this object is 
    /// </summary>
    static GamePlatformServicesManager _sInstance = null;

    // ------ Achievements
    private GamePlatformServicesData _gamePlatformServicesData = null;
    private List<GamePlatformAchievement> _achievements = new List<GamePlatformAchievement>();

    public List<GamePlatformAchievement> Achievements => _achievements;


    /// <summary>
    /// Update fires the request once Time.time passes this; float.MaxValue parks it until a
    /// Retrieve call or a retry resets it.
    /// </summary>
    private float _askAchievementsDescriptionTime = 0.0f; // 0 == never asked yet
    private bool _receivedAchievementsDescription = false;
    private float _askAchievementsProgressTime = 0.0f;
    private bool _sendAchievementsOnNextLogin = false;

    /// <summary>
    /// Keyed by achievement id; holds the step amount accumulated since the last send.
    /// </summary>
    private Dictionary<string, int> _achievementsToPost = new Dictionary<string, int>();  // identifier, amount

    // ------ Leaderboards
    private float _askLeaderboardsTime = 0.0f;
    private List<GamePlatformLeaderboard> _leaderboards = new List<GamePlatformLeaderboard>();
    public List<GamePlatformLeaderboard> Leaderboards => _leaderboards;

    /// <summary>
    /// Starts parked at float.MaxValue, so no score request runs until a Retrieve call sets it to
    /// 0.
    /// </summary>
    private float _askScoresTime = float.MaxValue;

    private class ScoreRequest
    {
        public string LeaderboardType;
        public LeaderboardScopes Scope;

        public ScoreRequest(string leaderboardType, LeaderboardScopes scope)
        {
            LeaderboardType = leaderboardType;
            Scope = scope;
        }
    }

    /// <summary>
    /// Used as a stack: requests run from the last entry, and each response is matched to that
    /// entry.
    /// </summary>
    private List<ScoreRequest> _wantedLeaderboardScores = new List<ScoreRequest>();

    private Dictionary<string, long> _scoresToPost = new Dictionary<string, long>();  // identifier, amount
    bool _sendScoresOnNextLogin = false;

    private GoogleGamesManager _googleGamesManagerInstance = null;


    // ------ Singleton implementation

    /// <summary>
    /// Get the instance of the GamePlatformServicesManager in the scene. WARNING: Make sure all core methods are called before using this value. Ex: OnAwake.
    /// </summary>
    public static GamePlatformServicesManager Instance
    {
        get
        {
            if (_sInstance == null)
            {
                var go = new GameObject(typeof(GamePlatformServicesManager).Name);
                // AddComponent runs Awake straight away, which assigns _sInstance.
                _sInstance = go.AddComponent<GamePlatformServicesManager>();
            }

            return _sInstance;
        }
    }

    /// <summary>
    /// Get the player's name
    /// </summary>
    public string PlayerName
    {
        get
        {
            return GoogleGamesBinding.GetCurrentPlayerDisplayName();
        }
    }

    /// <summary>
    /// Get whether the player is authenticated
    /// </summary>
    public bool IsPlayerAuthenticated => GoogleGamesBinding.GetIsSignedIn();


    /// <summary>
    /// Init methods
    /// </summary>
    void Awake()
    {
        // Init
        if (_sInstance == null)
        {
            // A later instance does not replace _sInstance.
            _sInstance = this; // We assume the first instance of this is the main object.
        }

        // Set to not be destroyed
        DontDestroyOnLoad(gameObject);

        // Load achievements/leaderboards
        _gamePlatformServicesData = Resources.Load("GamePlatformServicesData") as GamePlatformServicesData;

        _useReleaseIDs = true;

        _sInstance.name = (typeof(GoogleGamesManager).Name);
        _sInstance._googleGamesManagerInstance = gameObject.AddComponent<GoogleGamesManager>();
    }


    /// <summary>
    /// Use this for initialization
    /// </summary>
    public void Start()
    {
        GoogleGamesManager.OnAchievementsLoaded += GoogleOnAchievementsLoaded;
        GoogleGamesManager.OnLeaderboardMetadataLoaded += GoogleOnLeaderboardMetadataLoaded;
        GoogleGamesManager.OnLeaderboardScoresLoaded += GoogleOnLeaderboardScoresLoaded;

        // Sign-in is started here, but achievement requests only go out from Update once IsLogged
        // holds.
        AuthenticatePlayer();
        RetrieveAchievementDescriptions();
    }

    /// <summary>
    /// Authenticate the player. Needs to be called once at least.
    /// </summary>
    public void AuthenticatePlayer()
    {
        GoogleGamesBinding.DoSignIn();
    }

    /// <summary>
    /// Called at every frame
    /// </summary>
    public void Update()
    {
        UpdateNextPlayerChanged();

        if (IsLogged)
        {
            UpdateAchievements();
            UpdateScores();

            // Manage waiting sends on next login
            if (_sendAchievementsOnNextLogin)
            {
                SendAchievements();
                _sendAchievementsOnNextLogin = false;
            }

            if (_sendScoresOnNextLogin)
            {
                SendScores();
                _sendScoresOnNextLogin = false;
            }
        }
    }

    /// <summary>
    /// Called when the player successfully ended a game session to send achievements events.
    /// </summary>
    public void SendAchievementsAndScores()
    {

        SendAchievements();
        SendScores();
    }

    #region Leaderboards

    /// <summary>
    /// Asks for all leaderboards from game services
    /// </summary>
    public void RetrieveAllLeaderboardScores()
    {
        // This instruction will be executed in the next Update loop
        if (_wantedLeaderboardScores.Count == 0)
            _askScoresTime = 0.0f;

        // We request all
        _wantedLeaderboardScores.Clear();

        // Friends is pushed before Global, so the last leaderboard's Global scores are fetched
        // first.
        foreach (GamePlatformServicesData.Leaderboard leaderboardInfo in _gamePlatformServicesData.Leaderboards)
        {
            _wantedLeaderboardScores.Add(new ScoreRequest(leaderboardInfo.Type, LeaderboardScopes.Friends));
            _wantedLeaderboardScores.Add(new ScoreRequest(leaderboardInfo.Type, LeaderboardScopes.Global));
        }
    }

    /// <summary>
    /// Gets scores per leaderboard ID
    /// </summary>
    public void RetrieveLeaderboardScores(string type, LeaderboardScopes scope)
    {
        // Add given leaderboards to the list of wanted
        if (_wantedLeaderboardScores.Count == 0)
            _askScoresTime = 0.0f; // This instruction will be executed in the next Update loop

        // Duplicate type and scope pairs are not queued twice.
        if (_wantedLeaderboardScores.Find(l => l.LeaderboardType == type && l.Scope == scope) == null)
        {
            _wantedLeaderboardScores.Add(new ScoreRequest(type, scope));
        }
    }

    private void DoRetrieveLeaderboardScores(string type, LeaderboardScopes scope)
    {
        string id;
        bool found = GetLeaderboardInfoFromType(type, out id);

        // Fetches the top 25 all-time scores; Global maps to Public, anything else to Social. An
        // unknown type leaves id empty.
        GoogleGamesBinding.DoLoadTopScores(id, GoogleGamesBinding.TimeSpan.AllTime, scope == LeaderboardScopes.Global ? GoogleGamesBinding.LeaderboardCollection.Public : GoogleGamesBinding.LeaderboardCollection.Social, 25, true);
    }

    /// <summary>
    /// Gets the leaderboard info from an identifier
    /// </summary>
    /// <param name="id">The Identifier</param>
    /// <param name="type">Output type</param>
    /// <returns>True if the leaderboard info is found</returns>
    public bool GetLeaderboardInfoFromId(string id, out string type)
    {
        if (_gamePlatformServicesData != null)
        {
            foreach (GamePlatformServicesData.Leaderboard data in _gamePlatformServicesData.Leaderboards)
            {
                // First match wins; _useReleaseIDs picks which id set is compared.
                if (id == data.GetId(_useReleaseIDs))
                {
                    type = data.Type;

                    return true;
                }
            }
        }

        type = string.Empty;

        return false;
    }

    /// <summary>
    /// Gets the leaderboard info from a type
    /// </summary>
    /// <param name="type">The leaderboard type</param>
    /// <param name="id">Output Id</param>
    /// <returns></returns>
    public bool GetLeaderboardInfoFromType(string type, out string id)
    {
        if (_gamePlatformServicesData != null)
        {
            foreach (GamePlatformServicesData.Leaderboard data in _gamePlatformServicesData.Leaderboards)
            {
                if (data.Type == type)
                {
                    id = data.GetId(_useReleaseIDs);

                    return true;
                }
            }
        }

        id = string.Empty;

        return false;
    }


    /// <summary>
    /// Get leaderboard
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public GamePlatformLeaderboard GetLeaderboard(string type)
    {
        string id;
        bool found = GetLeaderboardInfoFromType(type, out id);

        if (found)
        {
            return GetLeaderboardById(id);
        }

        return null;
    }

    GamePlatformLeaderboard GetLeaderboardById(string id)
    {
        // Creates and caches an entry on a miss, so this never returns null; GetLeaderboard
        // returns null only for an unknown type.
        GamePlatformLeaderboard leaderboard = _leaderboards.Find(l => l.LeaderboardId == id);

        if (leaderboard == null)
        {
            leaderboard = new GamePlatformLeaderboard();
            leaderboard.LeaderboardId = id;
            _leaderboards.Add(leaderboard);
        }

        return leaderboard;
    }

    void OnRetrieveLeaderboardsSuccessCallback()
    {
    }

    void OnRetrieveLeaderboardsFailedCallback(string message)
    {
        // Error return, ask again
        _askLeaderboardsTime = Time.time + _kLeaderboardsRetryTime;
    }

    const float _kLeaderboardsRetryTime = 10.0f;

    #endregion

    #region Scores

    /// <summary>
    /// Parks the timer before asking, so one trigger yields one request; later entries are driven
    /// by the success callback or by the retry delay.
    /// </summary>
    void UpdateScores()
    {
        if (Time.time > _askScoresTime)
        {
            Debug.Log("RetrieveNextLeaderboardScores();");

            // Avoid to be called this frame
            _askScoresTime = float.MaxValue;

            if (_wantedLeaderboardScores.Count > 0)
            {
                // Not loaded all, ask for more
                RetrieveNextLeaderboardScores();
            }
        }
    }

    private bool RetrieveNextLeaderboardScores()
    {
        if (_wantedLeaderboardScores.Count > 0)
        {
            DoRetrieveLeaderboardScores(_wantedLeaderboardScores[_wantedLeaderboardScores.Count - 1].LeaderboardType, _wantedLeaderboardScores[_wantedLeaderboardScores.Count - 1].Scope);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Posts scores to the game services.
    /// </summary>
    public void SendScores()
    {
        if (IsLogged)
        {
            foreach (KeyValuePair<string, long> pair in _scoresToPost)
            {
                // Cleared right after submitting, whatever the outcome of each submit.
                GoogleGamesBinding.DoSubmitScore(pair.Key, pair.Value);
            }

            _scoresToPost.Clear();
        }
        else
        {
            // Queued scores are kept and sent by Update once IsLogged holds.
            _sendScoresOnNextLogin = true;
        }
    }

    /// <summary>
    /// Shows the leaderboard screen.
    /// </summary>
    public void ShowLeaderboardScreen(string type)
    {

        string id;
        bool found = GetLeaderboardInfoFromType(type, out id);

        GoogleGamesBinding.DoShowSingleLeaderboard(id);
    }

    /// <summary>
    /// Shows the all the leaderboards screen.
    /// </summary>
    public void ShowAllLeaderboardScreen()
    {
        GoogleGamesBinding.DoShowAllLeaderboards();
    }


    /// <summary>
    /// Reports a score to the leaderboard.
    /// </summary>
    public void ReportScore(string type, long score)
    {
        string id;
        bool found = GetLeaderboardInfoFromType(type, out id);

        // Unknown types give an empty id and are ignored.
        if (!string.IsNullOrEmpty(id))
        {
            // Only the highest score per leaderboard is kept until the next send.
            if (!_scoresToPost.ContainsKey(id) || score > _scoresToPost[id])
            {
                _scoresToPost[id] = score;
            }
        }
    }

    void OnRetrieveScoresSuccessCallback()
    {
        // We remove the loaded one
        if (_wantedLeaderboardScores.Count > 0)
            _wantedLeaderboardScores.RemoveAt(_wantedLeaderboardScores.Count - 1);

        // Don't wait for next loop

        RetrieveNextLeaderboardScores();

        // Fires once per leaderboard and scope response, not once when the whole queue is done.
        if (OnScoresLoaded != null)
        {
            OnScoresLoaded();
        }
    }

    void OnRetrieveScoresFailedCallback(string message)
    {
        // Let's retry
        _askScoresTime = Time.time + _kScoresRetryTime;
    }

    const float _kScoresRetryTime = 5.0f;


    #endregion

    #region Achievements

    /// <summary>
    /// Update the achievements.
    /// </summary>
    void UpdateAchievements()
    {
        // Achievements descriptions need to be retrieved firstly
        if (Time.time > _askAchievementsDescriptionTime)
        {
            DoRetrieveAchievementDescriptions();
            _askAchievementsDescriptionTime = float.MaxValue;
        }

        // Achievements
        if (Time.time > _askAchievementsProgressTime && _receivedAchievementsDescription)
        {
            DoRetrieveAchievementProgression();
            _askAchievementsProgressTime = float.MaxValue;
        }
    }

    /// <summary>
    /// Retrieves the complete list of achievements.
    /// </summary>
    public void RetrieveAchievementDescriptions()
    {
        _askAchievementsDescriptionTime = 0.0f; // This instruction will be executed in the next Update loop
    }

    void DoRetrieveAchievementDescriptions()
    {
        // Descriptions and progress come from the same load, and GoogleOnAchievementsLoaded
        // reports both from one response.
        GoogleGamesBinding.DoLoadAchievements();
    }

    const float _kAchievementsRetryTime = 10.0f;

    /// <summary>
    /// Retrieves the list of achivements and their progress
    /// </summary>
    public void RetrieveAchievementProgression()
    {
        if (!_receivedAchievementsDescription)
            RetrieveAchievementDescriptions();

        _askAchievementsProgressTime = 0.0f; // This instruction will be executed in the next Update loop
    }

    void DoRetrieveAchievementProgression()
    {
        GoogleGamesBinding.DoLoadAchievements();
    }


    /// <summary>
    /// Posts achievements completions to the game services.
    /// </summary>
    public void SendAchievements()
    {
        if (IsLogged)
        {
            foreach (KeyValuePair<string, int> pair in _achievementsToPost)
            {
                GamePlatformServicesData.Achievement data = _gamePlatformServicesData.GetAchievementByKey(pair.Key, _useReleaseIDs);
                // Entries with more than one progress counter are incremented by the accumulated
                // amount; the rest are unlocked outright, ignoring the value.
                if (data.ProgressCounters > 1)
                {
                    GoogleGamesBinding.DoIncrementAchievement(pair.Key, pair.Value);
                }
                else
                {
                    GoogleGamesBinding.DoUnlockAchievement(pair.Key);
                }
            }

            _achievementsToPost.Clear();
        }
        else
        {
            // Queued achievements are kept and sent by Update once IsLogged holds.
            _sendAchievementsOnNextLogin = true;
        }
    }

    /// <summary>
    /// Shows the achievements screen.
    /// </summary>
    public void ShowAchievementsScreen()
    {
        Social.ShowAchievementsUI();
    }


    public void ReportAchievementCounter(string type, int progressCounter)
    {
        string id;
        int progressCounters;
        bool found = GetAchievementInfoFromType(type, out id, out progressCounters);

        if (!string.IsNullOrEmpty(id))
        {
            // Reports are dropped until achievements have been loaded, because only known entries
            // are updated.
            GamePlatformAchievement achievement = _achievements.Find(a => a.Identifier == id);

            if (achievement != null)
            {
                // A negative total is treated as a one-shot achievement: queued once with value 1
                // and marked complete locally.
                if (achievement.CompletionStepsTotal < 0)
                {
                    if (!_achievementsToPost.ContainsKey(id))
                    {
                        _achievementsToPost[id] = 1;
                    }

                    achievement.CompletionSteps = 1;
                    achievement.CompletionRatio = 1.0;
                }
                else
                {
                    // Incremental achievement
                    if (progressCounter > achievement.CompletionSteps)
                    {
                        // Example: 3 of 10 steps with a report of 12 clamps to 10, queues 7 and
                        // sets the ratio to 1.0.
                        progressCounter = Mathf.Min(progressCounter, achievement.CompletionStepsTotal);

                        int amount = progressCounter - achievement.CompletionSteps;

                        if (amount > 0)
                        {
                            if (_achievementsToPost.ContainsKey(id))
                            {
                                // Several reports before a send add up into one increment.
                                _achievementsToPost[id] += amount;
                            }
                            else
                            {
                                _achievementsToPost[id] = amount;
                            }

                            achievement.CompletionSteps = progressCounter;
                            achievement.CompletionRatio = (double)achievement.CompletionSteps / achievement.CompletionStepsTotal;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gets the achievement info from an identifier
    /// </summary>
    /// <param name="id">The Identifier</param>
    /// <param name="type">Output type</param>
    /// <param name="progressCounters">Output count</param>
    /// <returns>True if the achievement info is found</returns>
    public bool GetAchievementInfoFromId(string id, out string type, out int progressCounters)
    {
        if (_gamePlatformServicesData != null)
        {
            foreach (GamePlatformServicesData.Achievement data in _gamePlatformServicesData.Achievements)
            {
                if (id == data.GetId(_useReleaseIDs))
                {
                    type = data.Type;
                    progressCounters = data.ProgressCounters;

                    return true;
                }
            }
        }

        type = string.Empty;
        progressCounters = 0;

        return false;
    }

    /// <summary>
    /// Gets the achievement info from a type
    /// </summary>
    /// <param name="type">The achievement type</param>
    /// <param name="id">Output Id</param>
    /// <param name="progressCounters">Output count</param>
    /// <returns></returns>
    public bool GetAchievementInfoFromType(string type, out string id, out int progressCounters)
    {
        if (_gamePlatformServicesData != null)
        {
            foreach (GamePlatformServicesData.Achievement data in _gamePlatformServicesData.Achievements)
            {
                if (data.Type == type)
                {
                    id = data.GetId(_useReleaseIDs);
                    progressCounters = data.ProgressCounters;

                    return true;
                }
            }
        }

        id = string.Empty;
        progressCounters = 0;

        return false;
    }



    private void OnRetrieveAchievementDescriptionsSuccessCallback()
    {
        // Request achievements progression after descriptions received
        _receivedAchievementsDescription = true;

        if (OnAchievementDescriptionsLoaded != null)
        {
            // Handlers get the live list, which is cleared and rebuilt on each load.
            OnAchievementDescriptionsLoaded(_achievements);
        }
    }

    private void OnRetrieveAchievementDescriptionsFailedCallback(string message)
    {
        // Error return, ask again
        _askAchievementsDescriptionTime = Time.time + _kAchievementsRetryTime;
    }

    private void OnRetrieveAchievementProgressSuccessCallback()
    {
        if (OnAchievementProgressLoaded != null)
        {
            OnAchievementProgressLoaded(_achievements);
        }
    }

    private void OnRetrieveAchievementProgressFailedCallback(string message)
    {
        // Error return, ask again
        _askAchievementsProgressTime = Time.time + _kAchievementsRetryTime;
    }

    public GamePlatformAchievement GetAchievement(string id)
    {
        foreach (GamePlatformAchievement a in _achievements)
        {
            if (a.Identifier == id)
                return a;
        }

        return null;
    }


    #endregion

    #region Google Callbacks

    private void GoogleOnAchievementsLoaded(int statusCode, List<GoogleAchievement> achievements)
    {
        // A failed load schedules both the description and progress retries, since one request
        // serves both.
        if (statusCode != 0)
        {
            OnRetrieveAchievementDescriptionsFailedCallback("Status Code:" + statusCode);
            OnRetrieveAchievementProgressFailedCallback("Status Code:" + statusCode);
        }
        else
        {
            // Rebuilt from the server on every load, so local steps set by
            // ReportAchievementCounter are replaced.
            _achievements.Clear();
            foreach (GoogleAchievement achievement in achievements)
            {
                GamePlatformAchievement a = new GamePlatformAchievement();
                a.Identifier = achievement.GetAchievementId();
                a.Title = achievement.GetName();
                a.UnachievedDescription = achievement.GetDescription();
                a.AchievedDescription = achievement.GetDescription();

                // Google does not have completion ratio, we simulate one by '1' or '0' .
                if (achievement.GetAchievementType() == 1)
                {
                    // Incremental
                    a.CompletionRatio = (float)achievement.GetCurrentSteps() / achievement.GetTotalSteps();
                }
                else
                {
                    // Standard
                    a.CompletionRatio = achievement.IsUnlocked() ? 1.0f : 0.0f;
                }

                a.CompletionSteps = achievement.GetCurrentSteps(); // I don't think this one is usefull for Google, use CompletionRatio instead
                a.CompletionStepsTotal = achievement.GetTotalSteps();
                a.IsUnlocked = achievement.IsUnlocked();
                a.IsHidden = achievement.IsHidden();

                a.LastReportedDate = GetDateTimeFromGoogleTimeStamp(achievement.GetLastUpdatedTimestamp());

                if (a.IsUnlocked)
                {
                    a.UnlockedDate = GetDateTimeFromGoogleTimeStamp(achievement.GetLastUpdatedTimestamp());
                }

                // Point value
                foreach (GamePlatformServicesData.Achievement data in _gamePlatformServicesData.Achievements)
                {
                    if (achievement.GetAchievementId() == data.GetId(_useReleaseIDs))
                    {
                        a.PointValue = data.Points;
                        break;
                    }
                }

                _achievements.Add(a);
            }

            OnRetrieveAchievementDescriptionsSuccessCallback();
            OnRetrieveAchievementProgressSuccessCallback();
        }
    }

    private void GoogleOnLeaderboardMetadataLoaded(int statusCode, List<GoogleLeaderboard> leaderboards)
    {
        if (statusCode != 0)
        {
            OnRetrieveLeaderboardsFailedCallback("Status Code:" + statusCode);
            return;
        }

        foreach (GoogleLeaderboard leaderboard in leaderboards)
        {
            GamePlatformLeaderboard a = GetLeaderboardById(leaderboard.GetLeaderboardId());
            a.Title = leaderboard.GetDisplayName();
        }

        OnRetrieveLeaderboardsSuccessCallback();
    }

    private void GoogleOnLeaderboardScoresLoaded(int statusCode, List<GoogleLeaderboard> leaderboards, List<GoogleLeaderboardScore> leaderboardsScores, int page)
    {
        if (statusCode != 0)
        {
            OnRetrieveScoresFailedCallback("Status Code:" + statusCode);
            return;
        }

        // Responses that arrive with nothing queued are dropped.
        if (_wantedLeaderboardScores.Count == 0)
        {
            return;
        }

        // Find the leaderboardmeta corresponding to the required one
        GoogleLeaderboard leaderboard = leaderboards != null && leaderboards.Count > 0 ? leaderboards[0] : null;

        // Uses the first leaderboard in the response if any, otherwise falls back to the type of
        // the request at the end of the queue.
        GamePlatformLeaderboard gamePlatformLeaderboard = leaderboard != null ? GetLeaderboardById(leaderboard.GetLeaderboardId()) : GetLeaderboard(_wantedLeaderboardScores[_wantedLeaderboardScores.Count - 1].LeaderboardType);

        // The scope comes from the queued request, not from the response.
        List<GamePlatformScore> listScore = _wantedLeaderboardScores[_wantedLeaderboardScores.Count - 1].Scope == LeaderboardScopes.Global ? gamePlatformLeaderboard.Scores : gamePlatformLeaderboard.FriendsScore;

        // Reset scores
        listScore.Clear();

        foreach (GoogleLeaderboardScore leaderboardScore in leaderboardsScores)
        {
            GamePlatformScore score = new GamePlatformScore();
            score.FormattedValue = leaderboardScore.GetDisplayScore();
            score.Value = leaderboardScore.GetRawScore();

            score.Date = GetDateTimeFromGoogleTimeStamp(leaderboardScore.GetTimestampMillis());
            score.PlayerId = leaderboardScore.GetScoreHolder().GetPlayerId();
            score.Rank = (int)leaderboardScore.GetRank();
            score.IsFriend = false; // Don't know
            score.Alias = leaderboardScore.GetScoreHolderDisplayName();

            listScore.Add(score);
        }

        OnRetrieveScoresSuccessCallback();
    }

    #endregion

    #region Internal

    private DateTime GetDateTimeFromGoogleTimeStamp(long timestamp)
    {
        // -1 maps to a default DateTime.
        if (timestamp == -1)
        {
            return new System.DateTime();
        }
        else
        {
            // DateTime ticks are 100 ns, so 1 ms is 10,000 ticks: 1,500 ms becomes 15,000,000
            // ticks.
            return new DateTime(10000 * timestamp); // time stamp is in milliseconds
        }
    }

    public enum LeaderboardScopes
    {
        Global,
        Friends,
    }

    private void UpdateNextPlayerChanged()
    {
        if (Time.time > _nextPlayerChangedCheck)
        {
            // Polled on a timer rather than every frame.
            string newPlayerId = _playerID;

            {
                // Test the local player
                newPlayerId = GoogleGamesBinding.GetCurrentPlayerId();
            }

            // The first sign-in fires OnPlayerChanged with a null previous id; a sign-out fires it
            // with the new id empty or null.
            if (newPlayerId != _playerID)
            {
                string oldPlayerID = _playerID;
                _playerID = newPlayerId;

                if (OnPlayerChanged != null)
                {
                    OnPlayerChanged(oldPlayerID, _playerID);
                }
            }

            // Schedule the next check
            if (string.IsNullOrEmpty(_playerID))
            {
                // Check every 0.5s when we don't have a player id
                _nextPlayerChangedCheck = Time.time + 0.5f;
            }
            else
            {
                // Check every 5 seconds after we get a player ID
                _nextPlayerChangedCheck = Time.time + 5.0f;
            }
        }
    }

    #endregion
}
