/*
 * Picks the start scene by screen height, loading the retina one above 320 pixels; Awake does this
 * unless the protection flag is set.
 */
using UnityEngine;

[System.Serializable]
public class SN_RetinaOrNot : MonoBehaviour {
public bool retina;
public bool antonioProtected;

	public virtual void Awake ()
	{
	if(!antonioProtected) Run();
	}
	
	public virtual void Run()
	{
		if(Screen.height>320) Application.LoadLevel("Mivolor_Begin_retina");
		else Application.LoadLevel("Mivolor_Begin");
	}
}
