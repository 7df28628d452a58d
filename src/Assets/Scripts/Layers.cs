/*
 * String names of the scene's physics and rendering layers, kept as constants so callers share one
 * spelling.
 */
namespace Game {
	public class Layers {
		public const string kDefault = "Default";
		public const string kFence = "Fence";
		public const string kUI = "UI";
		public const string kStrikeZone = "StrikeZone";
		public const string kBaseball = "Baseball";
		public const string kAvoidPitch = "AvoidPitch";
		public const string kHitByPitch = "HitByPitch";
		public const string kFielder = "Fielder";
		public const string kBakedLight = "BakedLight";
		/// <summary>
		/// The Rendered names come in three variants for the main, first-base and third-base
		/// cameras.
		/// </summary>
		public const string kRenderedMainCamera = "RenderedMainCamera";
		public const string kRenderedFirstBaseCamera = "RenderedFirstBaseCamera";
		public const string kRenderedThirdBaseCamera = "RenderedThirdBaseCamera";
		/// <summary>
		/// Each BakedLight_ constant joins kBakedLight with one camera name using an underscore.
		/// </summary>
		public const string kBakedLight_RenderedMainCamera = "BakedLight_RenderedMainCamera";
		public const string kBakedLight_RenderedFirstBaseCamera = "BakedLight_RenderedFirstBaseCamera";
		public const string kBakedLight_RenderedThirdBaseCamera = "BakedLight_RenderedThirdBaseCamera";
	}
}
