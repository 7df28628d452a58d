// Stands in for the Facebook SDK's FBResult (the answer to a call: Text on success, Error otherwise)
// and its callback type Facebook.FacebookDelegate.
public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }
}

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);
}
