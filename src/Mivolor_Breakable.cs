/*
 * Keeps a breakable floor tile in three states. RoundCheck marks the tile stood on once anything
 * in movableObjects lies above it, and flags a break once a stood-on tile is left empty. The break
 * itself waits for the parameterless SetState call, which disables the collider and drops the
 * sprite.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mivolor_Breakable : MonoBehaviour {
	public LayerMask movableObjects;
	public SN_2dSprite mySprite;
	//0 whole, 1 stood on, 2 broken
	public int state;
	Transform myCollider;
	Vector2 myPosition;
	bool shouldBreak;
	public virtual void Initiate(){
		myCollider = mySprite.physicBody;
		myPosition = mySprite.position2d;
	}
	public virtual void RoundCheck(){
		if(state == 2)return;
		if(Physics.Raycast(myCollider.position, new Vector3(0,0,-1), 100, movableObjects)){
			if(state == 0)SetState(1);
		}
		else if(state == 1)shouldBreak = true;
	}
	public virtual void SetState(){
		if(shouldBreak)SetState(2);
	}
	public virtual void SetState(int s){
		state = s;
		shouldBreak = false;
		myCollider.active = s != 2;
		mySprite.StopMoveFromTo();
		mySprite.Position2D(myPosition);
		if(s == 1)mySprite.MoveFromTo(myPosition + new Vector2(0,1), myPosition - new Vector2(0,1), 0.04f, -1, true, true);
		else if(s == 2)mySprite.MoveFromTo(myPosition, myPosition + new Vector2(0,-400), 0.4f, 0, false, true, 1);
	}
}
