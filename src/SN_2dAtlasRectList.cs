/*
 * Keeps an atlas's frame rects, offsets and names as parallel arrays plus its pixel size, and
 * finds frames by name or index.
 */
using UnityEngine;

[System.Serializable]
public class SN_2dAtlasRectList {

	public Rect[] thisRectList;
	public Vector2 thisSize;
	
	public Vector2[] thisOffsets;
	public string[] thisNames;
	
	public SN_2dAtlasRectList (Rect[] rectList,Vector2[] offsets,string[] names){
		thisRectList = rectList;
		thisOffsets = offsets;
		thisNames = names;
	}
	
	public SN_2dAtlasRectList (){
		thisRectList = new Rect[0];
		thisOffsets = new Vector2[0];
		thisNames = new string[0];
	}
	
	public virtual void  SetSize (int myWidth,int myHeight){
		thisSize.x = myWidth;
		thisSize.y = myHeight;
	}
	
	/// <summary>
	/// Returns the first index whose name matches, or -1; pushing thisInt past the length ends the
	/// scan.
	/// </summary>
	public virtual int ReturnNameInt (string tname){
		int thisInt = 0;
		int otherInt = -1;
		while(thisInt<thisNames.Length){
			if(thisNames[thisInt] == tname){
				otherInt = thisInt;
				thisInt = thisNames.Length+1;
			}
			thisInt++;
		}
		return otherInt;
	}
	
	public virtual float GetThisWidth (){
		return thisSize.x;
	}
	
	public virtual float GetThisHeight (){
		return thisSize.y;
	}
	
	/// <summary>
	/// Returns the Rect boxed for an in-range index and the int 1 otherwise, so callers can test
	/// the result with "is Rect".
	/// </summary>
	public virtual object ReturnRect (int i){
		if(i<thisRectList.Length){
			return (thisRectList[i]);
		}
		else{
			return (1);
		}
	}
}
