// Stands in for the Facebook SDK's FB: there is no Facebook account here, so the player is never logged in
// and every login or post answers with an error.
using System.Collections.Generic;
using Facebook;

public static class FB
{
	const string kNotLoggedIn = "Not logged in to Facebook";

	public static bool IsLoggedIn
	{
		get { return false; }
	}

	/// <summary>The logged-in user's ID: empty, as nobody is logged in.</summary>
	public static string UserId
	{
		get { return ""; }
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (callback != null) callback(new FBResult("", kNotLoggedIn));
	}

	public static void Feed(
		string toId = "",
		string link = "",
		string linkName = "",
		string linkCaption = "",
		string linkDescription = "",
		string picture = "",
		string mediaSource = "",
		string actionName = "",
		string actionLink = "",
		string reference = "",
		Dictionary<string, string[]> properties = null,
		FacebookDelegate callback = null)
	{
		if (callback != null) callback(new FBResult("", kNotLoggedIn));
	}
}
