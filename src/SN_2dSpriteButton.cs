/*
 * Adds button behaviour to a sprite. ClickButton is gated by the clickable flag: it plays the
 * stored press animation when one has been set and marks the button clicked. UnclickButton acts
 * only while the button is clicked, playing the stored release animation when one has been set.
 * ClickAnimation/ClickFrame and UnclickAnimation/UnclickFrame only record those animations for
 * later, whereas ButtonAnimation records the idle range and starts it at once. The remaining
 * overrides adjust the linked buttonCollider's scale, depth and name. Clickable(true) must be
 * called before any click registers, since clickable starts false.
 */
using UnityEngine;

/// <summary>
/// SN_2dSprite button extender.
/// </summary>
[System.Serializable]
public class SN_2dSpriteButton : SN_2dSprite
{
	public SN_2dSpriteButtonCollider buttonCollider;
	public int buttonIndex;
	bool butOnSet;
	int butOnClickLoopCycles;
	float butOnClickFPS;
	int butOnClickStart;
	int butOnClickEnd;
	int butIDLELoopCycles;
	float butIDLEFPS;
	int butIDLEStart;
	int butIDLEEnd;


	bool butOffSet;
	int butOffClickLoopCycles;
	float butOffClickFPS;
	int butOffClickStart;
	int butOffClickEnd;

	bool clickable;
	bool clicked;

	public bool needsOnlyOneClick;

	public override void NeedsOnlyOneClick(bool s)
	{
		needsOnlyOneClick = s;
	}

	/// <summary>
	/// Scales the collider's x by nx and y by ny and leaves z alone; e.g. scale (2,1,1) with
	/// (1.5,2) becomes (3,2,1).
	/// </summary>
	public override void ColliderMultiply(float nx, float ny)
	{
		Vector3 colliderScale = buttonCollider.transform.localScale;
		colliderScale.x *= nx;
		buttonCollider.transform.localScale = colliderScale;
		colliderScale = buttonCollider.transform.localScale;
		colliderScale.y *= ny;
		buttonCollider.transform.localScale = colliderScale;
	}

	public override void Clickable(bool i)
	{
		clickable = i;
	}

	public override void SetColliderZDepth(float thisZ)
	{
		Vector3 colliderPosition = buttonCollider.transform.position;
		colliderPosition.z = thisZ;
		buttonCollider.transform.position = colliderPosition;
	}

	public override void SetColliderZDepth()
	{
		Vector3 colliderPosition = buttonCollider.transform.position;
		colliderPosition.z = myTransform.position.z;
		buttonCollider.transform.position = colliderPosition;
	}


	public override bool IsClicked()
	{
		return clicked;
	}
	
	public override void ButtonName(string s)
	{
		name=s;
		buttonCollider.ButtonName(s);
	}
	
	public override void ClickButton()
	{
		// clicked is not checked here, so each further click while already clicked replays the
		// press animation.
		if(clickable)
		{
		if(butOnSet)
		{
		StartAnimation(butOnClickStart,butOnClickEnd,butOnClickFPS,butOnClickLoopCycles,true);
		}
		clicked=true;
		}
	}
	
	public override void UnclickButton()
	{
		// Unclicking a button that was never clicked does nothing, not even the release animation.
		if(clicked)
		{
		if(butOffSet)
		{
		StartAnimation(butOffClickStart,butOffClickEnd,butOffClickFPS,butOffClickLoopCycles,true);
		}
		clicked=false;
		}
	}
	

	
	
	public override void ClickAnimation(int start, int end, float fps, int loopCycles)
	{
	butOnSet=true;
	butOnClickStart=start;
	butOnClickEnd=end;
	butOnClickFPS=fps;
	butOnClickLoopCycles=loopCycles;
	}
	
	public override void ButtonAnimation(int start, int end, float fps)
	{
	butIDLEStart=start;
	butIDLEEnd=end;
	butIDLEFPS=fps;
	
	IDLEAnimation(butIDLEStart,butIDLEEnd,butIDLEFPS);
	}
	
	public override void UnclickAnimation(int start, int end, float fps, int loopCycles)
	{
	
	butOffSet=true;
	butOffClickStart=start;
	butOffClickEnd=end;
	butOffClickFPS=fps;
	butOffClickLoopCycles=loopCycles;
	
	}
	
	/// <summary>
	/// Sets up a single still frame: start and end are equal, at 1 fps with 0 loop cycles.
	/// </summary>
	public override void ClickFrame(int start)
	{
	butOnSet=true;
	butOnClickStart=start;
	butOnClickEnd=start;
	butOnClickFPS=1;
	butOnClickLoopCycles=0;
	}
	
	public override void UnclickFrame(int start)
	{
	butOffSet=true;
	butOffClickStart=start;
	butOffClickEnd=start;
	butOffClickFPS=1;
	butOffClickLoopCycles=0;
	
	}

}
