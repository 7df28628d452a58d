/*
 * Holds the serialized prefabs, models, colors, shaders and textures for player objects, indexed
 * by enum value, and creates and destroys batches of player objects behind multiplayer barriers.
 * CreateInstances stores the parent, the creation table and the callback, and when the barrier
 * fires, one coroutine per type instantiates its objects. In online games a networked prefab is
 * instantiated only by its owner, and other peers count it when OnNetworkInstanceCreated reports
 * it. Destruction mirrors this, but it completes only when OnInstanceDestroyed removes the last
 * pending entry. IsCreating and IsDestroying are set for the length of each operation.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using GameFramework.debug;
using Game;

using UnityEngine;

namespace Game
{
	public class PlayerFactory : ManagerSingleton<PlayerFactory>
	{
		/// <summary>
		/// providers for prefabs
		/// </summary>
		[SerializeField]	private Base						_basePrefab;
		[SerializeField]	private BaseballBatDrop				_baseballBatDropPrefab;
		[SerializeField]	private Baseball					_baseballPrefab;
		[SerializeField]	private Runner						_runnerPrefab;
		[SerializeField]	private Fielder						_fielderPrefab;
		[SerializeField]	private PlatformDependantUmpire		_umpirePrefab;
		[SerializeField]	private NetworkInput				_networkInputPrefab;


		/// <summary>
		/// providers for models
		/// </summary>
		[SerializeField]	private PlatformDependentGameObject[]	_playerModels;
		[SerializeField]	private PlatformDependentGameObject[]	_playerHatModels;
		[SerializeField]	private PlatformDependentGameObject		_catcherHelmetModel;
		[SerializeField]	private PlatformDependentGameObject[]	_batterHelmetModel;
		[SerializeField]	private PlatformDependentGameObject		_chestPlateModel;

		[SerializeField] private Color32[]	_skinTones;
		[SerializeField] private Color32[]	_hairColors;

		[SerializeField]	private Shader	_battingViewShader;
		[SerializeField]	private Shader	_fieldingViewShader;

		// iOS Specific
		[SerializeField]	private Shader	_iOSBattingViewShader;
		[SerializeField]	private Shader	_iOSFieldingViewShader;

		[SerializeField]	private Texture2D[]	_facialHairTextures;


		/// <summary>
		/// Each enum value is used directly as an array index, so it must be below the serialized
		/// array's length.
		/// </summary>
		public Color32 Get( eSkinTone tone ) 	{ return _skinTones[(int)tone]; }
		public Color32 Get( eHairColor c ) 		{ return _hairColors[(int)c]; }
		public Shader  BattingViewShader		{ get { return _battingViewShader; } }
		public Shader  FieldingViewShader		{ get { return _fieldingViewShader; } }
		public Shader  iOSBattingViewShader		{ get { return _iOSBattingViewShader; } }
		public Shader  iOSFieldingViewShader	{ get { return _iOSFieldingViewShader; } }
		public Texture2D Get( eFacialHairType type ) { return _facialHairTextures[(int)type]; }

		[Serializable]
		class PlatformDependantUmpire : PlatformDependentObject<Umpire> {}

		/// <summary>
		/// create bookkeeping stuff
		/// </summary>
		public delegate void InstancesCreated( Dictionary<Type, CreationInfo> creationData );
		/// <summary>
		/// Starts as a no-op, but CreateInstances replaces it with the caller's callback, which may
		/// be null; OnCreationComplete checks for that.
		/// </summary>
		private InstancesCreated _onInstancesCreated = delegate(Dictionary<Type, CreationInfo> a ){};

		public delegate void InstancesDestroyed();
		private InstancesDestroyed _onInstancesDestroyed = delegate(){};

		private Dictionary<Type, CreationInfo>	_creationData;
		private Transform _parent;
		private ICollection<MonoBehaviour> _instancesToDestroy;
		/// <summary>
		/// Locally instantiated objects are moved to (1000, 1000, 1000) right after creation.
		/// </summary>
		private static readonly Vector3 _kPlayerCreationPosition = Vector3.one * 1000.0f;

		public bool IsCreating { get; private set; }
		public bool IsDestroying { get; private set; }
		public bool IsActive { get { return IsCreating || IsDestroying; } }

		protected override void Init()
		{
		}

		/// <summary>
		/// Maps an exact type to its serialized prefab and returns null for any type not listed.
		/// </summary>
		private MonoBehaviour GetPrefab(Type prefabType)
		{
			if(prefabType == typeof(BaseballBatDrop))
			{
				return _baseballBatDropPrefab;
			}
			else if(prefabType == typeof(Baseball))
			{
				return _baseballPrefab;
			}
			else if(prefabType == typeof(Fielder))
			{
				return _fielderPrefab;
			}
			else if(prefabType == typeof(Runner))
			{
				return _runnerPrefab;
			}
			else if(prefabType == typeof(Umpire))
			{
				return _umpirePrefab;
			}
			else if(prefabType == typeof(Base))
			{
				return _basePrefab;
			}
			else if(prefabType == typeof(NetworkInput))
			{
				return _networkInputPrefab;
			}

			return null;
		}

		public GameObject GetModel( eBodyType bodyType )
		{
			return _playerModels[(int)bodyType];
		}

		public GameObject GetHatModel( eBodyType bodyType )
		{
			return _playerHatModels[(int)bodyType];
		}

		public GameObject GetCatcherHelmetModel()
		{
			return _catcherHelmetModel;
		}

		/// <summary>
		/// Right-handed adds 3 to the body type value, so value 1 right-handed gives index 4 and
		/// left-handed gives 1.
		/// </summary>
		public int GetBatterHelmetModelIndex( eBodyType bodyType, bool isRightHanded )
		{
			int shift = isRightHanded ? 3 : 0;
			return ( (int) bodyType + shift );
		}

		public GameObject GetBatterHelmetModel( eBodyType bodyType, bool isRightHanded )
		{
			return _batterHelmetModel[GetBatterHelmetModelIndex( bodyType, isRightHanded )];
		}

		public GameObject GetChestPlateModel()
		{
			return _chestPlateModel;
		}

		/// <summary>
		/// create and destroy player related objects
		/// </summary>
		public void CreateInstances( Transform parent, Dictionary<Type, CreationInfo> creationData, InstancesCreated onInstancesCreated )
		{
			IsCreating		= true;
			_creationData	= creationData;
			_parent			= parent;
			_onInstancesCreated = onInstancesCreated;

			// Nothing is instantiated until the CreateInstances barrier calls OnCreateBarrier, so
			// the state stored above must stay set until then.
			MultiplayerManager.NewBarrier( MultiplayerManager.BarrierId.CreateInstances, OnCreateBarrier );
		}

		/// <summary>
		/// Starts every type's coroutine at once; whichever finishes last triggers completion.
		/// </summary>
		private void OnCreateBarrier( object data )
		{
			foreach(Type key in _creationData.Keys)
			{
				StartCoroutine( CreateObjectsCoroutine(_creationData[key]) );
			}
		}

		/// <summary>
		/// Invokes the callback before clearing the stored state, so the callback still receives
		/// the creation table.
		/// </summary>
		private void OnCreationComplete()
		{
			IsCreating = false;
			if(_onInstancesCreated != null)
			{
				_onInstancesCreated( _creationData );
			}

			_creationData		= null;
			_parent				= null;
			_onInstancesCreated = null;
		}

		public void DestroyInstances( ICollection<MonoBehaviour> instancesToDestroy, InstancesDestroyed onInstancesDestroyed )
		{
			IsDestroying			= true;
			_instancesToDestroy		= instancesToDestroy;
			_onInstancesDestroyed	= onInstancesDestroyed;

			MultiplayerManager.NewBarrier( MultiplayerManager.BarrierId.DestroyInstances, OnDestroyInstancesBarrier );
		}

		/// <summary>
		/// Only requests destruction; completion waits for OnInstanceDestroyed to empty the
		/// collection.
		/// </summary>
		private void OnDestroyInstancesBarrier( object data )
		{
			if(_instancesToDestroy != null)
			{
				foreach(MonoBehaviour obj in _instancesToDestroy)
				{
					DestroyObject( obj );
				}
			}
		}

		private void OnDestructionComplete()
		{
			IsDestroying = false;
			_onInstancesDestroyed();

			_instancesToDestroy 	= null;
			_onInstancesDestroyed	= null;
		}

		/// <summary>
		/// Issues all instantiations at once, then waits a frame at a time until CreatedObjects
		/// reaches Quantity. Local objects are counted immediately; networked ones are counted in
		/// OnNetworkInstanceCreated. With a Quantity of 0, the type is marked created at once.
		/// </summary>
		private IEnumerator CreateObjectsCoroutine( CreationInfo creationInfo )
		{
			int count = creationInfo.Quantity;

			for(int i=0; i<count; i++)
			{
				InstantiateObject( creationInfo );
			}

			while(creationInfo.CreatedObjects.Count < creationInfo.Quantity)
			{
				yield return 0;
			}

			creationInfo.IsCreated = true;

			// Any type still pending ends this coroutine early, leaving completion to the
			// coroutine of that type.
			foreach(CreationInfo otherCreationInfo in _creationData.Values)
			{
				if(!otherCreationInfo.IsCreated)
				{
					yield break;
				}
			}

			OnCreationComplete();
		}

		private void InstantiateObject( CreationInfo creationInfo )
		{
			MonoBehaviour instantiatedObject = null;

			MonoBehaviour prefab = GetPrefab( creationInfo.Type );

			// A prefab counts as networked only if it carries a NetworkView.
			bool isNetworkObject = prefab.GetComponent<NetworkView>() != null;
			bool useNetworking = MultiplayerManager.IsOnlineGame;

			if ( isNetworkObject && useNetworking )
			{
				// A peer that is not the owner creates nothing here; its copy arrives through
				// OnNetworkInstanceCreated.
				if ( creationInfo.IsMine )
				{
					// instantiate the network object
					instantiatedObject = (MonoBehaviour) Network.Instantiate(prefab, Vector3.zero, Quaternion.identity, 1);
				}
			}
			else
			{
				instantiatedObject = (MonoBehaviour) Instantiate(prefab);
				creationInfo.CreatedObjects.Add( instantiatedObject );
			}

			// Null when a non-owning peer skipped a networked prefab.
			if(instantiatedObject != null)
			{
				Utilities.AttachObjectToTarget( instantiatedObject.transform, _parent );
				instantiatedObject.transform.position = _kPlayerCreationPosition;
			}
		}

		/// <summary>
		/// Offline or disconnected, even networked objects are destroyed locally; online, only the
		/// owner destroys a networked object, and for other peers this call does nothing.
		/// </summary>
		private void DestroyObject( MonoBehaviour obj )
		{
			NetworkView networkView	= obj.GetComponent<NetworkView>();
			// the objcet is only a network object if it has a network view 
			// using a network object does not necisarily mean online
			if(networkView != null && MultiplayerManager.IsOnlineGame && MultiplayerManager.IsConnected)
			{
				if(networkView.isMine)
				{
					Network.Destroy(obj.gameObject);
				}
			}
			else
			{
				Destroy(obj.gameObject);
			}
		}

		/// <summary>
		/// Looks up the entry with typeof(T), so T must exactly match a key in the creation table.
		/// It also uses _parent, which is cleared once creation completes. Runners are placed at
		/// local z -1000 and all other types at the local origin.
		/// </summary>
		public void OnNetworkInstanceCreated< T >( T networkInstance ) where T : MonoBehaviour
		{
			Utilities.AttachObjectToTarget( networkInstance.transform, _parent );
			_creationData[typeof(T)].CreatedObjects.Add( networkInstance );

			Vector3 position = Vector3.zero;
			if( networkInstance.GetType() == typeof(Runner) )
			{
				position = new Vector3(0,0,-1000);
			}
			networkInstance.transform.localPosition = position;
		}

		/// <summary>
		/// Ignored when no destruction is pending. Removing an instance not in the collection
		/// leaves the count unchanged, so completion fires only after every listed instance has
		/// been reported.
		/// </summary>
		public void OnInstanceDestroyed(MonoBehaviour instance)
		{
			if(_instancesToDestroy != null)
			{
				_instancesToDestroy.Remove(instance);

				if(_instancesToDestroy.Count == 0)
				{
					OnDestructionComplete();
				}
			}
		}
	}
}
