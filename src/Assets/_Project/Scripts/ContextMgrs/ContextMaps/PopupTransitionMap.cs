/*
 * Turns each popup id into a popup configuration and keeps, per id, the answer that popup gave.
 * CreatePopupData builds a question, a message or, for the season length, a four-button choice,
 * and gives null for any other value. The answer store lives in one static dictionary for the
 * program's lifetime: SetPopupFeedback overwrites any answer for the same id, GetPopupFeedback
 * gives null when none is stored, and ResetPopupFeedback clears it so a later read does not see an
 * old answer.
 */
using System.Collections.Generic;
using Game.EventData;

using ePopup = GenericPopupConfig.ePopup;
using eButtonType = Game.EventData.PopupButtonData.eButtonType;

namespace Game
{
	/// <summary>
	/// The popups of the PopupFlowContextMgr, as transition ids of its popup context: what each one shows, and the
	/// answer it gives back to the context that opened it (kept until that context reads and resets it).
	/// </summary>
	public static class PopupTransitionMap
	{
		public enum ePopupTransition : uint
		{
			/// <summary>
			/// Numbering starts at 1 and the following ids count up from it, so SeasonLength is 2
			/// and LostInPostSeason is 6.
			/// </summary>
			QuitGame = 1,
			SeasonLength,
			ResetSeason,
			ResetPostSeason,
			NotQualifiedForPostSeason,
			LostInPostSeason,
		}

		/// <summary>
		/// Keyed by popup id, so each popup holds at most one pending answer, and being static it
		/// lasts until removed.
		/// </summary>
		private static Dictionary<ePopupTransition, ItemSelectionData> _popupFeedbacks = new Dictionary<ePopupTransition, ItemSelectionData>();

		public static GenericPopupConfig CreatePopupData(ePopupTransition transition)
		{
			switch (transition)
			{
				case ePopupTransition.QuitGame:
					return CreateQuestion(UILocalization.kQuitGameTitle, UILocalization.kQuitGameDescription);
				case ePopupTransition.SeasonLength:
					// The three choices list the full, half and short season lengths in that
					// order, and the first one is focused when the popup opens.
					return new GenericPopupConfig(ePopup.Choice, UILocalization.kPopupSeasonLengthTitle, UILocalization.kPopupSeasonLengthChoice, eButtonType.Choice1,
						new PopupButtonData(eButtonType.Choice1, GetSeasonLengthLabel(eSeasonType.Full)),
						new PopupButtonData(eButtonType.Choice2, GetSeasonLengthLabel(eSeasonType.Half)),
						new PopupButtonData(eButtonType.Choice3, GetSeasonLengthLabel(eSeasonType.Short)),
						new PopupButtonData(eButtonType.Cancel, UILocalization.kPromptCancel));
				case ePopupTransition.ResetSeason:
					return CreateQuestion(UILocalization.kResetSeasonTitle, UILocalization.kResetSeasonDescription);
				case ePopupTransition.ResetPostSeason:
					return CreateQuestion(UILocalization.kResetPostSeasonTitle, UILocalization.kResetPostDescription);
				case ePopupTransition.NotQualifiedForPostSeason:
					return CreateMessage(UILocalization.kNotQualifiedTitle, UILocalization.kNotQualifiedDescription);
				case ePopupTransition.LostInPostSeason:
					return CreateMessage(UILocalization.kLostInPostSeasonTitle, UILocalization.kLostInPostSeasonDescription);
				default:
					return null;
			}
		}

		public static void SetPopupFeedback(ePopupTransition transition, ItemSelectionData feedback)
		{
			_popupFeedbacks[transition] = feedback;
		}

		public static ItemSelectionData GetPopupFeedback(ePopupTransition transition)
		{
			ItemSelectionData feedback;
			// An id never answered, or already reset, gives null here instead of throwing.
			return _popupFeedbacks.TryGetValue(transition, out feedback) ? feedback : null;
		}

		public static void ResetPopupFeedback(ePopupTransition transition)
		{
			_popupFeedbacks.Remove(transition);
		}

		// A yes/no question; "no" is focused first, so that nothing is lost by a hasty confirm.
		private static GenericPopupConfig CreateQuestion(string title, string description)
		{
			return new GenericPopupConfig(ePopup.Question, title, description, eButtonType.Cancel,
				new PopupButtonData(eButtonType.Yes, UILocalization.kPopupAnswerYes),
				new PopupButtonData(eButtonType.Cancel, UILocalization.kPopupAnswerNo));
		}

		private static GenericPopupConfig CreateMessage(string title, string description)
		{
			// A message has a single OK button, which is also its focus.
			return new GenericPopupConfig(ePopup.Message, title, description, eButtonType.Cta1,
				new PopupButtonData(eButtonType.Cta1, UILocalization.kPopupAnswerOk));
		}

		private static string GetSeasonLengthLabel(eSeasonType seasonType)
		{
			// kGames is a format string whose {0} receives the game count that GetLength(false)
			// returns for the season type.
			return string.Format(UILocalization.kGames, seasonType.GetLength(false));
		}
	}
}
