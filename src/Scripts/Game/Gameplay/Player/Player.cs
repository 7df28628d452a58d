/*
 * Abstract base for a ball player: it builds the player's visual model from lineup data and
 * uniform info, keeps the per-instance materials it creates, and each frame takes its position
 * from the animator. SetPlayerData is the main entry point. It sets the team side and lineup
 * entry, which triggers UpdateStats, then requests a name texture asynchronously. It instantiates
 * body and hat only when no body exists or the body type changed, and then applies textures and
 * colors to the cached body materials. Changing the body goes through OnModelChange, which rebinds
 * Mecanim, resubscribes animation events, recollects materials and caches joints. Dispose unbinds
 * the animator, unsubscribes, destroys tracked materials, releases the name texture and destroys
 * hat and body.
 */
using UnityEngine;
using System.Collections.Generic;
using Bolt;

namespace Game
{
    public abstract class Player : Character, ISimulationObject
    {
        private enum eMaterialType { None = -1, Hat = 0, Body = 1, Helmet = 2, Count = 3 }

		// Skeletal joint bind paths constants
        const string _kPelvisJointPath = "joint_Char/joint_Pelvis";
        /// <summary>
        /// These paths, and the pelvis path above, are resolved relative to the animator's
        /// transform in CacheJoints; Transform.Find returns null when any segment is missing, so a
        /// model without, for example, weapon joints leaves those fields null.
        /// </summary>
        const string _kTorsoBJointPath = "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB";
        const string _kHeadJointPath = "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_Neck/joint_Head";
        const string _kLeftHandJointPath = "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_ClavicleLT/joint_ShoulderLT/joint_ElbowLT/joint_HandLT";
        const string _kRightHandJointPath = "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_ClavicleRT/joint_ShoulderRT/joint_ElbowRT/joint_HandRT";
        const string _kLeftWeaponJointPath = "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_ClavicleLT/joint_ShoulderLT/joint_ElbowLT/joint_HandLT/joint_WeaponLT";
        const string _kRightWeaponJointPath = "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_ClavicleRT/joint_ShoulderRT/joint_ElbowRT/joint_HandRT/joint_WeaponRT";

		const string kMaterialName = "Player_Medium_M (Instance)";
        /// <summary>
        /// Unity appends " (Instance)" to materials cloned through Renderer.materials, so this name
        /// only matches instanced materials, which is what SetMainTexture iterates.
        /// </summary>
        protected const string kHatMaterialName = "Player_Medium_Hat_M (Instance)";
		public const float kMinTagTime = 0.3f; // in seconds, a player must be in tagging position at least this long

		/// <summary>
		/// LOD level forced by SetSideCameraRender while a side camera is active.
		/// </summary>
		[SerializeField] private int _lodSideCamera = 2;
        /// <summary>
        /// Filled in OnModelChange; null until the first body has been set.
        /// </summary>
        private UnityEngine.Renderer[] _renderers;

        protected LineupCard.PlayerEntry _lineupEntry;

        /// <summary>
        /// Stays None until SetBodyType runs; SetPlayerData compares against it to decide whether
        /// the model must be rebuilt.
        /// </summary>
        private eBodyType __bodyType = eBodyType.None;
        /// <summary>
        /// Instanced materials of the current model, targeted by the texture, color and shader
        /// setters below; cleared and refilled on each model change.
        /// </summary>
        private List<Material> _bodyMaterials;
        /// <summary>
        /// Keyed by instance ID, so a material reached through both OnModelChange and
        /// SetMainTexture is stored once; entries are only removed when DestroyMaterials runs.
        /// </summary>
        protected Dictionary<int, Material> _materialsToDestroy;
        private GameObject __body = null;
        private GameObject __hat = null;

        protected Transform _leftHandJoint = null;
        protected Transform _rightHandJoint = null ;
        protected Transform _leftWeaponJoint = null;
        protected Transform _rightWeaponJoint = null;
        protected Transform _pelvisJoint = null;

        MechanicsHandler _mechanicsHandler = null;

		//--------------------------------------------------------------------------
		// Created Object Properties 
		//--------------------------------------------------------------------------

		private UniformTextRenderer.UniformTextTexture _nameTexture = null;
         
        public Player()
            : base()
        {
			// Remains None until SetPlayerData supplies a side.
			TeamSide = Game.TeamSide.None;
        }

