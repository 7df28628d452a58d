/*
 * Runs the leaderboard screen. On entry it starts the menu music if needed, resets its flags, and
 * fetches the top performers for the first sort column. Filter and sort changes come from the
 * view's UI events and from left or right input in Run. Each fetch runs as a Unity coroutine on
 * GlobalData that first gets the current player's stats and then the list. Coroutines report back
 * through shared fields (_currentPlayerData, the error flag and a running-coroutine count), which
 * Run checks so it can back out with a message when a fetch fails or the user is signed out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GFContextLib;
using GFAsyncLib;
using GameFramework;
using UnityEngine;
using Game;

namespace Game
{
    public class LeaderboardComponent : GFContextComponent
    {
        #region Members

        private const string                                        _kUITag = "UIIndependantMenu";
        
        private LeaderboardView.eFilterType                         _filterType;
        /// <summary>
        /// Setting the filter also pushes it to the view, so the view shows the stored value.
        /// </summary>
        public LeaderboardView.eFilterType FilterType
        {
            get { return _filterType; }
            set
            {
                _filterType = value;
                UIScreenFactory.LeaderboardViewInstance.SetLeaderboardFilterType( _filterType );
            }
        }
        
        private LeaderboardView.eSortingStats                       _sortingColumn;
        /// <summary>
        /// As with FilterType, the setter also updates the view's sorting column.
        /// </summary>
        public LeaderboardView.eSortingStats SortingColumn
        {
            get { return _sortingColumn; }
            set
            {
                _sortingColumn = value;
                UIScreenFactory.LeaderboardViewInstance.SetLeaderboardSortingColumn( _sortingColumn );
            }
        }

        /// <summary>
        /// True after a left or right move until the input returns to no quadrant, so holding a
        /// direction changes the column only once.
        /// </summary>
        private bool                                                _directionalInputPressed;
        /// <summary>
        /// Set once a signed-out back transition has been requested; from then on Run does nothing
        /// more.
        /// </summary>
        private bool                                                _signInRequested;
        /// <summary>
        /// Set by any fetch coroutine whose task fails; it makes waiting coroutines stop and makes
        /// Run show the error and go back.
        /// </summary>
        private bool                                                _errorOnRetrieveStats;

        private Dictionary< LeaderboardView.eSortingStats, LeaderboardData.eBoardId > _sortingStatsToBoardIdDict;

        private LeaderboardData                                     _currentPlayerData;
        private LeaderboardData                                     _currentSelection;
        /// <summary>
        /// Count of live fetch coroutines, raised at the start of each one and lowered on each of
        /// its exit paths.
        /// </summary>
        private int                                                 _runningCoroutines;
        #endregion

        public LeaderboardComponent()
            : base( new ActionTaskCount( 0, 0, 1, 1, 0, 0 ), GFContextRunScope.eRunWhenEntered )
        {
            // One leaderboard per sorting column, in the order of the columns.
            _sortingStatsToBoardIdDict = new Dictionary< LeaderboardView.eSortingStats, LeaderboardData.eBoardId >();
            foreach( LeaderboardView.eSortingStats lStat in Enum.GetValues( typeof( LeaderboardView.eSortingStats ) ) )
            {
                // Each column maps to the board id with the same underlying integer value.
                _sortingStatsToBoardIdDict.Add( lStat, (LeaderboardData.eBoardId)lStat );
            }
        }

        #region GFContextLib.GFContextComponent

        protected override GFAsyncTask Enter( uint aActionTask )
        {
            UIScreenFactory.LeaderboardViewInstance.OnUIScreenViewEvent += OnUICallback;

            // Menu music is started only if it is not already playing, so entering from another
            // menu does not restart it.
            if( false == ManagerSingleton<AudioScripts>.Instance.IsMusicPlaying( ManagerSingleton<AudioScripts>.Instance.MusicMenus.AudioID ) )
            {
                ManagerSingleton<AudioScripts>.Instance.MusicMenus.Play();
            }

            _signInRequested = false;
            _directionalInputPressed = false;
            _errorOnRetrieveStats = false;
            // All flags are reset on each entry; otherwise a previous visit's error or sign-in
            // state would block Run.
            _runningCoroutines = 0;

            InitScreen();
            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncTask Leave( uint aActionTask )
        {
            UIScreenFactory.LeaderboardViewInstance.OnUIScreenViewEvent -= OnUICallback;

            _currentPlayerData   = null;
            _currentSelection    = null;

            return AsyncTaskMgr.DoneInstance;
        }

        protected override void Run( float aDeltaTime )
        {
            base.Run( aDeltaTime );

            // While an error is flagged but coroutines are still finishing, Run waits, so the
            // message and back transition come only after the count reaches zero.
            if( _errorOnRetrieveStats && _runningCoroutines != 0 )
            {
                return;
            }

            // If a sign in request is pending, don't do anything
            if( _signInRequested )
            {
                return;
            }

            // If we're not anymore signed to game services, request go back
            if( !Core.IsUserSignedIn( (uint)this.User.Device, true ) )
            {
                _signInRequested = true;

                // Give a message to the user and going back
                Core.MessageBox( UILocalization.kSignedOut_Title, UILocalization.kSignedOut_NoLeaderboards );
                ContextMgr.RequestContextBackTransition( (uint)LeaderboardContext.eType.Session, 0, null );
                return;
            }

            // If retry on retrieve stats triggered, request go back
            if( _errorOnRetrieveStats )
            {
                // The flag is cleared before going back, so the message is shown only once.
                _errorOnRetrieveStats = false;

                // Give a message to the user and going back
                Core.MessageBox( UILocalization.kErrorTitle, UILocalization.kWarningServiceUnavailable );
                ContextMgr.RequestContextBackTransition( (uint)LeaderboardContext.eType.Session, 0, null );
                return;
            }

            // Input is ignored while the context is unfocused or losing focus.
            if( Context.FocusStatus == GFContextLib.GFContextFocusStatus.eUnfocused || Context.FocusStatus == GFContextLib.GFContextFocusStatus.eUnfocusing )
            {
                return;
            }

            if( _directionalInputPressed )
            {
                // Edge detection: the quadrant is read again each frame, and the flag clears only
                // when no direction is held.
                if( InputUtils.GetInputQuadrant( (int)Context.UserData, false, false, false ) == InputUtils.eInputQuadrant.None )
                {
                    _directionalInputPressed = false;
                }
            }
            else if( InputUtils.GetInputQuadrant( (int)Context.UserData, false, false, false ) == InputUtils.eInputQuadrant.Left )
            {
                // Left steps to the previous column, wrapping from StatW to StatSo, and Right does
                // the reverse; this only updates the view and starts no fetch here.
                SortingColumn = SortingColumn == LeaderboardView.eSortingStats.StatW ? LeaderboardView.eSortingStats.StatSo : SortingColumn - 1;
                _directionalInputPressed = true;
            }
            else if( InputUtils.GetInputQuadrant( (int)Context.UserData, false, false, false ) == InputUtils.eInputQuadrant.Right )
            {
                SortingColumn = SortingColumn == LeaderboardView.eSortingStats.StatSo ? LeaderboardView.eSortingStats.StatW : SortingColumn + 1;
                _directionalInputPressed = true;
            }
        }
        #endregion

        #region UI
        private void OnUICallback( UIEventID eventId, object obj )
        {
            switch( eventId )
            {
            case UIEventID.eItemSelection:
            { 
                // If the selected object is not LeaderboardData, the as cast leaves
                // _currentSelection null.
                Game.EventData.ItemSelectionData data = obj as Game.EventData.ItemSelectionData;
                LeaderboardData stat = data.Object as LeaderboardData;

                _currentSelection = stat;
            }
            break;
            case UIEventID.eNavBack:
                // Unsubscribes here as well as in Leave, so no further UI events are handled
                // during the back transition; removing an absent handler from a C# event has no
                // effect.
                UIScreenFactory.LeaderboardViewInstance.OnUIScreenViewEvent -= OnUICallback;
                ContextMgr.RequestContextBackTransition( (uint)LeaderboardContext.eType.Session, 0, null );
                break;

            case UIEventID.eLeaderboardFilterTypeDecreased:
                UISound.Play( UISound.SoundType.eSelect, UISound.SoundEvent.eDecrease );
                // The filter cycles with wraparound between TopPerformers and Friends, and every
                // change starts a new fetch for the new filter.
                FilterType = FilterType == LeaderboardView.eFilterType.TopPerformers ? LeaderboardView.eFilterType.Friends : FilterType - 1;
                RetrieveStats();
                break;
            case UIEventID.eLeaderboardFilterTypeIncreased:
                UISound.Play( UISound.SoundType.eSelect, UISound.SoundEvent.eIncrease );
                FilterType = FilterType == LeaderboardView.eFilterType.Friends ? LeaderboardView.eFilterType.TopPerformers : FilterType + 1;
                RetrieveStats();
                break;
            case UIEventID.eLeaderboardSortingStats:
                // Fetches for the current SortingColumn; the event payload is not used here.
                RetrieveStats();
                UISound.Play( UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric );
                break;
            }
        }
        #endregion

        #region Flow control

        /// <summary>
        /// Starts the coroutine that matches the current filter on GlobalData; Leave does not stop
        /// it.
        /// </summary>
        private void RetrieveStats()
        {
            switch( FilterType )
            {
                case LeaderboardView.eFilterType.TopPerformers:
                    GlobalData.Instance.StartCoroutine( RetrieveTopPerformersStats() );
                    break;
                case LeaderboardView.eFilterType.AroundYou:
                    GlobalData.Instance.StartCoroutine( RetrieveAroundYouStats() );
                    break;
                case LeaderboardView.eFilterType.Friends:
                    GlobalData.Instance.StartCoroutine( RetrieveFriendsStats() );
                    break;
            }
        }

        private IEnumerator RetrieveCurrentPlayerStats()
        {
            // Raised first, so Run sees the coroutine as running from its first frame.
            _runningCoroutines += 1;

            ShowLoadingScreen();
            // Cleared synchronously: StartCoroutine runs this body up to its first yield, so a
            // caller's wait loop never sees the previous player's data.
            _currentPlayerData = null;
            LeaderboardData.eBoardId boardId = _sortingStatsToBoardIdDict[ SortingColumn ];
            Game.Leaderboard.RetrieveUserStatsTask task = new Game.Leaderboard.RetrieveUserStatsTask( (uint)this.User.Device, boardId );
            // The task is polled once per frame with that frame's delta until it leaves the
            // Running state.
            while( task.Execute( Time.deltaTime ) == Task.Status.Running )
            {
                yield return 0;
            }

            if( task.Status == Task.Status.Failed )
            {
                yield return new WaitForSeconds( 0.5f ); // Fake http call
                _errorOnRetrieveStats = true;
            }
            else
            {
                _currentPlayerData = task.Stats;

                _currentSelection = _currentPlayerData;
                UIScreenFactory.LeaderboardViewInstance.SetCurrentPlayerData( _currentPlayerData );
            }
            // Disposal, hiding the loading icon and the count decrement run on both success and
            // failure.
            task.Dispose();
            task = null;
            HideLoadingScreen();

            _runningCoroutines -= 1;
            yield break;
        }

        private IEnumerator RetrieveTopPerformersStats()
        {
            _runningCoroutines += 1;

            // Runs the player-stats fetch alongside and waits for it; if that fetch fails, this
            // coroutine decrements the count and quits without fetching the list.
            GlobalData.Instance.StartCoroutine( RetrieveCurrentPlayerStats() );

            while( _currentPlayerData == null )
            {
                if( _errorOnRetrieveStats )
                {
                    _runningCoroutines -= 1;
                    yield break;
                }
                yield return 0;
            }

            ShowLoadingScreen();
            LeaderboardData.eBoardId boardId = _sortingStatsToBoardIdDict[ SortingColumn ];
            // Requested from rank 1 on the board of the current column.
            Game.Leaderboard.RetrieveStatsByRankTask task = new Game.Leaderboard.RetrieveStatsByRankTask( (uint)this.User.Device, 1, boardId );
            while( task.Execute( Time.deltaTime ) == Task.Status.Running )
            {
                yield return 0;
            }

            List< LeaderboardData > data;
            if( task.Status == Task.Status.Failed )
            {
                yield return new WaitForSeconds( 0.5f ); // Fake http call
                _errorOnRetrieveStats = true;
                data = new List<LeaderboardData>();
            }
            else
            {
                // An empty result becomes an empty list rather than a copy of the array; the view
                // call passes false here, while the around-you view call passes true.
                data = 0 < task.Stats.Length ? new List<LeaderboardData>(task.Stats) : new List<LeaderboardData>();
                UIScreenFactory.LeaderboardViewInstance.SetLeaderboardMenu( data, false );
            }
            task.Dispose();
            task = null;
            HideLoadingScreen();

            _runningCoroutines -= 1;
            yield break;
        }

        private IEnumerator RetrieveAroundYouStats()
        {
            _runningCoroutines += 1;

            GlobalData.Instance.StartCoroutine( RetrieveCurrentPlayerStats() );

            while( _currentPlayerData == null )
            {
                if( _errorOnRetrieveStats )
                {
                    _runningCoroutines -= 1;
                    yield break;
                }
                yield return 0;
            }

            ShowLoadingScreen();
            // Starts 50 ranks above the player, clamped at 1: rank 120 asks from 70, while rank 30
            // gives -20 and so 1. The int casts let the subtraction go negative before clamping
            // instead of wrapping as uint.
            uint rank = (uint)Math.Max( (int)_currentPlayerData.Rank - 50, 1 );
            LeaderboardData.eBoardId boardId = _sortingStatsToBoardIdDict[ SortingColumn ];
            Game.Leaderboard.RetrieveStatsByRankTask task = new Game.Leaderboard.RetrieveStatsByRankTask( (uint)this.User.Device, rank, boardId );
            while( task.Execute( Time.deltaTime ) == Task.Status.Running )
            {
                yield return 0;
            }

            List< LeaderboardData > data;
            if( task.Status == Task.Status.Failed )
            {
                yield return new WaitForSeconds( 0.5f ); // Fake http call
                _errorOnRetrieveStats = true;
                data = new List<LeaderboardData>();
            }
            else
            {
                data = 0 < task.Stats.Length ? new List<LeaderboardData>(task.Stats) : new List<LeaderboardData>();

                // When the player's rank is 0, the player is appended with its rank set to one
                // past the list, e.g. after 100 entries it gets rank 101; this changes the same
                // object that was passed to the view as current player data.
                if( _currentPlayerData.Rank == 0 )
                {
                    _currentPlayerData.Rank = (uint)( data.Count + 1 );
                    data.Add( _currentPlayerData );
                }
                UIScreenFactory.LeaderboardViewInstance.SetLeaderboardMenu( data, true );
            }
            task.Dispose();
            task = null;
            HideLoadingScreen();

            _runningCoroutines -= 1;
            yield break;
        }

        private IEnumerator RetrieveFriendsStats()
        {
            _runningCoroutines += 1;

            GlobalData.Instance.StartCoroutine( RetrieveCurrentPlayerStats() );

            while( _currentPlayerData == null )
            {
                if( _errorOnRetrieveStats )
                {
                    _runningCoroutines -= 1;
                    yield break;
                }
                yield return 0;
            }

            ShowLoadingScreen();
            // The friends request takes only the board of the current column, with no rank.
            Game.Leaderboard.RetrieveStatsByFriendsTask task = new Game.Leaderboard.RetrieveStatsByFriendsTask( (uint)this.User.Device, _sortingStatsToBoardIdDict[ SortingColumn ] );
            while( task.Execute( Time.deltaTime ) == Task.Status.Running )
            {
                yield return 0;
            }

            List< LeaderboardData > data;
            if( task.Status == Task.Status.Failed )
            {
                yield return new WaitForSeconds( 0.5f ); // Fake http call
                _errorOnRetrieveStats = true;
                data = new List<LeaderboardData>();
            }
            else
            {
                data = 0 < task.Stats.Length ? new List<LeaderboardData>(task.Stats) : new List<LeaderboardData>();
                UIScreenFactory.LeaderboardViewInstance.SetLeaderboardMenu( data, false );
            }
            task.Dispose();
            task = null;
            HideLoadingScreen();

            _runningCoroutines -= 1;
            yield break;
        }

        /// <summary>
        /// Looks up the tagged menu on every call and disables all input while the fetching icon is
        /// shown; HideLoadingScreen reverses both.
        /// </summary>
        private void ShowLoadingScreen()
        {
            IndependantMenuView independantMenu = GameObject.FindGameObjectWithTag( _kUITag ).GetComponentInChildren<IndependantMenuView>();
            independantMenu.ShowFetchingLeaderboardIcon( true );
            InputManagerAbstractionLayer.Instance.InputsEnabled = false;
        }

        private void HideLoadingScreen()
        {
            InputManagerAbstractionLayer.Instance.InputsEnabled = true;
            IndependantMenuView independantMenu = GameObject.FindGameObjectWithTag( _kUITag ).GetComponentInChildren<IndependantMenuView>();
            independantMenu.ShowFetchingLeaderboardIcon( false );
        }
        #endregion

        #region Helpers

        private void InitScreen()
        {
            // The setters push the initial filter and the StatW column to the view before the
            // first fetch.
            FilterType = LeaderboardView.eFilterType.TopPerformers;
            SortingColumn = LeaderboardView.eSortingStats.StatW;
              
            // Cleared before the fetch; the player-stats coroutine clears it again when it starts.
            _currentPlayerData = null;
            GlobalData.Instance.StartCoroutine( RetrieveTopPerformersStats() );
        }

        private GameFramework.User.User User
        {
            // Fetches and sign-in checks all use the session's main user and its device.
            get { return GlobalData.Instance.Session.MainUser; }
        }

        #endregion
    }
}
