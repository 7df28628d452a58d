/*
 * Holds a resizable two-dimensional grid in one flat array that Unity serializes with its sizes,
 * plus optional row and column titles. Cell (i, j) lives at i + j * sizeI, so i varies fastest,
 * and the indexer and UpdateArray both rely on that layout.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


[Serializable]
public class Array2D<T>
{
    [SerializeField]
	int sizeI;
    [SerializeField]
	int sizeJ;
	[SerializeField]
	T[] mArray;

	public List<string> mto_HorizontalTitle = new List<string>();

	public List<string> mto_VerticalTitle = new List<string>();

	/// <summary>
	/// Private and not marked SerializeField, so Unity does not store it and it returns to true on
	/// reload.
	/// </summary>
	bool mb_IsEditableSize = true;

	public Array2D()
	{
	}

    /// <summary>
    /// Copies the overlap of old and new sizes into a fresh array; e.g. 2x2 to 3x1 keeps cells
    /// (0,0) and (1,0) and leaves (2,0) at default. A new instance with sizes 0 copies nothing.
    /// </summary>
    public void  UpdateArray(int i, int j)
    {
        T[] t = new T[i * j];
        for (int ii = 0; ii < sizeI && ii < i; ++ii)
        {
            for (int jj = 0; jj < sizeJ && jj < j; ++jj)
            {
                t[ii + jj * i] = mArray[ii + jj * sizeI];
            }
        }
        sizeI = i;
        sizeJ = j;
        mArray = t;
    }

	public int GetSizeI ()
	{
		return sizeI;
	}
	
	public int GetSizeJ ()
	{
		return sizeJ;
	}
	
	public T this [int i, int j]
	{
		get
		{
			// Logs before throwing, so an out-of-range access shows in the Unity console with its
			// indices.
			if (i >= GetSizeI() ||
			    j >= GetSizeJ())
			{
				Debug.LogError(string.Format("DimArray - Invalid Value i_{0}, j_{1}", i, j));
				throw new IndexOutOfRangeException();
			}
			
			return mArray[i + j * GetSizeI()];
		}
		
		set
		{
			if (i >= GetSizeI() ||
			    j >= GetSizeJ())
			{
				Debug.LogError(string.Format("DimArray - Invalid Value i_{0}, j_{1}", i, j));
				throw new IndexOutOfRangeException();
			}
			mArray[i + j * GetSizeI()] = value;
		}
	}

	public void ClearTitle()
	{
		mto_HorizontalTitle.Clear ();

		mto_VerticalTitle.Clear ();
	}
	
	public void AddVerticalTitle(string title)
	{
		mto_VerticalTitle.Add (title);
	}
	
	public void AddHorizontalTitle(string title)
	{
		mto_HorizontalTitle.Add (title);
	}
	
	public string GetHorizontalTitle(int index)
	{
		return mto_HorizontalTitle[index];
	}
	
	public string GetVerticalTitle(int index)
	{
		return mto_VerticalTitle[index];
	}
	
	public bool HasHorizontalTitle(int index)
	{
		// Only the upper bound is checked.
		return index < mto_HorizontalTitle.Count;
	}

	public bool HasVerticalTitle(int index)
	{
		return index < mto_VerticalTitle.Count;
	}

	public bool IsEditableSize
	{
		get
		{
			return mb_IsEditableSize;
		}
		set
		{
			mb_IsEditableSize = value;
		}
	}

}

/// <summary>
/// Closed, non-generic types give Unity a concrete class to serialize.
/// </summary>
[Serializable]
public class Array2DFloat : Array2D<float>
{
}

[Serializable]
public class Array2DInt : Array2D<int>
{
}

[Serializable]
public class Array2DString : Array2D<string>
{
}

[Serializable]
public class Array2DObject : Array2D<object>
{
}

[Serializable]
public class Array2DChar : Array2D<char>
{
}

[Serializable]
public class Array2DGameObject : Array2D<GameObject>
{
}




/*
 * Example to test in a scene to show the editor in an inspector view
 */
[Serializable]
public class MyArray2DClassExample : MonoBehaviour, ICanContainArray2D<Array2DFloat>
{
	public Array2DFloat myArray = new Array2DFloat();
	
	/// <summary>
	/// The index is ignored; the single grid is always returned.
	/// </summary>
	public Array2DFloat GetSerializableArray2D(int aIndex)
	{
		return myArray;
	}
	
	public void SetSerializableArray2D(Array2DFloat aArray)
	{
		myArray = aArray;
	}

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}
}
