// The start: plays Unity's part and no more. It loads the boot scene data, runs the frame loop, prints each context
// entered and left, and reads typed lines on standard input:
//   key <KeyCode>            press and release a key (e.g. key Return, key Escape)
//   button <name>            press and release a button by its Input.GetButton name (e.g. button Submit)
//   hold <name> [value] / release <name>   hold a button down (or an axis at the value), let it go
//   axis <name> <value>      push an axis (e.g. axis DPad_Vertical_C0 -1) for one step, then let it go back to 0
//   touch <x> <y>            tap the screen at a pixel
//   press <x> <y> / lift     put a finger on the screen and keep it there, take it off
//   move <x> <y>             move the finger kept on the screen (e.g. on the fielding stick)
//   drag <x1> <y1> <x2> <y2> drag a finger from one pixel to another
//   tilt <x> <z>             tilt the device: its acceleration (in g; level is 0 -1) steers the user's pitch in flight
//   wait <seconds>           let the game run
//   show                     print the active contexts, the visible labels and named sprites (e.g. an OutDot for each
//                            out), the camera mode, where the ball and the focused fielder are on the screen while
//                            a ball is in play, the cutscene playing
//                            and the sounds playing
//   quit                     leave
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using GFContextLib;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public const string BootLevel = "Boot";
		/// <summary>
		/// Fixed game-time step per frame: 30 frames per simulated second.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		public static int Main(string[] args)
		{
			Run(Console.In, Console.Out);
			return 0;
		}

		// Boots the game and plays the typed lines; returns when they end or on quit.
		public static void Run(TextReader input, TextWriter output)
		{
			ContextPrinter printer = new ContextPrinter(output);
			GFContext.ClassEventHandler = printer;
			if (!EngineLoop.LoadLevel(BootLevel, false))
			{
				output.WriteLine("boot level '" + BootLevel + "' not found");
				return;
			}
			// One frame runs after loading, so the boot scene has updated once before the first
			// typed line is played.
			Frames(1);

			string line;
			// QuitRequested is checked before each line, so a quit raised by the game ends reading
			// as well as the quit command.
			while (!EngineLoop.QuitRequested && (line = input.ReadLine()) != null)
			{
				if (!Execute(line.Trim(), printer, output))
				{
					break;
				}
			}

			// Game time runs faster than real time here: before leaving, give the saves writing in the background a
			// second of real time to finish.
			for (int i = 0; i < 30; i++)
			{
				// FrameTime * 1000 truncates 33.3 to 33 ms, so the 30 sleeps add up to about 0.99
				// s of real time.
				Thread.Sleep((int)(FrameTime * 1000f));
				EngineLoop.RunFrame(FrameTime);
			}
		}

		static bool Execute(string line, ContextPrinter printer, TextWriter output)
		{
			// Only spaces separate words, and runs of spaces are collapsed; a tab stays inside a
			// word.
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # are ignored.
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return true;
			}
			// These commands read words[1], so a line without a name is rejected here before the
			// switch indexes it.
			if (words.Length < 2 && Array.IndexOf(new[] { "key", "button", "hold", "release", "axis" }, words[0]) >= 0)
			{
				output.WriteLine("unknown: " + line);
				return true;
			}
			switch (words[0])
			{
				case "quit":
					return false;
				case "wait":
					// A missing or unreadable duration waits one second.
					EngineLoop.RunFor(Number(words, 1, 1f), FrameTime);
					break;
				case "show":
					Show(printer, output);
					break;
				case "key":
					KeyCode key;
					// The key name is matched without regard to case.
					if (!Enum.TryParse(words[1], true, out key))
					{
						output.WriteLine("unknown: " + line);
						break;
					}
					EngineInput.TapKey(key);
					Frames(2);
					break;
				case "button":
					EngineInput.TapButton(words[1]);
					Frames(2);
					break;
				case "hold":
					if (words.Length > 2)
					{
						// With a value, hold drives the axis instead of pressing the button; an
						// unreadable value holds the axis at 0.
						EngineInput.SetAxis(words[1], Number(words, 2, 0f));
					}
					else
					{
						EngineInput.PressButton(words[1]);
					}
					Frames(1);
					break;
				case "release":
					// Both the button and the axis are cleared, so release undoes either form of
					// hold.
					EngineInput.ReleaseButton(words[1]);
					EngineInput.SetAxis(words[1], 0f);
					Frames(1);
					break;
				case "axis":
					// The axis stays at the value for two frames, then sits at 0 for two more
					// before the next line.
					EngineInput.SetAxis(words[1], Number(words, 2, 0f));
					Frames(2);
					EngineInput.SetAxis(words[1], 0f);
					Frames(2);
					break;
				case "touch":
					EngineInput.Tap(0, new Vector2(Number(words, 1, 0f), Number(words, 2, 0f)));
					Frames(2);
					break;
				case "press":
					EngineInput.BeginTouch(0, new Vector2(Number(words, 1, 0f), Number(words, 2, 0f)));
					Frames(1);
					break;
				case "move":
					EngineInput.MoveTouch(0, new Vector2(Number(words, 1, 0f), Number(words, 2, 0f)));
					Frames(1);
					break;
				case "lift":
					// The finger lifts where it currently is, or at the origin if no touch is
					// down.
					EngineInput.EndTouch(0, Input.touchCount > 0 ? Input.GetTouch(0).position : Vector2.zero);
					Frames(1);
					break;
				case "drag":
					Vector2 from = new Vector2(Number(words, 1, 0f), Number(words, 2, 0f));
					Vector2 to = new Vector2(Number(words, 3, 0f), Number(words, 4, 0f));
					EngineInput.BeginTouch(0, from);
					Frames(1);
					// Five even steps; e.g. from (0, 0) to (100, 50) the finger passes (20, 10),
					// (40, 20) and so on, ending exactly at the target.
					for (int i = 1; i <= 5; i++)
					{
						EngineInput.MoveTouch(0, Vector2.Lerp(from, to, i / 5f));
						Frames(1);
					}
					EngineInput.EndTouch(0, to);
					Frames(1);
					break;
				case "tilt":
					// The y acceleration is always 0; a missing z uses -1, the level value.
					EngineInput.SetAcceleration(new Vector3(Number(words, 1, 0f), 0f, Number(words, 2, -1f)));
					Frames(1);
					break;
				default:
					output.WriteLine("unknown: " + line);
					break;
			}
			return true;
		}

		static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineLoop.RunFrame(FrameTime);
			}
		}

		static float Number(string[] words, int index, float fallback)
		{
			float value;
			// The invariant culture makes "0.5" parse the same under any system locale; a missing
			// or unreadable word gives the fallback.
			return words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : fallback;
		}

		static string Pixel(Camera camera, Vector3 position)
		{
			Vector3 pixel = camera.WorldToScreenPoint(position);
			// The casts truncate toward zero; Unity screen pixels count y up from the bottom edge.
			return "(" + (int)pixel.x + ", " + (int)pixel.y + ")";
		}

		static void Show(ContextPrinter printer, TextWriter output)
		{
			output.WriteLine("contexts:");
			foreach (string context in printer.ActiveContexts())
			{
				output.WriteLine("  " + context);
			}
			output.WriteLine("labels:");
			foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			{
				if (label.isVisible && !string.IsNullOrEmpty(label.text))
				{
					// Line breaks are flattened so that each label prints on one line.
					output.WriteLine("  " + label.text.Replace("\n", " "));
				}
			}
			output.WriteLine("sprites:");
			// Visible sprites are grouped by name; e.g. three OutDot sprites print as "OutDot x3".
			foreach (IGrouping<string, UISprite> sprites in UnityEngine.Object.FindObjectsOfType<UISprite>().Where(s => s.isVisible && !string.IsNullOrEmpty(s.spriteName)).GroupBy(s => s.spriteName))
			{
				output.WriteLine("  " + sprites.Key + (sprites.Count() > 1 ? " x" + sprites.Count() : ""));
			}
			if (ManagerSingleton<Game.CameraManager>.IsValid())
			{
				output.WriteLine("camera: " + ManagerSingleton<Game.CameraManager>.Instance.CurrentMode);
			}
			// (not while the game ends: its fielders and ball are gone)
			Game.BallGameModel model = ManagerSingleton<Game.BallGameModel>.IsValid() ? ManagerSingleton<Game.BallGameModel>.Instance : null;
			if (model != null && model.FieldingMode && model.FielderDispatcher != null && model.Baseball != null)
			{
				Camera camera = ManagerSingleton<Game.CameraManager>.Instance.GetCamera(Game.CameraManager.CameraInstance.Main);
				Game.Fielder fielder = model.FielderDispatcher.FocusedFielder;
				output.WriteLine("on screen: ball " + Pixel(camera, model.Baseball.GetPosition())
					+ (fielder != null ? ", " + fielder.DefensivePosition + " " + Pixel(camera, fielder.GetPosition()) : ""));
			}
			Game.CutsceneInstance cutscene = UnityEngine.Object.FindObjectOfType<Game.CutsceneInstance>();
			if (cutscene != null)
			{
				output.WriteLine("cutscene: " + cutscene.CutsceneType);
			}
			output.WriteLine("audio:");
			AudioController audio = UnityEngine.Object.FindObjectOfType<AudioController>();
			if (audio != null)
			{
				// The "audio:" heading always prints, but sounds are listed only while an
				// AudioController exists.
				foreach (AudioObject playing in AudioController.GetPlayingAudioObjects())
				{
					output.WriteLine("  " + playing.audioID + " (" + playing.category.Name + ")");
				}
			}
		}

		// Prints each context entered and left, and keeps the active ones for 'show'.
		sealed class ContextPrinter : GFContext.IClassEventHandler
		{
			readonly TextWriter _output;
			readonly List<GFContext> _active = new List<GFContext>();

			public ContextPrinter(TextWriter output)
			{
				_output = output;
			}

			/// <summary>
			/// Only finished actions are reported.
			/// </summary>
			public void OnActionStart(GFContext aContext, GFContextAction aAction)
			{
			}

			public void OnActionDone(GFContext aContext, GFContextAction aAction)
			{
				// Actions other than enter and leave are ignored.
				if (aAction == GFContextAction.eEnter)
				{
					_active.Add(aContext);
					_output.WriteLine("entered " + Describe(aContext));
				}
				else if (aAction == GFContextAction.eLeave)
				{
					_active.Remove(aContext);
					_output.WriteLine("left " + Describe(aContext));
				}
			}

			public IEnumerable<string> ActiveContexts()
			{
				// Contexts are listed in the order they were entered, and any context without
				// focus is marked.
				return _active.Select(c => Describe(c) + (c.FocusStatus == GFContextFocusStatus.eFocused ? "" : " (unfocused)"));
			}

			static string Describe(GFContext aContext)
			{
				// The manager's name is prefixed when the context has one.
				return (aContext.ContextMgr != null ? aContext.ContextMgr.Name + ": " : "") + aContext.Name;
			}
		}
	}
}
