namespace GameFramework.debug
{
	/// <summary>
	/// Direction handlers return a bool; focus and enter handlers return nothing.
	/// </summary>
	public interface INavigatable
	{
		/*! The control has the focus. */
		void OnFocus();
		
		/*! The control lost the focus. */
		void OnUnfocus();
	
		/*! Navigator up. */
		bool OnUp();
	
		/*! Navigator down. */
		bool OnDown();
	
		/*! Navigator left. */
		bool OnLeft();
		
		/*! Navigator right. */
		bool OnRight();
	
		/*! Select the control. */
		void OnEnter();
	}
}
