/// <summary>
/// Compile-time settings for outside services: a store page link, a shared image link, a Game
/// Center release switch and a Flurry identifier.
/// </summary>
public static class ServicesIDs
{
  public const string kStoreURLPath = "https://play.google.com/store/apps/details?id=com.example.ballgame";
  public const string kFacebookPictureURLPath = "http://www.game-site.example/images/facebook_512x512.png";


  // Enable\disable
  public const bool kUseGameCenterReleaseIDS = true;
  public const string kFlurryIDS = "YOUR_FLURRY_API_KEY";
}
