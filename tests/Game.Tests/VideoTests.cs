using System.Collections.Generic;
using System.Linq;
using GFContextLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Video: the logos step plays the boot videos of the boot scene data (GlobalData's BootVideos) through the video
	// player and the movie plug-in, one after the other, and then hands on to the legal screen.
	public class VideoTests
	{
		class Recorder : GFContext.IClassEventHandler
		{
			public readonly List<string> Events = new List<string>();

			public void OnActionStart(GFContext aContext, GFContextAction aAction)
			{
			}

			public void OnActionDone(GFContext aContext, GFContextAction aAction)
			{
				if (aAction == GFContextAction.eEnter && aContext.ContextMgr is GameFlowContextMgr)
				{
					Events.Add(aContext.Name);
				}
			}
		}

		[Fact]
		public void BootVideosPlayOneAfterTheOtherThenTheLegalScreenComes()
		{
			TestSetup.FreshStart();
			Recorder recorder = new Recorder();
			GFContext.ClassEventHandler = recorder;
			try
			{
				Assert.True(EngineLoop.LoadLevel("Boot", false));
				SellariaMoviePlayer.Instance.OnMovieDidFinished += () => recorder.Events.Add("video finished");
				EngineLoop.RunFor(2f, 1f / 30f);
			}
			finally
			{
				GFContext.ClassEventHandler = null;
			}

			Assert.Equal(new[] { "LogosContext", "video finished", "video finished", "LegalScreenContext" }, recorder.Events.Take(4));
		}
	}
}
