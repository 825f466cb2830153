/*
 * Stores layout data for each glyph of a bitmap font (source rectangles, offsets, ids and
 * advances), plus line height, space width and a separately set size; ReturnFontPointer turns a
 * glyph id into its array index.
 */
using UnityEngine;

[System.Serializable]
public class SN_2dFontRectList
{
	public Rect[] thisRectList;
	public Vector2 thisSize;
	public Vector2[] thisOffsets;
	public int[] thisId;
	public int[] xAdvance;
	public int counter;
	public int lineheight;
	public int space;
	
	public SN_2dFontRectList(Rect[] rectList, Vector2[] offsets, int[] ids,int[] advances, int thislheight,int thisspace)
	{
		this.thisRectList = rectList;
		this.thisOffsets = offsets;
		this.thisId = ids;
		this.xAdvance = advances;
		this.lineheight = thislheight;
		this.space = thisspace;
	}
	/// <summary>
	/// Empty arrays keep the Length checks in ReturnFontPointer valid before any data is loaded.
	/// </summary>
	public SN_2dFontRectList()
	{
		this.thisRectList = new Rect[0];
		this.thisOffsets = new Vector2[0];
		this.thisId = new int[0];
		this.xAdvance = new int[0];
	}
	
	public virtual void SetSize(int myWidth, int myHeight)
	{
		thisSize.x = myWidth;
		thisSize.y = myHeight;
	}
	
	public virtual float GetThisWidth()
	{
		return thisSize.x;
	}
	
	public virtual float GetThisHeight()
	{
		return thisSize.y;
	}
	
	/// <summary>
	/// Linear search over thisId; for example ids {65,66} and i=66 return index 1, while an id not
	/// found comes back unchanged.
	/// </summary>
	public virtual int ReturnFontPointer(int i)
	{
		counter = 0;
		while(counter < thisId.Length)
		{
			if (thisId[counter] == i)
			{
				i = counter;
				// Pushing counter past Length ends the loop after the first match.
				counter = thisId.Length +1;
			}
			else
				counter++;
		}
		return i;
	}
}
