using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Game;
using GameFramework;
using GameFramework.Profile;
using GameFramework.SaveGame;
using Xunit;

namespace Game.Tests
{
	// A damaged save file of the main user's progress gives a fresh progress (RestartAndIdleTests brings saves back).
	public class SaveGameTests : IDisposable
	{
		static readonly string DataDir = Path.Combine(Path.GetTempPath(), "rbi-save-tests-" + Guid.NewGuid().ToString("N"));

		readonly string _gameIdentifier = "RBISaveGameTests" + Guid.NewGuid().ToString("N");

		public SaveGameTests()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		}

		public void Dispose()
		{
			string gameDir = Path.Combine(UnityEngine.Application.persistentDataPath, _gameIdentifier);
			if (Directory.Exists(gameDir))
			{
				Directory.Delete(gameDir, true);
			}
		}

		User NewMainUser()
		{
			IProfileCollection profiles = ProfileCollectionFactory.Create(_gameIdentifier, maxSizeKb: 1024);
			profiles.RetrieveProfiles(Device.UnityInputDevice1, true);
			return new User(_gameIdentifier, Device.UnityInputDevice1, profiles[0], true, new Game.Version());
		}

		static void RunUntil(User user, Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(20);
			while (!done())
			{
				Assert.True(DateTime.Now < end, "the save files took too long");
				user.Execute();
				Thread.Sleep(1);
			}
		}

		[Fact]
		public void CorruptProgressFileGivesFreshProgress()
		{
			User user = NewMainUser();
			user.Load();
			RunUntil(user, () => user.IsLoaded);
			user.GameProgress.Season.Setup(eSeasonType.Full, eTeam.Boston, eRosterType.Original);
			bool saved = false;
			user.SaveFileGameProgress.OnSaveDone += (result, userData) => saved = true;
			user.SaveGameProgressData();
			RunUntil(user, () => saved);

			string gameDir = Path.Combine(UnityEngine.Application.persistentDataPath, _gameIdentifier);
			string file = Directory.GetFiles(gameDir, "GameProgress.sav", SearchOption.AllDirectories)[0];
			// the file's version, then bytes that are no object, or an object of a type that is not the game's
			MemoryStream otherType = new MemoryStream();
			otherType.Write(File.ReadAllBytes(file), 0, sizeof(int));
			new BinaryFormatter().Serialize(otherType, new System.Collections.Hashtable());
			foreach (byte[] damaged in new[] { new byte[] { 0, 0, 0, 0, 1, 2, 3, 4, 5, 6, 7, 8 }, otherType.ToArray() })
			{
				File.WriteAllBytes(file, damaged);

				User restarted = NewMainUser();
				Operation.eResult loadResult = Operation.eResult.Succeeded;
				restarted.SaveFileGameProgress.OnLoadDone += (progress, result, userData) => loadResult = result;
				restarted.Load();
				RunUntil(restarted, () => restarted.IsLoaded);
				Assert.Equal(Operation.eResult.Corrupted, loadResult);
				Assert.False(restarted.GameProgress.Season.Initialized);
			}
		}
	}
}
