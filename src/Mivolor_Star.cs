/*
 * Runs a collectible star's animations as coroutines: an intro grow followed by looping bob and
 * squash tweens while idle, and a one-time pickup that plays a sound, disables the collider,
 * reports to the score, emits particles and shrinks the star away. ResetIt stops running tweens,
 * restores the stored position and sizes, reports StarLost and restarts the idle animation. The
 * pickedUp flag is shared between the pickup branch and ResetIt.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class Mivolor_Star : Mivolor_Pickable{
	
	public Vector2 starPos;
	public Vector2 starSize;
	public SN_2dSprite myShadow;
	public Vector2 shadowSize;
	public ParticleEmitter myParticles;
	
	/// <summary>
	/// Set by the first pickup so later picks skip the pickup branch; cleared by ResetIt.
	/// </summary>
	public bool pickedUp;

	public override void InitiateStar () {
		StartCoroutine( PickAnim (idle) );
	}

	public override void KillStar () {
		
		myShadow.ScaleFromTo( myShadow.scale2d, new Vector2(0,0), 2, 0, false, true );
			
		mySprite.ScaleFromTo( mySprite.scale2d, new Vector2(0,0), 2, 0, false, true );
		mySprite.StopMoveFromTo();
		
	}
	
	public override void ResetIt () {
		
		pickedUp = false;

		// Running tweens are stopped first so they cannot overwrite the position and scales
		// restored below.
		mySprite.StopMoveFromTo();
		mySprite.StopScaleFromTo();
		
		myShadow.StopScaleFromTo();
		
		Mivolor_Score.instance.StarLost();
			
		mySprite.Position2D( starPos );
		mySprite.Scale2D( starSize.x, starSize.y );
		myCollider.active = true;
		myShadow.Scale2D( shadowSize.x, shadowSize.y );
		
		StartCoroutine( PickAnim(idle) );
	}
	
	// PickAnim
	public override IEnumerator PickAnim ( int anim ) {
		
		float timeCounter;
		
		if ( anim == idle ){
			
				// A zero starPos means no position was recorded yet, so the sprite's current
				// position is captured on the first idle run.
				if (starPos == new Vector2(0,0)) starPos = mySprite.position2d;
					
				// The intro grows from zero to a squashed size, e.g. starSize (2,2) targets (2.2,
				// about 1.82).
				mySprite.ScaleFromTo( new Vector2(0,0), new Vector2( starSize.x * 1.1f, starSize.y / 1.1f), 2, 0, false, true );
				
				myShadow.ScaleFromTo( new Vector2(0,0), new Vector2( shadowSize.x, shadowSize.y ), 2, 0, false, true);
				
				timeCounter = 0;
				
				// Waits 2.2 seconds, just past the 2-second intro tweens, before starting the
				// looping ones.
				while (timeCounter < 2.2f){
					
					yield return null;
					timeCounter += Time.deltaTime;
				}
			
				mySprite.MoveFromTo( starPos, starPos - new Vector2(0,5), 4, -1, true, true );
						
				mySprite.ScaleFromTo( new Vector2( starSize.x * 1.1f, starSize.y / 1.1f), new Vector2( starSize.x / 1.1f, starSize.y * 1.1f ), 2, -1, true, true );
				
				myShadow.ScaleFromTo( shadowSize, new Vector2( shadowSize.x * 1.2f, shadowSize.y * 1.2f), 4, -1, true, true);
				
		}
		else if ( anim == picked ){
				
				
				if (!pickedUp){
				
					pickedUp = true;
				
					SN_2dAudio.instance.PlaySound(5);
					
					myCollider.active = false;
					
					Mivolor_Score.instance.StarPicked();
					
					myParticles.Emit();
					// One burst is emitted, then continuous emission is turned off.
					myParticles.emit = false;
				
				
					mySprite.ScaleFromTo( new Vector2( starSize.x / 1.2f, starSize.y * 1.3f ), new Vector2( starSize.x, starSize.y ), 3, 0, false, true );
					mySprite.MoveFromTo( mySprite.position2d, mySprite.position2d + new Vector2(0,50), 2, 0, false, true, 2 );
				
					myShadow.ScaleFromTo( myShadow.scale2d, new Vector2(0,0), 2, 0, false, true );
					
					timeCounter = 0;
				
					while (timeCounter < 4){
						
						yield return null;
						timeCounter += Time.deltaTime;
					}
				
					// Rechecked after the 4-second wait because ResetIt may have cleared pickedUp
					// meanwhile, and a reset star must not be shrunk.
					if (pickedUp)
					mySprite.ScaleFromTo( mySprite.scale2d, new Vector2(0,0), 1, 0, false, true );
				
				}
				
		}
	}

	public override void Main () {}
}
