/*
 * Round-trips a nested serializable object through SaveObject with a one-byte version. The
 * constructor allocates a 10000-byte work buffer and requests profiles. OnProfilesLoaded then
 * builds the SaveObject for the first profile and calls Test. Test hooks the done events before
 * saving. A successful save triggers Load, and LoadDone compares ToString of the loaded and saved
 * objects. Execute must be pumped so the save object advances.
 */
using GameFramework;
using UnityEngine;
using GameFramework.SaveGame;
using System.IO;
using GameFramework.Profile;

namespace Test
{
			/// <summary>
			/// Test data with public and private fields plus two nested objects. Private fields are
			/// included so the round trip covers them too.
			/// </summary>
			[System.Serializable]	
			public class ClassSaveObjectTestA
			{
			    public ClassSaveObjectTestA()
			    {
			        // The two nested objects get different values, 4 and 5, so their strings
			        // differ.
			        classB = new ClassSaveObjectTestB(4);
	                _classB = new ClassSaveObjectTestB(5);
			    }
	    
	            public override string ToString()
	            {
	                string outputString = "";
	                
	                outputString += i.ToString();
	                outputString += f.ToString();
	                outputString += s.ToString();
	                // An array adds only its type name, so element values do not change the
	                // string.
	                outputString += array_i.ToString();
	                outputString += classB.ToString();
	                outputString += _i.ToString();
	                outputString += _f.ToString();
	                outputString += _s.ToString();
	                outputString += _array_i.ToString();
	                outputString += _classB.ToString();
	                
	                return outputString;
	            }
	    
			    public ClassSaveObjectTestB classB;
	            private ClassSaveObjectTestB _classB;
			    public int i                = 1;
			    public float f              = (float)1;
			    public string s             = "StringTest1";
			    public int[] array_i        = new int[4] {1, 2, 3, 4};
				
	            private int _i              = -1;
	            private float _f            = (float)-1;
	            private string _s           = "StringTest2";
	            private int[] _array_i      = new int[4] {-1, -2, -3, -4};
				
			}
	
	        /// <summary>
	        /// Nested data; _var comes only through the constructor.
	        /// </summary>
	        [System.Serializable]
	        public class ClassSaveObjectTestB
	        {
	            private int _var;
	            
	            public ClassSaveObjectTestB(int var)
	            {
	                _var = var;
	            }
	            
	            public override string ToString()
	            {
	                string outputString;
	                
	                outputString = i.ToString();
	                outputString += f.ToString();
	                outputString += s.ToString();
	                outputString += array_i.ToString();
	                outputString += _i.ToString();
	                outputString += _f.ToString();
	                outputString += _s.ToString();
	                outputString += _array_i.ToString();
	                outputString += _var.ToString();
	                
	                return outputString;
	            }
	    		public int i            = 2;
	    		public float f          = (float)2;
	    		public string s         = "StringTest3";
	    		public int[] array_i    = new int[4] {8, 7, 6, 5};

	            private int _i              = -2;
	            private float _f            = (float)-2;
	            private string _s           = "StringTest2";
	            private int[] _array_i      = new int[4] {7, 6, 5, 4};
	        }
    	
	
		/// <summary>
		/// Drives the save, load and compare sequence; see the ordering in the callbacks.
		/// </summary>
		public class SaveObjectTest
		{
			private const string _gameIdentifier = "RBITestSaveObject";

            private IProfileCollection _profiles = null;

			private SaveObject<ClassSaveObjectTestA, Version> _saveGame = null;
			
			Version _saveVersion = new Version();
			private ClassSaveObjectTestA _saveData = null;			

	    	private byte[] _workBuffer = null;

			private string _userData = "testUserData";

			public SaveObjectTest()
			{
                _workBuffer = new byte[10000];
                _profiles = ProfileCollectionFactory.Create(_gameIdentifier, maxSizeKb: 1024 * 1024);
                _profiles.OnReady += OnProfilesLoaded;
                _profiles.RetrieveProfiles(GameFramework.Device.UnityInputDevice1, true);
			}

		    public void Execute()
		    {
		        if (null != _saveGame)
		        {
		            _saveGame.Execute();
		        }
		    }
		    
			private void Test()
			{
				Debug.Log("SaveGameTests - Begin");

				// Hooked before Save so the done events are not missed.
				_saveGame.OnLoadDone += LoadDone;
				_saveGame.OnSaveDone += SaveDone;

				_saveData = new ClassSaveObjectTestA();

    			Debug.Log("SaveGameTests - Save- Begin");
				_saveGame.Save(_saveData);
			}
		    
		    
			void LoadDone(ClassSaveObjectTestA newObj, Operation.eResult result, object userData)
			{
	   			Debug.Log("SaveGameTests - Load - End");
	   			// Passing needs both equal strings and a succeeded result.
	   			if (newObj.ToString() == _saveData.ToString() && result == Operation.eResult.Succeeded)
	   			{
		   			Debug.Log("SaveGameTests - Success");
	   			}
	   			else
	   			{
		   			Debug.Log("SaveGameTests - Failure");
	   			}
		   		
	   			Debug.Log("SaveGameTests - End");
			}

			void SaveDone(Operation.eResult result, object userData)
			{
			
	   			Debug.Log("SaveGameTests - Save- End");
	   			if (result == Operation.eResult.Succeeded)
	   			{
		   			Debug.Log("SaveGameTests - Save - Success");
		   			// Load starts only after a successful save.
		   			_saveGame.Load();
	   			}
	   			else
	   			{
                    Debug.Log("SaveGameTests - Save - Failed");
	   			}
			}
			
			void OnProfilesLoaded()
			{
                _saveGame = new GameFramework.SaveGame.SaveObject<ClassSaveObjectTestA, Version>(_saveVersion, "TestSaveObject.sav", 0, _gameIdentifier, "title", "description", _profiles[0], _workBuffer, _workBuffer.Length, _userData);
                
                Test();
			}
	
				/// <summary>
				/// One byte of version data. Two versions are compatible only if both are this type
				/// and hold the same byte.
				/// </summary>
				private class Version : IVersion
				{
					private byte _version = 0;
					
					public void SetFrom(Stream stream)
					{
						// ReadByte gives -1 at stream end, which the cast turns into 255.
						_version = (byte)stream.ReadByte();
					}
				
					public void Serialize(Stream stream)
					{
						stream.WriteByte(_version);
					}
					
					public bool IsCompatible(IVersion version)
					{
						Version otherVersion = version as Version;
						return (null != otherVersion && otherVersion._version == _version);
					}
				}	
			
		}
}
