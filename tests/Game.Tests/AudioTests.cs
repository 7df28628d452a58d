using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The game's sounds: the audio object (assets/Resources/Audio/AudioScripts) with AudioScripts, its AudioScript_*
	// components and the audio toolkit's categories; a crowd reaction and an options volume go through it.
	public class AudioTests
	{
		static AudioScripts CreateAudio()
		{
			// Each test starts from a fresh engine, so the singleton below is the audio object
			// just made.
			TestSetup.FreshStart();
			Object.Instantiate(Resources.Load("Audio/AudioScripts"));
			return ManagerSingleton<AudioScripts>.Instance;
		}

		[Fact]
		public void StrikeoutPlaysTheCrowdReactionOfThePitchingSide()
		{
			AudioScripts audio = CreateAudio();

			audio.CrowdStrikeOutSound.Play(true);

			List<string> playing = AudioController.GetPlayingAudioObjects().ConvertAll(a => a.audioID);
			// Only the positive reaction plays, never both versions at once.
			Assert.Contains("sfx_crowd_strikeout_positive", playing);
			Assert.DoesNotContain("sfx_crowd_strikeout_negative", playing);
		}

		[Fact]
		public void StrikeoutOutPlaysTheUmpireCallFromTheStadiumPresentation()
		{
			AudioScripts audio = CreateAudio();
			Object.Instantiate(Resources.Load("Game/Prefabs/SimulationManager"));
			GameObject gameManager = new GameObject("GameManager");
			gameManager.AddComponent<NetworkView>();
			// The model and the simulation manager must exist before the presentation, whose
			// listeners attach to them.
			BallGameModel model = gameManager.AddComponent<BallGameModel>();
			// The stadium presentation carries the game's listeners of the crowd, the umpire and the gameplay sounds
			Object.Instantiate(Resources.Load("Game/Presentation/StadiumPresentation"));

			// A strikeout out recorded with no runner.
			model.RecordOut(null, eOutType.StrikeOut);

			Assert.True(audio.IsAudioPlaying("vo_umpire_strikeout"));
		}

		[Fact]
		public void MusicVolumeSetsTheMusicCategoryOnly()
		{
			AudioScripts audio = CreateAudio();

			audio.SetCategoryVolume(AudioScripts.VolumeCategory.Music, 0.4f);

			Assert.Equal(0.4f, AudioController.GetCategoryVolume("Music"));
			// The UI category keeps its full volume: only the Music category changes.
			Assert.Equal(1f, AudioController.GetCategoryVolume("UI"));
		}
	}
}
