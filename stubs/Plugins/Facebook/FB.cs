// Stands in for the Facebook SDK's FB: a login logs in the local user (the machine's user), and a post (Feed) of a
// logged-in user is written to the log and answers success; without a login it answers an error.
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public static class FB
{
	static bool _loggedIn;

	public static bool IsLoggedIn
	{
		get { return _loggedIn; }
	}

	/// <summary>The logged-in user's ID (the machine's user), empty while nobody is logged in.</summary>
	public static string UserId
	{
		get { return _loggedIn ? System.Environment.UserName : ""; }
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		_loggedIn = true;
		Debug.Log("Facebook: logged in as " + UserId + " (" + scope + ")");
		if (callback != null) callback(new FBResult("{\"user_id\":\"" + UserId + "\"}"));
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
		if (!_loggedIn)
		{
			if (callback != null) callback(new FBResult("", "not logged in"));
			return;
		}
		Debug.Log("Facebook: posted \"" + linkName + "\" / \"" + linkCaption + "\" / \"" + linkDescription + "\" / " + link);
		if (callback != null) callback(new FBResult("{\"id\":\"" + UserId + "_post\"}"));
	}
}
