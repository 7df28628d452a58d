/*
 * Holds an inspector-filled list of language and TextAsset pairs, and returns the asset for a
 * requested SystemLanguage.
 */
using UnityEngine;

public class AndroidPreloadTextBank : MonoBehaviour 
{
  [System.Serializable]
  public class PreloadTextAsset
  {
    public SystemLanguage Langage;
    public TextAsset Texts;
  }

  public PreloadTextAsset[] PreloadTextsAssetsPerLangage;

  public TextAsset GetTextAsset(SystemLanguage langage)
  {
    for (int i = 0; i < PreloadTextsAssetsPerLangage.Length; i++)
    {
      if (PreloadTextsAssetsPerLangage[i].Langage == langage)
      {
        return PreloadTextsAssetsPerLangage[i].Texts;
      }
    }

    // An unmatched language falls back to the first entry, and an empty array makes this throw.
    return PreloadTextsAssetsPerLangage[0].Texts;
  }
}
