/*
 * Runs one pushable box on the twins' grid, and Initiate must run first to give it a physics
 * collider (a Resources clone on layer 12) and a shadow sprite. A push goes through CanYouSlide.
 * It checks the path by raycast, moves the collider to the target at once and tweens the sprite
 * behind it. When the tween ends, BoxRoutine applies any held-back layer change. GetReadyToMove
 * then reads the floor under the box and either chains another slide on slider and Oil tiles or
 * drops the box where no floor is found.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mivolor_Box : MonoBehaviour {
	public Transform collidersFolder;
	public Transform myFolder;
	public Mivolor_TwinController twinController;
	public Transform boxCollider;
	public SN_2dSprite boxSprite;
	public SN_2dSprite boxShadow;
	public Vector2 lastBoxPosition;
	public bool dead;
	bool moving;
	int lastMove;
	float nextLayer;
	RaycastHit hitInfo;
	public virtual void Initiate(){
		boxSprite = (SN_2dSprite)GetComponent(typeof(SN_2dSprite));
		lastBoxPosition = boxSprite.position2d;
		GameObject thisInstance = (GameObject)Instantiate((GameObject)Resources.Load("BoxCollider", typeof(GameObject)));
		thisInstance.layer = 12;
		thisInstance.name = "Box";
		boxCollider = thisInstance.transform;
		boxCollider.localScale = new Vector3(40, 26, 30);
		// Collider space is the sprite's position shifted by (-239, -171), so a sprite at (300,
		// 200) puts the collider at (61, 29, -70).
		boxCollider.position = new Vector3(lastBoxPosition.x + 1 - 240, lastBoxPosition.y - 12 - 160 + 1, -70);
		boxCollider.parent = collidersFolder;
		//shadow, as the twins'
		boxShadow = SN_2dEngine.instance.CreateSprite(lastBoxPosition, 0, 55, boxSprite.layer2d - 1.5f, false);
		boxShadow.myTransform.parent = myFolder;
		boxSprite.SetChildSprite(boxShadow);
	}
	/// <summary>
	/// Compares against the collider clone's id, so callers must pass the id of a hit collider's
	/// object, not of this component.
	/// </summary>
	public virtual bool AreYou(int thisID){
		return boxCollider.gameObject.GetInstanceID() == thisID;
	}
	//free when no wall (8), twin (9, 10) or box (12) lies within a twin's step
	public virtual bool CanYouBOXMove(int move){
		// Moves 2 and 3 look 36 units ahead and the others look 52, and a hit on any layer in the
		// mask blocks the move.
		return !Physics.Raycast(boxCollider.position, twinController.TheVectorFor(move), out hitInfo, (move == 2 || move == 3) ? 36 : 52, 1 << 8 | 1 << 9 | 1 << 10 | 1 << 12);
	}
	public virtual bool CanYouMove(int move){
		return CanYouSlide(move, 1);
	}
	public virtual bool CanYouSlide(int move, int thisVelocity){
		if(!CanYouBOXMove(move))return false;
		lastMove = move;
		moving = true;
		// The collider jumps to the target at once while the sprite only tweens there, so later
		// raycasts already meet the box in its new cell. A velocity of 2 halves the tween time.
		boxCollider.position += twinController.TheSizedVectorFor(move);
		lastBoxPosition += (Vector2)twinController.TheSizedVectorFor(move);
		boxSprite.MoveFromTo(boxSprite.position2d, lastBoxPosition, twinController.twinSpeed / thisVelocity, 0, false, true);
		// Move 3 changes the layer at once, while move 2 stores the new layer for BoxRoutine to
		// apply after the tween ends.
		if(move == 3)boxSprite.ChangeLayer(boxSprite.layer2d + 5);
		else if(move == 2)nextLayer = boxSprite.layer2d - 5;
		return true;
	}
	public virtual void BoxRoutine(){
		if(moving && boxSprite.TweenMoveEnded()){
			moving = false;
			// A nextLayer of 0 means no layer change is pending.
			if(nextLayer != 0){boxSprite.ChangeLayer(nextLayer);nextLayer = 0;}
			GetReadyToMove();
		}
	}
	public virtual void GetReadyToMove(){
		if(dead || moving)return;
		if(Physics.Raycast(boxCollider.position, new Vector3(0,0,1), out hitInfo, 52, 1 << 8)){
			switch(hitInfo.transform.gameObject.name)
			{
				case "sliderRight": CanYouSlide(0, 2); break;
				case "sliderLeft": CanYouSlide(1, 2); break;
				case "sliderUp": CanYouSlide(2, 2); break;
				case "sliderDown": CanYouSlide(3, 2); break;
				// Oil repeats lastMove; when that path is blocked, CanYouSlide returns false and
				// the box stays put.
				case "Oil": CanYouSlide(lastMove, 2); break;
			}
		}
		else{
			//fall, as a twin falls
			dead = true;
			// The collider leaves play 400 units down so raycasts stop meeting it, and dead keeps
			// GetReadyToMove from acting again.
			boxCollider.position += new Vector3(0,-400,0);
			boxShadow.ScaleFromTo(boxShadow.scale2d, new Vector2(0,0), twinController.twinSpeed, true);
			boxSprite.TimedMoveFromTo(boxSprite.position2d, lastBoxPosition + new Vector2(0,-400), 0.4f, 0, false, true, 1, 0.2f);
			boxSprite.ChangeLayer(boxSprite.layer2d - 1);
		}
	}
	/// <summary>
	/// The argument is ignored.
	/// </summary>
	public virtual bool BoxIsNotMoving(int i){
		return !moving;
	}
	public virtual void ResetSprite(){
		moving = false;
		nextLayer = 0;
		boxShadow.StopScaleFromTo();
	}
	public virtual void BoxToFloor(){
		// When something on layer 25 lies within 100 units toward -z, sprite and shadow are
		// parented to it so they follow it; with no hit nothing changes.
		if(Physics.Raycast(boxCollider.position, new Vector3(0,0,-1), out hitInfo, 100, 1 << 25)){
			boxSprite.myTransform.parent = hitInfo.transform;
			boxShadow.myTransform.parent = hitInfo.transform;
		}
	}
}
