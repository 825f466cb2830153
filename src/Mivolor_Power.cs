/*
 * Collectable star that bobs and squashes above a pulsing shadow while idle. On pickup it moves to
 * the shadow's layer, disables its collider, reports the star to the score singleton and flies
 * upward. InitiatePower must run before ResetIt, since it captures the shadow size and sprite
 * layer that ResetIt restores. ResetIt stops running tweens, calls StarLost, puts position, scale,
 * layer and collider back, and replays the idle animation.
 */
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class Mivolor_Power : Mivolor_Pickable
{
	private Vector2 starPos ;
	private Vector2 starSize ;
	public SN_2dSprite myShadow;
	private Vector2 shadowSize ;
	public bool pickedUp ;
	private int myLayer ;
	public Mivolor_Power() {}
	public virtual void InitiatePower ()
	{
		shadowSize = myShadow.scale2d;
		myLayer = (int) mySprite.layer2d;
		StartCoroutine_Auto(PickAnim(idle));
	}
	
	public override void ResetIt ()
	{
		pickedUp = false;
		mySprite.ChangeLayer(myLayer);
		mySprite.StartDefinedAnimation(new int[]{0, 1, 2, 3, 2, 1, 0}, 2.5f, -1, true);
		mySprite.StopMoveFromTo();
		mySprite.StopScaleFromTo();
		myShadow.StopScaleFromTo();
		Mivolor_Score.instance.StarLost();
		mySprite.Position2D(starPos);
		mySprite.Scale2D(starSize.x, starSize.y);
		myCollider.active = true;
		myShadow.Scale2D(shadowSize.x, shadowSize.y);
		StartCoroutine_Auto(PickAnim(idle));
	}
	
	public override IEnumerator PickAnim (int anim)
	{
		{
			if (anim == idle) {
				// A zero vector means nothing has been captured yet, so the first idle run records
				// the start position and size and every later run reuses them.
				if (starPos == new Vector2(0, 0))
				{
					starPos = mySprite.position2d;
				}
				if (starSize == new Vector2(0, 0))
				{
					starSize = mySprite.scale2d;
				}
				mySprite.MoveFromTo(starPos, (starPos - new Vector2(0, 5)), 4, -1, true, true);
				// Squash is 10% each way: a (10,10) star swings between about (11, 9.09) and
				// (9.09, 11).
				mySprite.ScaleFromTo(new Vector2(starSize.x * 1.1f, starSize.y / 1.1f), new Vector2(starSize.x / 1.1f, starSize.y * 1.1f), 2, -1, true, true);
				myShadow.ScaleFromTo(shadowSize, new Vector2(shadowSize.x * 1.2f, shadowSize.y * 1.2f), 4, -1, true, true);
			} else if (anim == picked) {
				mySprite.ChangeLayer(myShadow.layer2d);
				pickedUp = true;
				myCollider.active = false;
				Mivolor_Score.instance.StarPicked();
				mySprite.ScaleFromTo(new Vector2(starSize.x / 1.2f, starSize.y * 1.3f), new Vector2(starSize.x, starSize.y), 3, 0, false, true);
				mySprite.MoveFromTo(mySprite.position2d, (mySprite.position2d + new Vector2(0, 50)), 2, 0, false, true, 2);
				myShadow.ScaleFromTo(myShadow.scale2d, new Vector2(0, 0), 2, 0, false, true);
				// Waits 4 seconds. If ResetIt clears pickedUp in that time, the star is not
				// stopped or shrunk to zero.
				float timeCounter = 0;
				while (timeCounter < 4)
				{
					yield return null;
					timeCounter += Time.deltaTime;
				};
				if (pickedUp)
				{
					mySprite.StopAnimation();
				}
				if (pickedUp)
				{
					mySprite.ScaleFromTo(mySprite.scale2d, new Vector2(0, 0), 1, 0, false, true);
				}
			}
		}
	}
}
