/*
 * Starts a frame-sequence animation on the sprite of this object. Awake fetches the SN_2dSprite
 * and fills two 25-frame sequences: blue uses frames 0 to 9 with a settling bounce, and yellow
 * repeats that pattern offset by 44. Anim picks the sequence by sprite name.
 */
using UnityEngine;

[System.Serializable]
public class Mivolor_Final : MonoBehaviour 
{
	SN_2dSprite	mySprite;
	bool	editorVersion;
	public int[]	blueSpringAnimation;
	public int[]	yellowSpringAnimation;
	
	//AWAKE
	public virtual void Awake ()
	{
		mySprite		= (SN_2dSprite)transform.GetComponent("SN_2dSprite");
		blueSpringAnimation	= new int[25] {0,1,2,3,4,5,6,7,8,9,8,7,6,5,4,5,6,7,8,7,6,6,7,7,8};
		yellowSpringAnimation		= new int[25] {44,45,46,47,48,49,50,51,52,53,52,51,50,49,48,49,50,51,52,51,50,50,51,51,52};
		// Raises the sprite's frame limit to the 25 entries each sequence holds.
		mySprite.SetMaxFramesPerAnimation(25);
	}
	
	//ANIMATION
	public virtual void Anim () 
	{
		// A sprite named neither FireFinal nor IceFinal starts no animation.
		if(mySprite.myName == "FireFinal" && editorVersion == false)
			mySprite.StartDefinedAnimation(yellowSpringAnimation,2,0,true);
		if(mySprite.myName == "IceFinal" && editorVersion == false)
			mySprite.StartDefinedAnimation(blueSpringAnimation,2,0,true);
	}
	
	//MAIN
	public virtual void Main ()
	{
	}
}
