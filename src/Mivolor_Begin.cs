/*
 * Runs once at startup as a coroutine that sets the client's retina flag, waits ten seconds,
 * enables multiplayer and authenticates the local player, and waits five more seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mivolor_Begin : MonoBehaviour {

	public bool editor = false;
	public bool retina = false;
	public float timeCounter = 0;
	
	public IEnumerator Start () {
		
		if (retina) Mivolor_Client.instance.retina = true;
		
		//This is to delay authentication so it works on iPhoneOS
		timeCounter = 0;
		while (timeCounter < 10){
			yield return null;
			timeCounter += Time.deltaTime;
		}
		
		Mivolor_Client.instance.crystal.ActivateCrystalSetting(CrystalUnityBasic.CrystalSetting.MULTIPLAYER,"YES");
		Mivolor_Client.instance.crystal.AuthenticateLocalPlayer();
		
		
		//This is to wait for authentication
		timeCounter = 0;
		while (timeCounter < 5){
			yield return null;
			timeCounter += Time.deltaTime;
		}
		
		//alle Playersettings auswerten
		
		
		if (PlayerPrefs.GetInt("MusicPlaying") == 1){
			// Only stored values 0 and 1 change iPodPlaying; a missing key reads as 0.
			Mivolor_Client.instance.iPodPlaying = true;
		}
		else if (PlayerPrefs.GetInt("MusicPlaying") == 0){
			Mivolor_Client.instance.iPodPlaying = false;
		}
		
		// Runs only after both waits, so the menu loads about fifteen seconds in.
		Application.LoadLevel("Mivolor_MainMenu");
	}
}
