/*
 * Plays a cutscene as an ordered list of sequences. On Awake it registers with the cutscene
 * manager and hides itself; StartCutscene resets the index, binds the shared camera joint, ball,
 * runner and stadium to every sequence and starts the first one. Repeated Execute calls then
 * update the current sequence and move on when it reports completion. After the last sequence it
 * deactivates, cleans every sequence and raises OnCutsceneCompleted with its type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Game
{
    [Serializable]
    public class CutsceneInstance : MonoBehaviour
    {
        [SerializeField]
        Transform _cutseneTransfo = null;

        [SerializeField]
        List<CutsceneSequence> _cutsceneSequenceList;

        /// <summary>
        /// Index of the running sequence; it equals the list count once the cutscene has finished.
        /// </summary>
        int _currentSequence = 0;

        bool _cutsceneCompleted = false;
        public bool CutsceneCompleted { get { return _cutsceneCompleted; } }

        [SerializeField]
        CutsceneType _cutsceneType;
        public CutsceneType CutsceneType { get { return _cutsceneType; } }
        /// <summary>
        /// The empty default delegate lets FinishCutscene raise the event without a null check.
        /// </summary>
        public event Action<CutsceneType> OnCutsceneCompleted = delegate {};


        void Awake()
        {
            ManagerSingleton<CutsceneManager>.Instance.AddCutscene(this);

            gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            foreach (CutsceneSequence cs in _cutsceneSequenceList)
            {
                cs.Dispose();
            }
        }

        public void Execute()
        {
            // Example with two sequences: when index 0 completes, index 1 is started and updated
            // in the same call; when index 1 completes, the index becomes 2, equal to Count, and
            // the cutscene finishes. StartCutscene must run first, the list must not be empty, and
            // Execute must not be called again after finishing until StartCutscene resets the
            // index.
            if (_cutsceneSequenceList[_currentSequence].IsSequenceCompleted)
            {
                ++_currentSequence;
                if (_currentSequence < _cutsceneSequenceList.Count)
                {
                    StarNextSequence();
                    _cutsceneSequenceList[_currentSequence].UpdateSequence();
                }
                else
                {
                    FinishCutscene();
                }
            }
            else
            {
                _cutsceneSequenceList[_currentSequence].UpdateSequence();
            }
        }

        public void StartCutscene(CutsceneCameraObjectToFollow cameraObjectJointToFollow, CutsceneBall cutsceneBall, Runner playerInCutscene, CutsceneStadium _cutsceneStadium)
        {
            _currentSequence = 0;
            _cutsceneCompleted = false;

            // The stadium's reference transform replaces the serialized one, so sequences are
            // placed relative to the current stadium.
            _cutseneTransfo = _cutsceneStadium.CutsceneRefTransform;

            gameObject.SetActive(true);

            // The gameplay runner is hidden for the cutscene; nothing in this class reactivates
            // it.
            playerInCutscene.gameObject.SetActive(false);

            foreach (CutsceneSequence cs in _cutsceneSequenceList)
            {
                cs.UpdateObjectsProperties(cameraObjectJointToFollow, cutsceneBall, playerInCutscene, _cutsceneStadium);
            }

            StarNextSequence();
        }

        public void StarNextSequence()
        {
            _cutsceneSequenceList[_currentSequence].StartAnimationOnObjects(_cutseneTransfo);
        }

        public void FinishCutscene()
        {
            _cutsceneCompleted = true;
            gameObject.SetActive(false);

            foreach (CutsceneSequence cs in _cutsceneSequenceList)
            {
                cs.CleanSequence();
            }

            OnCutsceneCompleted(_cutsceneType);
        }
    }
}
