namespace GameFramework.debug.control
{
	/**
	 * Elements that implement this interface are expected to contain some value of some sort. 
	 * For example, Editboxes contain text, sliders control a fraction, and lists contain a list
	 * of strings. */
	public interface IValueCtrl
	{
		/*! Return value, by default it will return just the associated object pointer */
		object Value { get; set;}
	}
}
