/*
 * Holds four sprite references and a combination number for one collider object, with no behaviour
 * of its own.
 */
using UnityEngine;

[System.Serializable]
public class Mivolor_EditorCollider : MonoBehaviour 
{
	public SN_2dSprite	myTileSprite;
	public SN_2dSprite	myWallSprite;
	public SN_2dSprite	mySpecialSprite;
	public SN_2dSprite	mySecondWall;
	public int		combinationNumber;
	
	//MAIN
	public virtual void Main ()
	{
	}
}