        protected GameObject Body
        {
            get { return __body; }
            // The previous body is destroyed before the new one is stored, so assigning null just
            // destroys the current body; Unity's Destroy takes effect at the end of the frame.
            set 
            {
                if (Body != null) 
                {
                    GameObject.Destroy(Body);
                }
                __body = value; 
            } 
        }

        protected virtual eBodyType BodyType
        {
            get { return __bodyType; }
            set { __bodyType = value; }
        }

        protected GameObject Hat
        {
            get { return __hat; }
            // The hat is parented to HeadJoint, so the body must already have been built and its
            // joints cached; SetPlayerData calls SetBodyType before assigning the hat. The scale
            // is reset after attaching.
            set
            {
                if (Hat != null)
                {
                    GameObject.Destroy(Hat);
                }
                __hat = value;
                if (Hat != null)
                {
                    Hat.transform.CallOnChildren<Renderer>(r => SetEquipmentRenderQueueOnMaterials(r));
                    Utilities.AttachObjectToTarget(Hat.transform, HeadJoint);
                    Hat.transform.localScale = Vector3.one;
                }
            }
        }

        protected Transform HeadJoint
        {
            get;
            private set;
        }

        protected List<Transform> AllBodyJointTransforms
        {
            get;
            private set;
        }

		public MechanicsHandler MechanicsHandler
		{
			get { return _mechanicsHandler; }
		}

        public UnityEngine.Renderer[] Renderers
        {
            get { return _renderers; }
        }
        
        /// <summary>
        /// Null when there is no lineup entry or the entry has no game data; RightHanded and the
        /// skin, facial hair and body type lookups need it to be present.
        /// </summary>
        public PlayerData PlayerData
        {
            get
            {
                PlayerData data = null ;
				GamePlayerData gameData = this.GamePlayerData;
                if( gameData != null )
                {
                    data = gameData.PlayerData ;
                }
                return data ;
            }
        }

		public GamePlayerData GamePlayerData
		{
			get 
			{
				GamePlayerData gameData = null ;
				if( _lineupEntry != null )
				{
					gameData = _lineupEntry.GameData ;
				}
				return gameData ;
			}
		}
		
		public virtual LineupCard.PlayerEntry LineupEntry
		{
			get { return _lineupEntry; }
			// UpdateStats runs on every assignment, so subclasses refresh from the new entry
			// before SetPlayerData reads PlayerData.
			protected set 
				{
				_lineupEntry = value; 
				UpdateStats();
			}
        }
        
		public TeamSide TeamSide
        {
            get;
            private set;
        }

        public bool RightHanded
        {
            get { return this.PlayerData.ThrowSide == eHandedness.Right; }
        }

        /// <summary>
        /// Hashes are computed once per type and reused for every animator parameter access.
        /// </summary>
        static readonly int _batHandednessHash = Mecanim.StringToHash("bat_right_handed");
        static readonly int _buntAnimBlendHash = Mecanim.StringToHash("batter_bunt_blend");

        protected override void Awake()
        {
            base.Awake();
			// Paired with the unsubscription in Dispose.
			ManagerSingleton<CameraManager>.Instance.OnSideCameraChange += OnSideCameraChange;
            AllBodyJointTransforms = new List<Transform> ();
            _bodyMaterials = new List<Material> ();

            _materialsToDestroy = new Dictionary<int, Material>();
            
			InitMechanics();
        }

		/// <summary>
		/// The mechanic starts inactive, but Execute still ticks the handler every frame.
		/// </summary>
		void InitMechanics()
		{
			_mechanicsHandler = new MechanicsHandler();
			_mechanicsHandler.AddMechanic(new MechanicMoveToPositionAndOrientation(this));
			_mechanicsHandler.ActivateAllMechanics(false);
		}

        public override void Dispose()
        {
            // The animator and controller are cleared first, then events are unsubscribed,
            // materials destroyed, the name texture released through its setter, and hat and body
            // destroyed through theirs.
            Mecanim.Animator = null;
            Mecanim.runtimeAnimatorController = null;

            UnsubscribeAnimationEvents();

            // Skips the unsubscription when the camera manager singleton is no longer valid.
            if (ManagerSingleton<CameraManager>.IsValid())
            {
				ManagerSingleton<CameraManager>.Instance.OnSideCameraChange -= OnSideCameraChange;
            }

			DestroyMaterials();

            NameTexture = null;
            Hat = null;
            Body = null;
            base.Dispose();
        }

