/*
 * When a collider enters the trigger, moves that object out to (1000,1000,1000), shrinks this
 * sprite to 70% over 0.5 seconds, and starts the main menu's Back coroutine.
 */
using UnityEngine;

[System.Serializable]
public class Mivolor_BackButton : MonoBehaviour {
	
	public BoxCollider myCollider;
	public SN_2dSprite mySprite;
	
	public void OnTriggerEnter(Collider other){
		other.transform.position = new Vector3(1000,1000,1000);
		mySprite.ScaleFromTo(new Vector2(mySprite.myTransform.localScale.x,mySprite.myTransform.localScale.z),
			new Vector2(mySprite.myTransform.localScale.x*0.7f, mySprite.myTransform.localScale.z*0.7f),
			0.5f, false);
		Mivolor_MainMenuAnim.instance.StartCoroutine_Auto(Mivolor_MainMenuAnim.instance.Back());
		
	}
}
