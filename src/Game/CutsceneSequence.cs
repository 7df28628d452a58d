using UnityEngine;
using System.Collections.Generic;
using System;

namespace Game
{
    /// <summary>
    /// Ordered set of cutscene objects; it completes after _sequenceTime seconds, or, when that is
    /// 0, once every object reports its animation done.
    /// </summary>
    [Serializable]
    public class CutsceneSequence : IDisposable
    {
        [SerializeField] List<CutsceneObject> _cutsceneObjectList;
        [SerializeField] float _sequenceTime;
        bool _isSequenceCompleted = false; // Flag to indicate the sequence is completed.
        float _currentSequenceTime = 0; //track the current sequence time, is only use when _sequenceTime > 0 .
        public bool IsSequenceCompleted { get { return _isSequenceCompleted; } }

        #region Cleaning

        public void Dispose()
        {
            foreach (CutsceneObject cutItem in _cutsceneObjectList)
                cutItem.Dispose();
        }
        #endregion

        #region sequence funtions

        //Start the animation by calling the Init() of cutsceneobject
        public void StartAnimationOnObjects(Transform cutseneTransfo)
        {
            // Reset here so the same sequence can be played again.
            _isSequenceCompleted = false;
            _currentSequenceTime = 0;

            foreach (CutsceneObject cutItem in _cutsceneObjectList)
                cutItem.Init(cutseneTransfo);
        }

        public void UpdateSequence()
        {
            if (_isSequenceCompleted)
                return;

            //Sequence time driven by time, we used it.
            if (_sequenceTime != 0)
            {
                // In time-driven mode completion depends on elapsed time alone, and object
                // animations are not updated here.
                _currentSequenceTime += Time.deltaTime;

                _isSequenceCompleted = _currentSequenceTime >= _sequenceTime;
            }
            //sequence time is driven by all the object propertie.
            else
            {
                // An empty object list completes on the first update.
                bool objectAnimCompleted = true;

                foreach (CutsceneObject cutItem in _cutsceneObjectList)
                {
                    if (cutItem.IsAnimCompleted) //anim already completed, no need to update it.
                        continue;

                    cutItem.UpdateAnim(); //update the animation.

                    //an object was still playing its animation this frame.
                    if (objectAnimCompleted)
                        objectAnimCompleted = false;
                }

                // An object that finished during this frame's UpdateAnim still counted as playing,
                // so the sequence completes one frame later.
                _isSequenceCompleted = objectAnimCompleted; //all object are completed.
            }
        }

        //Update some properties after its creation. ex : animator, player, ball...
        public void UpdateObjectsProperties(CutsceneCameraObjectToFollow cameraObjectJointToFollow, CutsceneBall cutsceneBall, Runner playerInCutscene, CutsceneStadium cutsceneStadium)
        {
            // Binds each object to the live scene objects by type; other types keep their current
            // GO and animator. playerInCutscene is read for every item, while the other arguments
            // are used only for their matching types.
            foreach (CutsceneObject cutItem in _cutsceneObjectList)
            {
                cutItem.IsRightSideAnim = playerInCutscene.BattingRighHanded;

                switch (cutItem.ObjectType)
                {
                    case ObjectType.Cam:
                        cutItem.GO = cameraObjectJointToFollow.gameObject;
                        cutItem.ObjectAnimator = cameraObjectJointToFollow.Animator;
                        break;

                    case ObjectType.Ball:
                        cutItem.GO = cutsceneBall.gameObject;
                        cutItem.ObjectAnimator = cutsceneBall.Animator;
                        break;

                    case ObjectType.Player:
                        cutItem.GO = playerInCutscene.gameObject;
                        cutItem.ObjectAnimator = playerInCutscene.Mecanim.Animator;

                        if (!playerInCutscene.IsNetworkObserver)
                            playerInCutscene.EnableBat(true);

                        playerInCutscene.Mecanim.speed = 1;
                        break;

                    case ObjectType.FX_Firework:
                        cutItem.FxGOList = cutsceneStadium.CutsceneFireworkObjectList;
                        break;

                    default:
                        break;
                }
            }
        }

        public void CleanSequence()
        {
            foreach (CutsceneObject cutItem in _cutsceneObjectList)
                if (cutItem.ObjectAnimator != null && cutItem.AnimToPlay != string.Empty)
                    cutItem.ClearAnimFlag();
        }
        #endregion
    }
}
