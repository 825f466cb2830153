/*
 * Sets one named animation's playback speed on wake, and starts the "twactory" clip halfway
 * through its length.
 */
using UnityEngine;

[System.Serializable]
public class BGanimSpeed : MonoBehaviour {
	public string animationName;
	public float animationSpeed;

	public virtual void  Awake (){
		gameObject.animation[animationName].speed = animationSpeed;
		
		switch(animationName){
			case "twactory":
				gameObject.animation[animationName].time = gameObject.animation[animationName].length/2;
			break;
		}
		
	}
	}
