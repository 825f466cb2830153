/*
 * Shows an atlas sprite and steps its tile with the held arrow keys, at most once per second.
 */
using UnityEngine;

[System.Serializable]
public class SN_2dAtlasPlayer : MonoBehaviour {

	private SN_2dSprite mySprite;
	
	private float tiltCount;
	private float tiltTimer = 1;
	
	public int tileStart;
	
	public virtual void  Start (){
		mySprite = SN_2dEngine.instance.CreateSprite(new Vector2(240.0f,160.0f),0,tileStart,1.0f,true);
	}
	
	public virtual void  Update (){
		if(tiltCount<=tiltTimer){
			tiltCount += Time.deltaTime;
		}
		else{
			if(Input.GetKey(KeyCode.RightArrow)){
				NextTile(mySprite.currentTile+1);
			}
			else if(Input.GetKey(KeyCode.LeftArrow)){
				NextTile(mySprite.currentTile-1);
			}
		}
	}
	
	public virtual void  NextTile (int i){
		// Only non-negative indices for which the engine returns a Rect change the tile; the delay
		// restarts either way.
		if(i >= 0 && SN_2dEngine.instance.ReturnRect(mySprite.myAtlas, i) is Rect) mySprite.SetTile(i);	//only the atlas's frames
		tiltCount = 0;
	}
}
