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
			public readonly List<string> Names = new List<string>();
			public readonly List<int> Frames = new List<int>();

			public void OnActionStart(GFContext aContext, GFContextAction aAction)
			{
			}

			public void OnActionDone(GFContext aContext, GFContextAction aAction)
			{
				if (aAction == GFContextAction.eEnter && aContext.ContextMgr is GameFlowContextMgr)
				{
					Names.Add(aContext.Name);
					Frames.Add(Time.frameCount);
				}
			}
		}

		[Fact]
		public void AfterTheBootVideosOneByOneTheLegalScreenShowsItsNotice()
		{
			TestSetup.FreshStart();
			Recorder recorder = new Recorder();
			GFContext.ClassEventHandler = recorder;
			try
			{
				Assert.True(EngineLoop.LoadLevel("Boot", false));
				EngineLoop.RunFor(2f, 1f / 30f);
			}
			finally
			{
				GFContext.ClassEventHandler = null;
			}

			Assert.Equal(new[] { "LogosContext", "LegalScreenContext" }, recorder.Names);
			// The plug-in tells of a movie's end in the frame after its start: the second video starts a frame after the
			// logos, and the legal screen, asked for a frame after its end, comes a frame later.
			Assert.True(recorder.Frames[1] - recorder.Frames[0] >= 3);
			Assert.Contains(UIScreenFactory.LegalScreenViewInstance.uiObject.GetComponentsInChildren<UILabel>(), l => l.isVisible && l.text.Contains("under license"));
		}
	}
}
