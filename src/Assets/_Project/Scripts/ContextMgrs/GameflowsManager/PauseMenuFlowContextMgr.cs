/*
 * Maps the in-game pause flow to context uids: the pause menu itself, pitcher and batter
 * substitution, options, and the mobile control screens. Every uid is registered in the
 * constructor and built by CreateContext on the shared pause-menu layer. Several uids reuse one
 * context class with different arguments, so the uid alone picks the variant.
 */
using GFContextLib;
using GFAsyncLib;

namespace Game
{
	public class PauseMenuFlowContextMgr : GFContextMgr
	{
		public enum ContextUid : uint
		{
			ePauseMenuContext = 1,
			ePitcherSelectContext,
			eBatterSelectContext,
			eOptionsContext,
			eMobileControlChoicesContext,
			eMobileControlTouchDetailsContext,
			eMobileControlClassicDetailsContext,
			eMobileControlClassicDetailsInGameContext,
		}
		
		/// <summary>
		/// Every context this manager creates is built on this layer.
		/// </summary>
		private string _uILayerName = "UIPauseMenuLayer";
		
		public PauseMenuFlowContextMgr(GFAsyncTaskMgr aAsyncTaskMgr) : base(aAsyncTaskMgr)
		{
			// Registers all eight uids. A new ContextUid member also needs a case in
			// CreateContext, or its creation returns null.
			RegisterContextUid( (uint)ContextUid.ePauseMenuContext );
			RegisterContextUid( (uint)ContextUid.ePitcherSelectContext );
			RegisterContextUid( (uint)ContextUid.eBatterSelectContext );
			RegisterContextUid( (uint)ContextUid.eOptionsContext );
			RegisterContextUid( (uint)ContextUid.eMobileControlChoicesContext );
			RegisterContextUid( (uint)ContextUid.eMobileControlTouchDetailsContext );
			RegisterContextUid( (uint)ContextUid.eMobileControlClassicDetailsContext );
			RegisterContextUid( (uint)ContextUid.eMobileControlClassicDetailsInGameContext );
		}

		protected override GFContext CreateContext(uint aContextUid)
		{
			switch( (ContextUid)aContextUid )
			{
				case ContextUid.ePauseMenuContext:
					return new PauseMenuContext (AsyncTaskMgr, _uILayerName, UIScreenID.ePauseMenu);
				// Pitcher and batter selection build the same substitution context on the same
				// screen and differ only in the substitution type passed.
				case ContextUid.ePitcherSelectContext:
					return new PlayerSubstitutionContext (AsyncTaskMgr, _uILayerName, UIScreenID.ePlayerSubstitution, PlayerSubtitutionType.Pitcher);
				case ContextUid.eBatterSelectContext:
					return new PlayerSubstitutionContext (AsyncTaskMgr, _uILayerName, UIScreenID.ePlayerSubstitution, PlayerSubtitutionType.Batter);
				// Built with PauseMenuOptions, whereas GameFlowContextMgr builds the same class
				// with MainMenuOptions.
				case ContextUid.eOptionsContext:
					return new OptionsContext (AsyncTaskMgr, _uILayerName, UIScreenID.eOptions, OptionsType.PauseMenuOptions);
				case ContextUid.eMobileControlChoicesContext:
					return new MobileControlChoiceContext(AsyncTaskMgr, _uILayerName, UIScreenID.eMobileControlsChoice, OptionsType.PauseMenuOptions);
				// The first flag is true for the two classic variants and false for touch. The
				// second flag is true only for eMobileControlClassicDetailsInGameContext, so that
				// uid is the classic screen with the in-game flag set.
				case ContextUid.eMobileControlClassicDetailsContext:
					return new MobileControlsDetailsContext(AsyncTaskMgr, _uILayerName, UIScreenID.eMobileControlsDetails, true, false);
				case ContextUid.eMobileControlTouchDetailsContext:
					return new MobileControlsDetailsContext(AsyncTaskMgr, _uILayerName, UIScreenID.eMobileControlsDetails, false, false);				
				case ContextUid.eMobileControlClassicDetailsInGameContext:
					return new MobileControlsDetailsContext(AsyncTaskMgr, _uILayerName, UIScreenID.eMobileControlsDetails, true, true);
				
			}
			
			// Returns null for any uid without a case above.
			return null;
		}
	}
}