        private void DestroyMaterials()
        {
            foreach (Material material in _materialsToDestroy.Values)
            {
                DestroyMaterial(material);
            }
            _materialsToDestroy.Clear();
        }

        protected void DestroyMaterial(Material mat)
        {
            if (mat != null)
            {
                // Application.isEditor is true in editor play mode as well, so the editor always
                // destroys immediately, while builds use the deferred Destroy.
                if (Application.isEditor)
                {
                    Material.DestroyImmediate(mat);
                }
                else
                {
                    Material.Destroy(mat);
                }
            }
        }

        public override void Execute(float deltaTime)
        {
            base.Execute(deltaTime);

            // Network observers stop after the base step and neither copy the animator pose nor
            // run mechanics.
            if(this.IsNetworkObserver)
            {
                return;
            }

            // The animated transform's world pose becomes the player's position and rotation;
            // ResetLocalTransform follows, and the mechanics run last, so they see the updated
            // pose.
            SetPosition(Mecanim.transform.position);
            SetRotation(Mecanim.transform.rotation);

            ResetLocalTransform();

            _mechanicsHandler.Execute(deltaTime);
        }

        public virtual void Reset()
        {
        }
        protected virtual void UpdateStats()
        {
            // To be overidden.
        }

        public void SetPlayerNameTexture(LineupCard.PlayerEntry lineupEntry, UniformInfo uniformInfo, TeamSide teamSide)
        {
            // Facial hair comes from this player's current PlayerData, while the text is built
            // from the passed entry's data.
            var facialHairInfo = new UniformTextRenderer.FacialHairInfo(ManagerSingleton<PlayerFactory>.Instance.Get(PlayerData.FacialHairType), ManagerSingleton<PlayerFactory>.Instance.Get(PlayerData.HairColor));
            
            // Setting null releases any previous texture before the new request is made.
            NameTexture = null;
            ManagerSingleton<UniformTextRenderer>.Instance.AsyncAcquire(lineupEntry.PlayerData, uniformInfo, facialHairInfo, OnPlayerNameTextureReady);
        }

        public virtual void SetPlayerData(LineupCard.PlayerEntry lineupEntry, UniformInfo uniformInfo, TeamSide teamSide)
        {
            this.TeamSide = teamSide;
            LineupEntry = lineupEntry;
            this.UniformInfo = uniformInfo;
            
            var facialHairInfo = new UniformTextRenderer.FacialHairInfo(ManagerSingleton<PlayerFactory>.Instance.Get(PlayerData.FacialHairType), ManagerSingleton<PlayerFactory>.Instance.Get(PlayerData.HairColor));
            
            NameTexture = null;
            ManagerSingleton<UniformTextRenderer>.Instance.AsyncAcquire(lineupEntry.PlayerData, uniformInfo, facialHairInfo, OnPlayerNameTextureReady);

            // A body type cheat set on the game model overrides the player's own body type.
            eBodyType bodyTypeOnFieldSim =  (ManagerSingleton<BallGameModel>.Instance.FixedBodyTypeCheat != eBodyType.None) ?
                                                ManagerSingleton<BallGameModel>.Instance.FixedBodyTypeCheat : 
                                                this.PlayerData.BodyType;
            
            // The model is rebuilt only when missing or of a different type; a new hat is
            // instantiated alongside it. When the body is kept, the existing hat is reused and
            // only retextured.
            if (this.Body == null || BodyType != bodyTypeOnFieldSim)
            {
                SetBodyType(bodyTypeOnFieldSim);
                Hat = (GameObject)GameObject.Instantiate(ManagerSingleton<PlayerFactory>.Instance.GetHatModel(bodyTypeOnFieldSim));
            }
            // Every instanced hat material is tracked for destruction, but only materials named
            // kHatMaterialName receive the uniform texture.
            Hat.transform.CallOnChildren<Renderer>(r=>SetMainTexture(r, kHatMaterialName, UniformInfo.FullBodyTexture));

            SetAttachedItems();

            SetMainBodyTexture(UniformInfo.FullBodyTexture);
            // Skin tone goes into _Color1 on all body materials; UpdateHandColors then fills
            // _Color2 and _Color3.
            SetBodyMaterialColor("_Color1", SkinToneColor);

            UpdateHandColors();
        }
        
        /// <summary>
        /// The requested texture arrives here and is applied as _NameTex to every cached body
        /// material.
        /// </summary>
        void OnPlayerNameTextureReady(UniformTextRenderer.UniformTextTexture texture)
        {
            NameTexture = texture;
            SetBodyTexture("_NameTex", NameTexture.Texture);
        }

