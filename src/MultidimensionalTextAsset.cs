/*
 * Wraps a TextAsset array in a serializable class; the indexer and both lengths pass straight
 * through to it, and the array starts empty rather than null.
 */
using UnityEngine;

[System.Serializable]
public class MultidimensionalTextAsset
{
	public TextAsset[] textAssetArray = new TextAsset[0];
 	
	public TextAsset this[int index]
	{
	    get { return textAssetArray[index]; }
	    set { textAssetArray[index] = value; }
	}
	
	public int Length
	{
	    get { return textAssetArray.Length; }
	}
	
	public long LongLength
	{
	    get { return textAssetArray.LongLength; }
	}
}
