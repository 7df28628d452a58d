/*
 * Maps every main game-flow screen to a context uid, registers all of them with the base manager,
 * and builds the matching context object when the base manager asks for one. Many uids share a
 * context class and differ only in constructor arguments: the screen id, a return or target uid,
 * or mode flags. Most contexts use one shared UI layer. PreloadContexts loads the first two
 * screens of the flow ahead of time.
 */
using System;
using GFContextLib;
using GFAsyncLib;
using UnityEngine;

namespace Game
{
	public class GameFlowContextMgr : GFContextMgr
	{
		/// <summary>
		/// Values start at 1 and count up in declaration order, so eWorldSeriesCreditsContext is 13
		/// and eStandAlonePostSeasonTransitionContext is 24. Adding members at the end keeps every
		/// existing number.
		/// </summary>
		public enum ContextUid : uint
		{
			eLogosContext = 1,
			eInitialLoadingContext,
			eStartMenuContext,
			eMainMenuContext,
			eExhibitionModeContext,
			eSeasonModeContext,
			eOnlineModeContext,
			eStandAlonePostSeasonBracketsContext,
			ePostSeasonBracketsContext,
			eLeaderboardContext,
			eOptionsContext,
			eCreditsContext,
			eWorldSeriesCreditsContext,
			eControlsContext,
			eInGameTransitionContext,
			eInGameSetupContext,
			eMainMenusTransitionContext,
			eStartMenuTransitionContext,
			eInGameContext,
			eCalendarContext,
			eSeasonStandingContext,
			eNewsPaperContext,
			eStandAlonePostSeasonModeContext,
			eStandAlonePostSeasonTransitionContext,
			ePostSeasonTransitionContext,
			eSeasonTransitionContext,
			eMobileControlsContext,
			eMobileClassicControlsContext,
			eMobileTouchControlsContext,
			eXblaMainMenuContext,
			eMobileChooseControlsContext,
			eMobileTeamSelectionPart2,
			eLegalScreenContext,
			eUpsellScreenContext,
			eXblaUpsellScreenContext,
		};

		/// <summary>
		/// Each transition is an alias for a context uid's number, so requesting
		/// ePostGameToDirectorsCut (13) enters eWorldSeriesCreditsContext, and requesting
		/// ePostGameToStandalonePostSeasonComplete (24) enters the standalone post-season
		/// transition.
		/// </summary>
		public enum Transitions : uint
		{
			ePostGameToDirectorsCut = (uint)ContextUid.eWorldSeriesCreditsContext,
			ePostGameToStandalonePostSeasonComplete = (uint)ContextUid.eStandAlonePostSeasonTransitionContext,
		};
		
		/// <summary>
		/// The layer used by every context built here except eInGameSetupContext, which is built on
		/// the pause-menu layer.
		/// </summary>
		string UILayerName = "UIMenuLayer0";
		
		/// <summary>
		/// All 35 ContextUid members are registered, and each one has a case in CreateContext. A
		/// new member needs both a registration and a case. Registration order here does not follow
		/// the enum order.
		/// </summary>
		public GameFlowContextMgr(GFAsyncTaskMgr aAsyncTaskMgr) : base(aAsyncTaskMgr)
		{
			RegisterContextUid( (uint)ContextUid.eLogosContext );
			RegisterContextUid( (uint)ContextUid.eInitialLoadingContext );
			RegisterContextUid( (uint)ContextUid.eStartMenuContext );
			RegisterContextUid( (uint)ContextUid.eMainMenuContext );
			RegisterContextUid( (uint)ContextUid.eExhibitionModeContext );
			RegisterContextUid( (uint)ContextUid.eSeasonModeContext );
			RegisterContextUid( (uint)ContextUid.eOnlineModeContext );
			RegisterContextUid( (uint)ContextUid.eOptionsContext );
			
			RegisterContextUid( (uint)ContextUid.eInGameTransitionContext );
			RegisterContextUid( (uint)ContextUid.eInGameSetupContext );
			RegisterContextUid( (uint)ContextUid.eMainMenusTransitionContext );
			RegisterContextUid( (uint)ContextUid.eStartMenuTransitionContext );
		
			RegisterContextUid( (uint)ContextUid.eInGameContext );
		
			RegisterContextUid( (uint)ContextUid.eCalendarContext );
			RegisterContextUid( (uint)ContextUid.eSeasonStandingContext );
			RegisterContextUid( (uint)ContextUid.eNewsPaperContext );

			RegisterContextUid( (uint)ContextUid.eLeaderboardContext );
			RegisterContextUid( (uint)ContextUid.eCreditsContext );
			RegisterContextUid( (uint)ContextUid.eWorldSeriesCreditsContext );
			RegisterContextUid( (uint)ContextUid.eControlsContext );
			
			RegisterContextUid( (uint)ContextUid.eMobileControlsContext );
			RegisterContextUid( (uint)ContextUid.eMobileTouchControlsContext );
			RegisterContextUid( (uint)ContextUid.eMobileClassicControlsContext );
			RegisterContextUid( (uint)ContextUid.eMobileChooseControlsContext );
			RegisterContextUid( (uint)ContextUid.eMobileTeamSelectionPart2 );

			RegisterContextUid( (uint)ContextUid.eStandAlonePostSeasonBracketsContext );
			RegisterContextUid( (uint)ContextUid.ePostSeasonBracketsContext );
			RegisterContextUid( (uint)ContextUid.eStandAlonePostSeasonModeContext );
			RegisterContextUid( (uint)ContextUid.eStandAlonePostSeasonTransitionContext );
			RegisterContextUid( (uint)ContextUid.ePostSeasonTransitionContext );
			RegisterContextUid( (uint)ContextUid.eSeasonTransitionContext );
			
			RegisterContextUid( (uint)ContextUid.eXblaMainMenuContext );
			
			RegisterContextUid( (uint)ContextUid.eLegalScreenContext );
			RegisterContextUid( (uint)ContextUid.eUpsellScreenContext );
			RegisterContextUid( (uint)ContextUid.eXblaUpsellScreenContext );
		}
		
