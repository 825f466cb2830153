/*
 * Plays the sound numbered soundToPlay, set in the Inspector, through the shared SN_2dAudio
 * instance.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class Mivolor_PlaySound : MonoBehaviour
{
	public int soundToPlay ;
	public Mivolor_PlaySound() {}
	public virtual void PlaySound ()
	{
		SN_2dAudio.instance.PlaySound(soundToPlay);
	}
}
