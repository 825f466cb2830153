/*
 * Passes Click and Unclick from this collider object on to its linked button sprite, and reports
 * the Unity instance ID cached in Awake as its ID.
 */
using UnityEngine;
[System.Serializable]
public class SN_2dSpriteButtonCollider : MonoBehaviour
{
	public SN_2dSpriteButton theSprite;
	public int theID;

	public virtual void Awake ()
	{
		theID=GetInstanceID();
	}
	
	public virtual void Click()
	{
	theSprite.ClickButton();
	}
	
	public virtual int GetID()
	{
	return theID;
	}
	
	public virtual void ButtonName(string s)
	{
		name=s;
	}
	
	
	public virtual void Unclick()
	{
	theSprite.UnclickButton();
	}
}
