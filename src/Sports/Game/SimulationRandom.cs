namespace Game
{
  using System;

  /// <summary>
  /// Random numbers of the simulation. NextFloat draws from the sequence of the simulation's seed, so a
  /// play can be repeated from the same seed; NextGlobalFloat draws from Unity's global generator.
  /// </summary>
  public class SimulationRandom
  {
    #region PUBLIC METHODS
    public SimulationRandom(int seed)
    {
      _random = new Random(seed);
    }

    /// <summary>A float in [0, 1) from the seeded sequence.</summary>
    public float NextFloat()
    {
      return _random.Next(kFloatSteps) / (float)kFloatSteps;
    }

    /// <summary>A float in [0, 1] from Unity's global random generator.</summary>
    public float NextGlobalFloat()
    {
      return UnityEngine.Random.value;
    }
    #endregion // PUBLIC METHODS

    #region FIELDS
    private const int kFloatSteps = 1 << 24;
    private Random _random;
    #endregion // FIELDS
  }
}