        protected void SetMainTexture(Renderer renderer, string materialName, Texture texture)
        {
            foreach (var material in renderer.materials)
            {
                // Registered before the name check, so non-matching materials are destroyed on
                // Dispose as well.
                _materialsToDestroy[material.GetInstanceID()] = material;
                if (material.name == materialName)
                {
                    material.mainTexture = texture;
                }
            }
        }

        protected void UpdateHandColors()
        {
            // With gloves, _Color2 becomes the uniform's glove color and _Color3 becomes black;
            // without gloves, both take the skin tone.
            if (HasBattingGloves)
            {
                SetBodyMaterialColor("_Color2", BattingGloveColor);
                SetBodyMaterialColor("_Color3", Color.black);
            }
            else
            {
                SetBodyMaterialColor("_Color2", SkinToneColor);
                SetBodyMaterialColor("_Color3", SkinToneColor);
            }
        }

        /// <summary>
        /// The default reports no gloves and ignores assignments; subclasses override it.
        /// </summary>
        protected virtual bool HasBattingGloves
        {
            get { return false; }
            set { }
        }

        protected abstract void SetAttachedItems(); // eg bat, shield, glove

        protected void SetBodyType(eBodyType bodyType)
        {
            BodyType = bodyType;
            // OnModelChange binds the animator and caches joints before the model is parented, so
            // HeadJoint is ready when the hat is assigned afterwards.
            Body = (GameObject)GameObject.Instantiate(ManagerSingleton<PlayerFactory>.Instance.GetModel(BodyType));
            OnModelChange(Body, bodyType);
            Utilities.AttachObjectToTarget(Body.transform, GetTransform());
            Body.transform.CallOnChildren<Renderer>(r => SetPlayerRenderQueueOnMaterials(r));
            Body.transform.localScale = Vector3.one;

			// Collects every transform under the body whose name contains "joint" anywhere,
			// including the body root itself if its name matches.
			AllBodyJointTransforms.Clear();
			Transform[] transforms = Body.GetComponentsInChildren<Transform>();
			for (int i = 0; i < transforms.Length; ++i)
			{
				int pos = transforms[i].gameObject.name.IndexOf("joint");
				if (pos != -1)
				{
					AllBodyJointTransforms.Add(transforms[i]);
				}
			}
        }
        
        void OnModelChange(GameObject newModel, eBodyType bodyType)
        {
            // Unsubscribing before rebinding and subscribing afterwards keeps the root motion
            // handler from being attached twice.
            UnsubscribeAnimationEvents();
            var animator = newModel.GetComponentInChildren<Animator>();
            // Mecanim lives on this player's own game object, while the Animator comes from the
            // new model.
            Mecanim = base.gameObject.GetComponent<Mecanim>();
            Mecanim.networkEnabled = false;
            Mecanim.Animator = animator;

            Mecanim.runtimeAnimatorController = GetRuntimeAnimationController();
            SubscribeAnimationEvents();

            _renderers = Mecanim.GetComponentsInChildren<Renderer>();
            _bodyMaterials.Clear();
            foreach (var r in _renderers)
            {
                // Reading materials yields per-renderer instances; each one is cached for
                // texturing and registered for destruction.
                var materials = r.materials;
                foreach (var m in materials)
                {
                    _bodyMaterials.Add(m);
                    _materialsToDestroy[m.GetInstanceID()] = m;
                }
            }


            // Joint paths are resolved from the animator's transform, not from the player root.
            CacheJoints(animator.transform);
        }

        void CacheJoints(Transform root)
        {
			HeadJoint = FindJoint(root, _kHeadJointPath);
			_leftHandJoint = FindJoint(root, _kLeftHandJointPath);
			_rightHandJoint = FindJoint(root, _kRightHandJointPath);
			_leftWeaponJoint = FindJoint(root, _kLeftWeaponJointPath);
			_rightWeaponJoint = FindJoint(root, _kRightWeaponJointPath);
			_pelvisJoint = FindJoint(root, _kPelvisJointPath);
        }

		Transform FindJoint(Transform root, string path)
		{
			return root.Find(path);
		}

        protected virtual RuntimeAnimatorController GetRuntimeAnimationController()
        {
            // Returns no controller by default; subclasses supply one.
            return null;
        }

        void SetMainBodyTexture(Texture2D texture)
        {
            _bodyMaterials.ForEach(m => m.mainTexture = texture);
        }

