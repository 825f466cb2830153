/*
 * Checks whether a given collider belongs to this object and, if it does, starts a coroutine that
 * waits about one second, then stretches the sprite and slides it in the direction given by a
 * direction code.
 */
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class Mivolor_Oil : MonoBehaviour
{
	public SN_2dSprite mySprite;
	public Collider myCollider;
	/// <summary>
	/// Direction codes: goRight keeps the default 0, and the constructor sets left to 1, up to 2
	/// and down to 3.
	/// </summary>
	private int goRight ;
	private int goLeft ;
	private int goUp ;
	private int goDown ;
	private float timeCounter ;
	private bool t ;
	public Vector2 mySize ;
	public Mivolor_Oil() {
		goLeft = 1;
		goUp = 2;
		goDown = 3;
	}
	
	public virtual bool IsItYou (Collider c, int i)
	{
		t = false;
		if (myCollider == c)
		{
			// The caller gets the match result at once, before any movement starts.
			StartCoroutine_Auto(Animate(i));
			t = true;
		}
		return t;
	}
	
	public virtual IEnumerator Animate (int i)
	{
		timeCounter = 0;
		// Adds frame time until at least one second has passed, for example 60 frames of about
		// 0.0167 seconds each.
		while (timeCounter < 1)
		{
			yield return null;
			timeCounter += Time.deltaTime;
		};
		if (i == goRight)
		{
			// Horizontal moves widen the sprite by 1.3 and flatten it by 1.3 over 2 seconds;
			// vertical moves do the reverse.
			mySprite.ScaleFromTo(new Vector2(mySize.x, mySize.y), new Vector2(mySize.x * 1.3f, mySize.y / 1.3f), 2, true, true);
			mySprite.MoveFromTo(mySprite.position2d, (mySprite.position2d + new Vector2(5, 0)), 1.5f, 0, true, true);
		}
		if (i == goLeft)
		{
			mySprite.ScaleFromTo(new Vector2(mySize.x, mySize.y), new Vector2(mySize.x * 1.3f, mySize.y / 1.3f), 2, true, true);
			mySprite.MoveFromTo(mySprite.position2d, (mySprite.position2d + new Vector2(-5, 0)), 1.5f, 0, true, true);
		}
		else if (i == goUp)
		{
			mySprite.ScaleFromTo(new Vector2(mySize.x, mySize.y), new Vector2(mySize.x / 1.3f, mySize.y * 1.3f), 2, true, true);
			mySprite.MoveFromTo(mySprite.position2d, (mySprite.position2d + new Vector2(0, 5)), 1.5f, 0, true, true);
		}
		else if (i == goDown)
		{
			mySprite.ScaleFromTo(new Vector2(mySize.x, mySize.y), new Vector2(mySize.x / 1.3f, mySize.y * 1.3f), 2, true, true);
			// Downward travel is 2 units, while the other directions move 5.
			mySprite.MoveFromTo(mySprite.position2d, (mySprite.position2d + new Vector2(0, -2)), 1.5f, 0, true, true);
		}
	}
}
