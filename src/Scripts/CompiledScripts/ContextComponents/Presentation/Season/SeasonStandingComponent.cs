/*
 * Shows the season standings of one league at a time, starting from the league of the user's team
 * each time the context is entered. The league change event switches to the other league and
 * generates the standings from the season again; back returns to the previous context.
 */
using GFAsyncLib;
using GFContextLib;
using GameFramework;

namespace Game
{
    /// <summary>
    /// The component used by the SeasonStanding context: the standings of the user's league first, then of either league.
    /// </summary>
    public class SeasonStandingComponent : GFContextComponent
    {
        /// <summary>
        /// Reset on each Enter, so the screen never opens on a league left from an earlier visit.
        /// </summary>
        private eLeague _league;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SeasonStandingComponent()
             : base(new ActionTaskCount(0, 0, 1, 1, 0, 0))
        { }

        private Season Season { get { return ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Season; } }

        override protected GFAsyncTask Enter(uint actionTask)
        {
            UIScreenFactory.SeasonStandingViewInstance.OnUIScreenViewEvent += OnUICallback;

            _league = Season.UserTeam.GetLeague();
            ShowStandings();

            return AsyncTaskMgr.DoneInstance;
        }

        override protected GFAsyncTask Leave(uint actionTask)
        {
            UIScreenFactory.SeasonStandingViewInstance.OnUIScreenViewEvent -= OnUICallback;

            return AsyncTaskMgr.DoneInstance;
        }

        /**
        * Handle UI callbacks
        */
        private void OnUICallback(UIEventID eventId, object obj)
        {
            switch (eventId)
            {
                case UIEventID.eNavBack:
                    ContextMgr.RequestContextBackTransition(0, 0, ((UIScreenView)obj).PrimaryDevice);
                    break;

                case UIEventID.eChangeLeague:
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
                    // Any league other than American switches to American.
                    _league = _league == eLeague.American ? eLeague.National : eLeague.American;
                    ShowStandings();
                    break;
            }
        }

        private void ShowStandings()
        {
            // The standings are generated from the season on each call, never kept between calls.
            UIScreenFactory.SeasonStandingViewInstance.SetStandings(_league, Season.GenerateStandings(_league));
        }
    }
}