        void SetBodyTexture(string name, Texture2D texture)
        {
            _bodyMaterials.ForEach(m => m.SetTexture(name, texture));
        }

        void SetBodyMaterialColor(string name, Color color)
        {
            _bodyMaterials.ForEach(m => m.SetColor(name, color));
        }

        public void SetBuntAnimationBlend(float blendFactor)
        {
            Mecanim.SetFloat(_buntAnimBlendHash, blendFactor);
        }

        public void SetBattingHandedness(bool right)
        {
            // Handedness is stored as an animator float, 1 for right and 0 for left;
            // GetBattingHandedness reads the same parameter back.
            Mecanim.SetFloat(_batHandednessHash, right ? 1 : 0);
        }

        public float GetBattingHandedness()
        {
            return Mecanim.GetFloat(_batHandednessHash);
        }

        void OnSideCameraChange(bool firstBaseCameraActive, bool thirdBaseCameraActive)
        {
            UpdateVisibility(firstBaseCameraActive, thirdBaseCameraActive);
        }

        protected virtual void UpdateVisibility(bool firstBaseCameraActive, bool thirdBaseCameraActive)
        {
        }

        protected void SetSideCameraRender(bool sideCameraActive, string layer)
        {
            // Requires a LODGroup on the Mecanim object; ForceLOD(-1) returns control to automatic
            // LOD selection.
            LODGroup lodGroup = Mecanim.GetComponent<LODGroup>();
            if (sideCameraActive)
            {
                base.transform.SetRenderLayer(layer);
                lodGroup.ForceLOD(_lodSideCamera);
            }
            else
            {
                base.transform.SetRenderLayer("Default");
                lodGroup.ForceLOD(-1);
            }
        }

        public abstract bool IsReadyToEndPlay { get; }

        protected UniformInfo UniformInfo{ get;  private set; }

        Color BattingGloveColor
        {
            get { return UniformInfo.BattingGloveColor; }
        }

        Color BattingHelmetColor
        {
            get { return UniformInfo.BattingHelmetColor; }
        }

        Color SkinToneColor
        {
            get { return ManagerSingleton<PlayerFactory>.Instance.Get(PlayerData.SkinTone); }
        }

        /// <summary>
        /// Assigning a new value first releases the held texture back to the text renderer, if that
        /// singleton is still valid.
        /// </summary>
        UniformTextRenderer.UniformTextTexture NameTexture
        {
            get { return _nameTexture; }
            set 
            { 
                if (NameTexture != null && ManagerSingleton<UniformTextRenderer>.IsValid())
                {
                    ManagerSingleton<UniformTextRenderer>.Instance.Release(NameTexture);
                }
                _nameTexture = value;
            }
        }

        void OnEnableRootMotion(AnimationEvent animEvent)
        {
            // An int parameter of exactly 1 enables root motion; any other value disables it.
            Mecanim.applyRootMotion = (1 == animEvent.intParameter);
        }

        protected void SetPlayerRenderQueueOnMaterials(Renderer renderer)
        {
            SetRenderQueueOnMaterials(renderer, RenderQueue.Player);
        }

        protected void SetEquipmentRenderQueueOnMaterials(Renderer renderer)
        {
            SetRenderQueueOnMaterials(renderer,RenderQueue.Equipment);
        }

        protected void SetRenderQueueOnMaterials(Renderer renderer, int renderqueue)
        {
            // Writes through sharedMaterials, which are the instances if materials was read on
            // this renderer earlier, and the shared assets otherwise.
            foreach(var mat in renderer.sharedMaterials)
            {
                mat.renderQueue = renderqueue;
            }
        }

        protected void SetShaderOnBodyMaterials(Shader shader)
        {
            foreach (var mat in _bodyMaterials)
            {
                mat.shader = shader;
            }
        }

        protected override void SubscribeAnimationEvents()
        {
            base.SubscribeAnimationEvents();
            AnimationEventDispatcher.OnEnableRootMotionAnimEvent += OnEnableRootMotion;
        }

        protected override void UnsubscribeAnimationEvents()
        {
            base.UnsubscribeAnimationEvents();

            // The dispatcher may be absent at teardown, so the removal is guarded while the base
            // call still runs.
            if (null != AnimationEventDispatcher)
            {
                AnimationEventDispatcher.OnEnableRootMotionAnimEvent -= OnEnableRootMotion;
            }
        }
    }
}
