// Stands in for NGUI's Localization: the table of localized texts looked up by key (`Localization.instance.Get(key)`).
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInst;

	/// <summary>The localization in the scene, made on first use when there is none.</summary>
	static public Localization instance
	{
		get
		{
			if (mInst == null)
			{
				mInst = Object.FindObjectOfType(typeof(Localization)) as Localization;
				if (mInst == null)
				{
					GameObject go = new GameObject("_Localization");
					Object.DontDestroyOnLoad(go);
					mInst = go.AddComponent<Localization>();
				}
			}
			return mInst;
		}
	}

	/// <summary>The text table of the current language: key to localized text.</summary>
	public Dictionary<string, string> dictionary = new Dictionary<string, string>();

	void Awake()
	{
		if (mInst == null)
		{
			mInst = this;
			Object.DontDestroyOnLoad(gameObject);
		}
		else if (mInst != this)
		{
			Object.Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		if (mInst == this) mInst = null;
	}

	/// <summary>The localized text of the key, or the key itself when the table has none.</summary>
	public string Get(string key)
	{
		string val;
		return (key != null && dictionary.TryGetValue(key, out val)) ? val : key;
	}
}
