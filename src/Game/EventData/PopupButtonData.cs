namespace Game.EventData
{
	// -----------------------------------------------------------------------
	// <summary>
	// A button of a generic popup: which answer it gives and its text. The popup hands the pressed one back to
	// the context that opened it.
	// </summary>
	// -----------------------------------------------------------------------
	public class PopupButtonData
	{
		/// <summary>
		/// The answers of a popup. The first button is the call to action (Cta1), the "Yes" of a question.
		/// </summary>
		public enum eButtonType
		{
			Choice1 = 0,
			Choice2,
			Choice3,
			Cancel,

			/// <summary>
			/// Cta1 and Yes share the value of Choice1. A switch cannot give them separate cases,
			/// and a pressed Choice1 is also the Yes answer.
			/// </summary>
			Cta1 = Choice1,
			Yes = Cta1,
		}

		public PopupButtonData(eButtonType type, string label)
		{
			Type = type;
			Label = label;
		}

		public eButtonType Type { get; private set; }

		public string Label { get; private set; }
	}
}
