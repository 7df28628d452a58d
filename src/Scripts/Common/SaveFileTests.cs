/*
 * Runs one save-then-load round trip of a fixed string through SaveFile for the first profile. The
 * constructor requests profiles, and OnProfilesLoaded builds the file and both operations, then
 * starts the save. The save callback starts the load, and the load callback compares the result.
 * Execute must be pumped each frame so _saveGame can advance.
 */
using GameFramework;
using GameFramework.Profile;
using UnityEngine;
using GameFramework.SaveGame;
using System.Text;

namespace Test
{
    public class SaveFileTests : MonoBehaviour
    {
                private const string _gameIdentifier        = "RBITestSaveFile";
				private const string _kTestSavedString 		= "This string is used to test the file writing";

				private const string _kFilename				= "TestSaveGame.sav";		
	
	            private IProfileCollection _profiles        = null;
	
        		private SaveFile _saveGame = null;
				private SaveOperation _saveOperation = null;
				private LoadOperation _loadOperation = null;





	public SaveFileTests()
	{
		_profiles = ProfileCollectionFactory.Create(_gameIdentifier, maxSizeKb: 1024 * 1024);
		_profiles.OnReady += OnProfilesLoaded;
		// Profiles load asynchronously; nothing else happens until OnReady fires.
		_profiles.RetrieveProfiles(GameFramework.Device.UnityInputDevice1, true);
	}
	
	
		private void Test()
		{
			Debug.Log("SaveGameTests - Begin");
	
			Debug.Log("SaveGameTests - Save - Begin");
			_saveGame.Save(_saveOperation);
		}

	    public void Execute()
	    {

	        if (null != _saveGame)
	        {
	            _saveGame.Execute();
	        }
	    }
	    
	
    	/// <summary>
    	/// Copies the raw UTF-16 chars at two bytes each with no encoding step. The 44-char test
    	/// string gives 88 bytes.
    	/// </summary>
    	private static byte[] GetBytes(string str)
    	{
	        byte[] bytes = new byte[str.Length * sizeof(char)];
	        System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
	        return bytes;
    	}
    	
    	/// <summary>
    	/// Reverses GetBytes: half as many chars as bytes, read back in the same layout.
    	/// </summary>
    	private static string GetString(byte[] bytes)
    	{
	        char[] chars = new char[bytes.Length / sizeof(char)];
	        System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
	        return new string(chars);
    	}
    	
    	
		void OnSaveOperationCompleted(SaveOperation operation)
		{
			Debug.Log("SaveGameTests - Save - End");
			
			Debug.Log("SaveGameTests - Load - Begin");
	
			_saveGame.Load(_loadOperation);
		}
		
		void OnLoadOperationCompleted(LoadOperation operation)
		{
			Debug.Log("SaveGameTests - Load - End");
			
			string loadedString = SaveFileTests.GetString(operation.OutBuffer);
			// Success needs both the matching text and a succeeded operation.
			if (loadedString == _kTestSavedString && operation.Succeeded)
			{
	   			Debug.Log("SaveGameTests - End - Success");
			}
			else
			{
   				Debug.Log("SaveGameTests - End - Failure");
   				Debug.Log("    - Saved string: This string is used to test the file writing");
   				Debug.Log("    - Loaded string: " + loadedString);
			}
		}
		
		
		void OnProfilesLoaded()
		{
			// Both operations are built here because they need the loaded profile. The load reuses
			// saveBuffer and its length.
			_saveGame = new SaveFile(_gameIdentifier, _profiles[0]);
		
			byte[] saveBuffer = GetBytes(_kTestSavedString);
			_saveOperation = new SaveOperation(
					_gameIdentifier, 
					_profiles[0], 
					_kFilename, 
					"title", 
					"description",
					(uint)0, 
					saveBuffer, 
					saveBuffer.Length, 
					OnSaveOperationCompleted
				);
			
			_loadOperation     = new LoadOperation(
					_gameIdentifier,
					_profiles[0],
					_kFilename,
					(uint)0, 
					saveBuffer, 
					saveBuffer.Length,
					OnLoadOperationCompleted
				);
				
			Test();
		}
	}
}
