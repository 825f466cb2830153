using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mivolor_Ghost : MonoBehaviour {
	public SN_2dSprite mySprite;
	public Collider myCollider;
	//solid: holds now; shown: what this move turns it to
	bool solid;
	bool shown;
	bool flipped;
	Vector2 mySize;
	public virtual void Initiate(){
		mySize = mySprite.scale2d;
		Restart();
	}
	//false when it is about to go
	public virtual bool AppearDisappear(){
		return !(solid && shown);
	}
	public virtual void ArtRound(){
		if(shown != solid)return;
		shown = !solid;
		if(shown)mySprite.ScaleFromTo(new Vector2(0,0), mySize, Mivolor_TwinController.instance.twinSpeed, true);
		else mySprite.ScaleFromTo(mySize, new Vector2(0,0), Mivolor_TwinController.instance.twinSpeed, true);
	}
	//look-ahead: the first call shows the state after this move, the second puts it back
	public virtual void Flip(){
		flipped = !flipped;
		myCollider.enabled = flipped ? shown : solid;
	}
	public virtual void RoundCheck(){
		solid = shown;
		myCollider.enabled = solid;
	}
	public virtual void FlipUndo(){
		Set(!solid);
	}
	public virtual void FlipUndo(bool v){
		FlipUndo();
	}
	public virtual void Restart(){
		Set(true);
	}
	void Set(bool s){
		solid = s;
		shown = s;
		myCollider.enabled = s;
		mySprite.StopScaleFromTo();
		if(s)mySprite.Scale2D(mySize.x, mySize.y);
		else mySprite.Scale2D(0, 0);
	}
}