		/// <summary>
		/// Called with a registered uid and returns a new context for it. The switch is the only
		/// place that decides which class, screen and extra arguments each uid gets.
		/// </summary>
		protected override GFContext CreateContext(uint aContextUid)
		{
			switch( (ContextUid)aContextUid )
			{
				case ContextUid.eLogosContext:
					return new LogosContext (AsyncTaskMgr);
				case ContextUid.eLegalScreenContext:
					return new LegalScreenContext(AsyncTaskMgr, UILayerName, UIScreenID.eLegalScreen);
				// The two upsell uids build the same class and differ only in the uid passed last:
				// eUpsellScreenContext gets eNewsPaperContext and eXblaUpsellScreenContext gets
				// eXblaMainMenuContext.
				case ContextUid.eUpsellScreenContext:
				    return new UpsellScreenContext(AsyncTaskMgr, UILayerName, UIScreenID.eUpsellScreen, ContextUid.eNewsPaperContext);
				case ContextUid.eXblaUpsellScreenContext:
				    return new UpsellScreenContext(AsyncTaskMgr, UILayerName, UIScreenID.eUpsellScreen, ContextUid.eXblaMainMenuContext);
				case ContextUid.eInitialLoadingContext:
					return new InitialLoadingContext (AsyncTaskMgr, UILayerName, UIScreenID.eInitialLoading);
				case ContextUid.eStartMenuContext:
					return new StartMenuContext (AsyncTaskMgr, UILayerName, UIScreenID.eStartMenu);
				case ContextUid.eMainMenuContext:
					return new MainMenuContext (AsyncTaskMgr, UILayerName, UIScreenID.eMainMenu);
				// Exhibition, season and standalone post-season all build the part-one
				// team-selection context and pass their own uid, so a single class can tell which
				// mode it was opened for. Online mode uses TeamSelectContext instead.
				case ContextUid.eExhibitionModeContext:
					return new MobileTeamSelectPart1Context (AsyncTaskMgr, UILayerName, UIScreenID.eMobileTeamSelectionPart1, ContextUid.eExhibitionModeContext);
				case ContextUid.eSeasonModeContext:
					return new MobileTeamSelectPart1Context (AsyncTaskMgr, UILayerName, UIScreenID.eMobileTeamSelectionPart1, ContextUid.eSeasonModeContext);
				case ContextUid.eOnlineModeContext:
					return new TeamSelectContext (AsyncTaskMgr, UILayerName, UIScreenID.eTeamSelection, ContextUid.eOnlineModeContext);
				case ContextUid.eStandAlonePostSeasonModeContext:
					return new MobileTeamSelectPart1Context (AsyncTaskMgr, UILayerName, UIScreenID.eMobileTeamSelectionPart1, ContextUid.eStandAlonePostSeasonModeContext);
				case ContextUid.eOptionsContext:
					return new OptionsContext (AsyncTaskMgr, UILayerName, UIScreenID.eOptions, OptionsType.MainMenuOptions);
				case ContextUid.eInGameTransitionContext:
					return new InGameTransitionContext (AsyncTaskMgr, UILayerName, UIScreenID.eLoading);
				// This context uses the pause-menu layer and the player-substitution screen
				// instead of the shared menu layer.
				case ContextUid.eInGameSetupContext:
					return new InGameSetupContext (AsyncTaskMgr, "UIPauseMenuLayer", UIScreenID.ePlayerSubstitution);
				case ContextUid.eMainMenusTransitionContext:
					return new MainMenusTransitionContext (AsyncTaskMgr, UILayerName, UIScreenID.eLoadingMenus, ContextUid.eMainMenuContext);
				// The three season transitions share one class and one loading screen, and differ
				// only in the uid they lead to: the standalone brackets, the season brackets or
				// the calendar.
				case ContextUid.eStandAlonePostSeasonTransitionContext:
					return new SeasonTransitionContext (AsyncTaskMgr, UILayerName, UIScreenID.eLoadingMenus, ContextUid.eStandAlonePostSeasonBracketsContext);
				case ContextUid.ePostSeasonTransitionContext:
					return new SeasonTransitionContext (AsyncTaskMgr, UILayerName, UIScreenID.eLoadingMenus, ContextUid.ePostSeasonBracketsContext);
				case ContextUid.eSeasonTransitionContext:
					return new SeasonTransitionContext (AsyncTaskMgr, UILayerName, UIScreenID.eLoadingMenus, ContextUid.eCalendarContext);
				case ContextUid.eStartMenuTransitionContext:
					return new StartMenuTransitionContext (AsyncTaskMgr, UILayerName, UIScreenID.eInitialLoading);
				case ContextUid.eInGameContext:
					return new InGameContext (AsyncTaskMgr, UILayerName, UIScreenID.eHUD);
				case ContextUid.eMobileChooseControlsContext:
					return new MobileChooseControlsContext(AsyncTaskMgr, UILayerName, UIScreenID.eMobileChooseControls);
				case ContextUid.eCalendarContext:
				 	return new CalendarContext (AsyncTaskMgr, UILayerName, UIScreenID.eCalendar);
				case ContextUid.eSeasonStandingContext:
					return new SeasonStandingContext (AsyncTaskMgr, UILayerName, UIScreenID.eSeasonStanding);
				case ContextUid.eNewsPaperContext:
					return new NewsPaperContext (AsyncTaskMgr, UILayerName, UIScreenID.eNewsPaper);
				case ContextUid.eLeaderboardContext:
					return new LeaderboardContext (AsyncTaskMgr, UILayerName, UIScreenID.eLeaderboard);
				// Both credits uids show the same screen. Plain credits are given eOptionsContext
				// and world-series credits are given eMainMenusTransitionContext.
				case ContextUid.eCreditsContext:
					return new CreditsContext (AsyncTaskMgr, UILayerName, UIScreenID.eCredits, ContextUid.eOptionsContext);
				case ContextUid.eWorldSeriesCreditsContext:
					return new CreditsContext (AsyncTaskMgr, UILayerName, UIScreenID.eCredits, ContextUid.eMainMenusTransitionContext);
				case ContextUid.eControlsContext:
					return new ControlsContext (AsyncTaskMgr, UILayerName, UIScreenID.eControls);	
				case ContextUid.eMobileControlsContext:
					return new MobileControlChoiceContext (AsyncTaskMgr, UILayerName, UIScreenID.eMobileControlsChoice, OptionsType.MainMenuOptions);
				// The classic and touch details contexts differ only in the first flag, true for
				// classic. The second flag is false for both here.
				case ContextUid.eMobileClassicControlsContext:
					return new MobileControlsDetailsContext (AsyncTaskMgr, UILayerName, UIScreenID.eMobileControlsDetails, true, false);
				case ContextUid.eMobileTouchControlsContext:
					return new MobileControlsDetailsContext (AsyncTaskMgr, UILayerName, UIScreenID.eMobileControlsDetails, false, false);
				// The two bracket contexts are given different mode uids:
				// eStandAlonePostSeasonModeContext for standalone and eSeasonModeContext for the
				// season.
				case ContextUid.eStandAlonePostSeasonBracketsContext:
					return new PostSeasonContext (AsyncTaskMgr, UILayerName, UIScreenID.ePostSeason, ContextUid.eStandAlonePostSeasonModeContext);
				case ContextUid.ePostSeasonBracketsContext:
					return new PostSeasonContext (AsyncTaskMgr, UILayerName, UIScreenID.ePostSeason, ContextUid.eSeasonModeContext);
				// Xbox Version
				case ContextUid.eXblaMainMenuContext:
					return new XblaMainMenuContext(AsyncTaskMgr, UILayerName, UIScreenID.eXbla);		
				case ContextUid.eMobileTeamSelectionPart2:
					return new MobileTeamSelectPart2Context (AsyncTaskMgr, UILayerName, UIScreenID.eMobileTeamSelectionPart2);	
			}
			
			// Reached only for a uid with no case above; returns no context.
			return null;
		}

		/// <summary>
		/// Loads the logos and initial-loading contexts before they are requested, in that order.
		/// </summary>
		public void PreloadContexts()
		{
			LoadContext((uint)ContextUid.eLogosContext);
			LoadContext((uint)ContextUid.eInitialLoadingContext);
		}
	}
}
