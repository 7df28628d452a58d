/*
 * Scene component that holds the stadium's cutscene references. These are an anchor transform,
 * firework and other effect objects, home run and grand slam objects, and tiled texture animators,
 * all exposed through read-only properties. On Awake it registers itself with CutsceneManager as
 * the cutscene stadium. It also switches off every tiled texture animation, both the component and
 * its GameObject, so they start hidden.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
    public class CutsceneStadium : Sellaria_GameObject
    {
        [SerializeField]
        Transform _cutsceneRefTransform;

        [SerializeField]
        List<GameObject> _cutsceneFireworkObjectList;

        [SerializeField]
        List<GameObject> _cutsceneOtherFXObjectList;

        [SerializeField]
        List<GameObject> _cutsceneHomeRunObject;

        [SerializeField]
        List<GameObject> _cutsceneGranSlamObject;

        [SerializeField]
        List<AnimateTiledTexture> _cutsceneAnimateTiledObject;


        #region Properties

        public Transform CutsceneRefTransform { get { return _cutsceneRefTransform; } }

        /// <summary>
        /// Returns the serialized list itself, so CutsceneSequence hands this same list to its
        /// firework objects.
        /// </summary>
        public List<GameObject> CutsceneFireworkObjectList { get { return _cutsceneFireworkObjectList; } }

        public List<GameObject> CutsceneOtherFXObjectList { get { return _cutsceneOtherFXObjectList; } }

        public List<GameObject> CutsceneHomeRunObject { get { return _cutsceneHomeRunObject; } }

        public List<GameObject> CutsceneGranSlamObject { get { return _cutsceneGranSlamObject; } }

        public List<AnimateTiledTexture> CutsceneAnimateTiledObject { get { return _cutsceneAnimateTiledObject; } }
        #endregion

        protected override void Awake()
        {
            base.Awake();

            // A later stadium's Awake would overwrite this registration with itself.
            ManagerSingleton<CutsceneManager>.Instance.CutsceneStadium = this;

            foreach (AnimateTiledTexture AnimTiledItem in CutsceneAnimateTiledObject)
            {
                AnimTiledItem.enabled = false;
                AnimTiledItem.gameObject.SetActive(false);
            }
        }
    }
}
