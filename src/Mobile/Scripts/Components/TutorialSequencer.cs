/*
 * Plays a looping tutorial of timed steps until the player acts, and records completion in
 * PlayerPrefs under the prefix plus the GameObject's name. On enable it starts step 0 unless that
 * key exists. Each step starts the next one when its Duration has passed, wrapping to the first.
 * Any InputSent from the listened inputs marks the tutorial done and runs the same teardown as
 * disabling: it unsubscribes and hides every step's targets.
 */
namespace Game
{
  using System;

  using UnityEngine;

  public class TutorialSequencer : MonoBehaviour
  {
    private const string kPrefKeyPrefix = "tutotial_";

    public TutorialSequencer.Sequence[] Sequences;

    public MobileInputListener[] InputsToListen;

    public float MinimumTimeOfTutorial = 2f;

    public bool ShouldStopAfterFirstDisplay = true;

    private float _enableStartTime;

    private int _sequenceIndex = -1;

    private void OnEnable()
    {
      // Objects sharing a name share this flag, and only the key's presence is checked.
      if (PlayerPrefs.HasKey("tutotial_" + base.gameObject.name))
      {
        this._sequenceIndex = -1;
      }
  else
      {
        foreach (MobileInputListener mobileInputListener in this.InputsToListen)
        {
          mobileInputListener.InputSent += new Action(this.OnInput);
        }

        this._enableStartTime = Time.time;
        this._sequenceIndex = 0;
        this.Sequences[this._sequenceIndex].Play(new Action(this.IncrementSequence));
      }
    }

    private void Update()
    {
      if (this._sequenceIndex >= 0)
      {
        this.Sequences[this._sequenceIndex].Update();
      }
    }

    private void IncrementSequence()
    {
      this._sequenceIndex++;
      this._sequenceIndex %= this.Sequences.Length;
      this.Sequences[this._sequenceIndex].Play(new Action(this.IncrementSequence));
    }

    private void OnInput()
    {
      PlayerPrefs.SetString("tutotial_" + base.gameObject.name, "done");
      this.OnDisable();
    }

    private void OnDisable()
    {
      this._sequenceIndex = -1;
      foreach (MobileInputListener mobileInputListener in this.InputsToListen)
      {
        // A new delegate for the same method and instance matches the one added, so removal works;
        // removing one that was never added does nothing.
        mobileInputListener.InputSent -= new Action(this.OnInput);
      }

      // When ShouldStopAfterFirstDisplay is set, leaving after more than MinimumTimeOfTutorial
      // seconds also counts as completion.
      if (this.ShouldStopAfterFirstDisplay && (Time.time - this._enableStartTime > this.MinimumTimeOfTutorial))
      {
        PlayerPrefs.SetString("tutotial_" + base.gameObject.name, "done");
      }

      foreach (TutorialSequencer.Sequence sequence in this.Sequences)
      {
        foreach (GameObject target in sequence.Targets)
        {
          target.SetActive(false);
        }
      }
    }

    [Serializable]
    public class Sequence
    {
      public GameObject[] Targets;

      public TutorialSequencer.SequenceActionType ActionType;

      public float Duration;

      private float _startTime;

      private Action _sequenceEnded = delegate
      {
      };

      /// <summary>
      /// Stores the callback for this run, stamps the start time and applies the action at once;
      /// Wait only delays.
      /// </summary>
      public void Play(Action OnSequenceEnded)
      {
        this._sequenceEnded = OnSequenceEnded;
        this._startTime = Time.time;
        switch (this.ActionType)
        {
          case TutorialSequencer.SequenceActionType.Wait:
            break;
          case TutorialSequencer.SequenceActionType.Activate:
            foreach (GameObject target in this.Targets)
            {
              target.SetActive(true);
            }
            break;
          case TutorialSequencer.SequenceActionType.Deactivate:
            foreach (GameObject target in this.Targets)
            {
              target.SetActive(false);
            }
            break;
        }
      }

      public void Update()
      {
        // Fires only once Duration is strictly exceeded, then swaps the callback for an empty one
        // so a run ends only once.
        if (Time.time - this._startTime > this.Duration)
        {
          this._sequenceEnded.Invoke();
          this._sequenceEnded = delegate
          {
          };
        }
      }
    }

    public enum SequenceActionType
    {
      Wait,
      Activate,
      Deactivate
    }
  }
}
