/*
 * Shows and hides one dark overlay object. Awake publishes the component as a static instance,
 * Reveal plays a fade-in animation, ForceReveal skips the animation and sets a fixed alpha, and
 * Hide stops any animation and deactivates it.
 */
using UnityEngine;

[System.Serializable]
public class Mivolor_DarkLayer : MonoBehaviour 
{
[System.NonSerialized]
	public static Mivolor_DarkLayer	instance;
	public GameObject	myGo;
	public MeshRenderer	myRenderer;
	
	//AWAKE
	public virtual void Awake ()
	{	
		instance = this;
	}
	
	//INITIATE
	public virtual void Reveal ()
	{
		myGo.active		= true;
		myGo.animation.Play("blackFadeIn");
	}

	public virtual void ForceReveal ()
	{
		myGo.active		= true;
		myRenderer.enabled = true;
		// The animation is stopped first so that it cannot overwrite the alpha set below.
		myGo.animation.Stop();
		Color layerColor	= myRenderer.material.color;
		// 171 of 255 gives an alpha of about 0.67.
		layerColor.a	= 171f / 255f;
		myRenderer.material.color	= layerColor;
	}
	
	//HIDE
	public virtual void Hide ()
	{
		myGo.animation.Stop();
		myGo.active		= false;
	}

	//MAIN
	public virtual void Main ()
	{
	}
}
