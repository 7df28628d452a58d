/*
 * Runs the start menu and drives the attract demo. The constructor sets both sides to Boston.
 * Choosing start ends the idle manager's context and records the choice. The idle callback, unless
 * start was chosen, builds a random AI-versus-AI demo game and sends the game flow to the in-game
 * transition context.
 */
using System;
using Game;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    /// <summary>
    /// Context for Start menu
    /// </summary>    
    public class StartMenuContext : MenuContext
    {
        /// <summary>
        /// This value is passed to the idle detector as its delay before OnIdleStarted fires.
        /// </summary>
        private const float kIdleDelay = 30f;

        protected StartMenuComponent _startMenuComponent;
        protected IdleDetectorComponent _idleComponent;
        private bool _startSelected = false;

        public StartMenuContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _startMenuComponent = new StartMenuComponent(OnStartSelected);
            AddContextComponent(_startMenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _startMenuComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _startMenuComponent, MenuComponent);

            _idleComponent = new IdleDetectorComponent(kIdleDelay, OnIdleStarted);
            AddContextComponent(_idleComponent);

            //Set teams to Boston
            ManagerSingleton<GlobalData>.Instance.GameSetup.SetTeam(TeamSide.Home, eTeam.Boston, eRosterType.Original, true);
            // Both sides get the same team with the Original roster. The last argument is the slot
            // the demo fills with the team's UsesDH value.
            ManagerSingleton<GlobalData>.Instance.GameSetup.SetTeam(TeamSide.Away, eTeam.Boston, eRosterType.Original, true);
        }

        private void OnStartSelected(bool started)
        {
            // The idle manager's context is ended on every call, whether started is true or false.
            ContextSystem.GetContextMgr<IdleContextMgr>().RequestContextEnd();
            _startSelected = started;
        }

        private void OnIdleStarted()
        {
            // If start was already selected, we don't transition on the A.I demo
            if (_startSelected)
                return;

            // The idle manager is asked to enter IdleContext, whose any-key handler can pause and
            // leave the demo.
            ContextSystem.GetContextMgr<IdleContextMgr>().RequestContextTransition((uint)IdleContextMgr.ContextUid.eIdleContext, 0u, null, true);

            //We randomly select the teams
            eTeam team = (eTeam)UnityEngine.Random.Range(0, (int)eTeam.NormalTeamCount);
            // The int overload of Random.Range excludes its maximum, so if NormalTeamCount were 30
            // the team index would fall between 0 and 29.
            CYVERATeamInfo teamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team);

            //Home game setup
            eUniform homeUniform = teamInfo.HomeUniform;
            // The home team's DH setting is read once and is also reused for the away side.
            bool usesDH = teamInfo.UsesDH;
            eRosterType rosterType = eRosterType.Current;
            ManagerSingleton<GlobalData>.Instance.GameSetup.SetTeam(TeamSide.Home, team, rosterType, usesDH);
            ManagerSingleton<GlobalData>.Instance.GameSetup.SetUser(TeamSide.Home, PlayingUser.Player1, ManagerSingleton<GlobalData>.Instance.Session.FindUser(GameFramework.Device.Ai));
            ManagerSingleton<GlobalData>.Instance.GameSetup.SetUniform(TeamSide.Home, homeUniform);

            //We get another team for the away side
            eTeam AwayTeam = eTeam.None;
            // The draw repeats until the away team differs from the home team, so the loop needs
            // at least two normal teams to end.
            do
            {
                AwayTeam = (eTeam)UnityEngine.Random.Range(0, (int)eTeam.NormalTeamCount);
            }
            while (AwayTeam == team);

            eUniform awayUniform = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(AwayTeam).AwayUniform;
            ManagerSingleton<GlobalData>.Instance.GameSetup.SetTeam(TeamSide.Away, AwayTeam, rosterType, usesDH);
            ManagerSingleton<GlobalData>.Instance.GameSetup.SetUser(TeamSide.Away, PlayingUser.Player2, ManagerSingleton<GlobalData>.Instance.Session.FindUser(GameFramework.Device.Ai));
            ManagerSingleton<GlobalData>.Instance.GameSetup.SetUniform(TeamSide.Away, awayUniform);

            // The demo game is set to three innings, demo mode and day time.
            ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings = 3;
            ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode = eGameMode.Demo;
            ManagerSingleton<GlobalData>.Instance.GameSetup.SetDayTime(true);

            // This transition is requested last, after every setup value has been written.
            ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eInGameTransitionContext, 0u, GameFramework.Device.UnityInputDevice1, true);
        }
    }
}
