/*
 * Plays numbered clips from the engine's clip list through a pool of AudioSource components added
 * to this object, ten slots or five when the client reports an old device. A PlaySound call checks
 * the sfx switch and the clip's busy flag, claims the first free slot, and starts StartPlaying.
 * StartPlaying sets pitch and volume per clip number, may wait first, plays the clip and starts a
 * release coroutine. That coroutine clears the clip's busy flag and later hands the slot back.
 * Start builds every array, so it must run before any PlaySound call.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SN_2dAudio : MonoBehaviour
{
	AudioSource[] myAudioSources;
	GameObject myListener;
	int maxNumberSources;
	/// <summary>
	/// True marks a free pool slot; indexed the same way as myAudioSources and soundCounters.
	/// </summary>
	bool[] mySourcesBool;
	/// <summary>
	/// Indexed by clip number; while true, a repeat of that clip is refused unless canPlayMultiple
	/// allows it.
	/// </summary>
	bool[] isSoundPlaying;
	bool[] canPlayMultiple;
	/// <summary>
	/// Shared by the Start loop and the slot search in PlaySound; the Start loop relies on its
	/// default of zero.
	/// </summary>
	int thisInt;
	int otherInt;
	bool thisBool;
	/// <summary>
	/// Set in Awake so other scripts can reach the component; the last object to run Awake wins.
	/// </summary>
	[System.NonSerialized]public static SN_2dAudio instance;
	SN_2dEngine uni2d;
	/// <summary>
	/// Seconds elapsed per slot, advanced each frame by the release coroutines.
	/// </summary>
	float[] soundCounters;
	bool sfx;
	bool shouldPlay;
	

	public virtual void Awake()
	{
		instance = this;
	}
	
	public virtual void Start ()
	{
		uni2d = SN_2dEngine.instance;
		myListener = gameObject;
	
		// Read once here, so later changes to the client's setting are not seen by this component.
		sfx = Mivolor_Client.instance.sfx;

		if(Mivolor_Client.instance.oldDevice == false) maxNumberSources = 10;
		else maxNumberSources = 5;

		mySourcesBool = new bool[maxNumberSources];
		myAudioSources = new AudioSource[maxNumberSources];
		soundCounters = new float[maxNumberSources];
		// Sized to the clip list, so theSound must be a valid clip index or these lookups throw.
		isSoundPlaying = new bool[uni2d.audioClips.Length];
		canPlayMultiple = new bool[uni2d.audioClips.Length];
		
		for (; thisInt < maxNumberSources; thisInt++)
		{
			myAudioSources[thisInt] = myListener.AddComponent(typeof(AudioSource)) as AudioSource;
			mySourcesBool[thisInt] = true;
		}
		
		// Only clip 5 may overlap itself; any other clip is dropped while its busy flag is set.
		canPlayMultiple[5] = true;
	}
	
	
	public virtual void PlaySound(int theSound)
	{
		PlaySound(theSound, 0);
	}
	
	public virtual void PlaySoundIndependent(int theSound)
	{
		// Forces sfx on for one call so the sound plays with effects switched off. StartCoroutine
		// runs StartPlaying up to its first yield before returning, so the slot is claimed before
		// the flag goes back to false.
		if(sfx == false)
		{
			sfx = true;
			PlaySound(theSound, 0);
			sfx = false;
		}
		
		else
		{
			PlaySound(theSound, 0);
		}
	}
	
	public virtual void PlaySound(int theSound, int variation)
	{
		if(sfx == true)
		{
			shouldPlay = true;
			if((isSoundPlaying[theSound] == true) && (canPlayMultiple[theSound] == false)) shouldPlay = false;
			if(shouldPlay == true)
			{	
				// Finds the first free slot. A hit claims it and sets thisInt to 9999, which the
				// increment turns into 10000, ending the loop. With no free slot, thisInt stops at
				// maxNumberSources and the sound is dropped.
				thisInt = 0; otherInt = 0; thisBool = false;
				while(thisInt < maxNumberSources)
				{
					thisBool = mySourcesBool[thisInt];
					if(thisBool == true) {otherInt = thisInt; thisInt = 9999;  mySourcesBool[otherInt] = false;}
					thisInt++;
				}
				
				// Example: slots 0 and 1 busy, slot 2 free gives otherInt = 2 and thisInt = 10000,
				// so the clip starts on source 2.
				if(thisInt > 9999) {isSoundPlaying[theSound] = true; StartCoroutine(StartPlaying(theSound, otherInt, variation));}
				
			}
		}
	}
		
		
	/// <summary>
	/// Clips 1, 11 and 12 first wait by summing Time.deltaTime. The waits are 2 s, 0.6 s or 1 s
	/// (variation 1) for clip 11, and 1 s. The slot stays claimed and the busy flag stays set
	/// throughout.
	/// </summary>
	public virtual IEnumerator StartPlaying (int theSound, int i, int variation)
	{
		if(theSound == 0)
		{
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 0.7f;
			myAudioSources[i].pitch = Random.Range(1f, 1.4f);
			myAudioSources[i].Play();
			StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
		}
		
		else if(theSound == 1)
		{
			float timeCounter = 0;
			
			while(timeCounter < 2)
			{
				yield return null;
				timeCounter = timeCounter+Time.deltaTime;
			}
			
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 0.7f;
			myAudioSources[i].pitch = 1f;
			myAudioSources[i].Play();
			StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
		}
		
		else if(theSound == 5)
		{
			// Pitch follows the score's starsPicked: 0 gives 1.5, 1 gives 1.6, and any other value
			// gives 1.7.
			if(Mivolor_Score.instance.starsPicked == 0) myAudioSources[i].pitch = 1.5f;
			else if(Mivolor_Score.instance.starsPicked == 1) myAudioSources[i].pitch = 1.6f;
			else myAudioSources[i].pitch = 1.7f;
			
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 0.5f;
			myAudioSources[i].Play();
			StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
		}
		
		else if(theSound == 6)
		{
			myAudioSources[i].pitch = 0.6f;
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 0.7f;
			myAudioSources[i].Play();
			StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
		}
		
		
		else if(theSound == 4)
		{
			myAudioSources[i].pitch = 1;
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 0.7f;
			myAudioSources[i].Play();
			StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
		}
		
		else if(theSound == 8)
		{
			myAudioSources[i].pitch = 1;
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 1;
			myAudioSources[i].Play();
			StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
		}
		
		else if(theSound == 9)
		{
			myAudioSources[i].pitch = 1;
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 1;
			myAudioSources[i].Play();
			StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
		}
		
		else if(theSound == 10)
		{
			myAudioSources[i].pitch = Random.Range(1.1f, 1.3f);
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 0.35f;
			myAudioSources[i].Play();
			StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
		}
		
		else if(theSound == 11)
		{
			// Variation is read only for clip 11, where it selects the longer wait.
			if(variation == 1)
			{
				float timeCounter = 0;
				
				while(timeCounter < 1)
				{
					yield return null;
					timeCounter = timeCounter+Time.deltaTime;
				}
				
				myAudioSources[i].pitch = Random.Range(1.2f, 1.5f);
				myAudioSources[i].clip = uni2d.audioClips[11];
				myAudioSources[i].volume = 0.8f;
				myAudioSources[i].Play();
				StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
			}
			else 
			{
				float timeCounter = 0;
				
				while(timeCounter < 0.6f)
				{
					yield return null;
					timeCounter = timeCounter+Time.deltaTime;
				}
				
				myAudioSources[i].pitch = Random.Range(1.2f, 1.5f);
				myAudioSources[i].clip = uni2d.audioClips[theSound];
				myAudioSources[i].volume = 0.8f;
				myAudioSources[i].Play();
				StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
			}
		}
		
		else if(theSound == 12)
		{
			float timeCounter = 0;
			
			while(timeCounter < 1)
			{
				yield return null;
				timeCounter = timeCounter+Time.deltaTime;
			}
			
			myAudioSources[i].pitch = 1.4f;
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 1f;
			myAudioSources[i].Play();
			StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
		}
		
		else if(theSound == 14)
		{
			myAudioSources[i].pitch = Random.Range(1, 1.7f);
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 0.75f;
			myAudioSources[i].Play();
			StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
		}
		
		else if(theSound == 15)
		{
			myAudioSources[i].pitch = 1;
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 0.5f;
			myAudioSources[i].Play();
			// Clip 15 is released by FreeSourceSCORE, so its busy flag stays set until its slot is
			// freed.
			StartCoroutine(FreeSourceSCORE(theSound, i, myAudioSources[i].clip.length));
		}
		
		else if(theSound == 17)
		{
			myAudioSources[i].pitch = 1.5f;
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 0.6f;
			myAudioSources[i].Play();
			StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
		}
		
		else if(theSound == 18)
		{
			myAudioSources[i].pitch = Random.Range(0.7f, 0.9f);
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 0.2f;
			myAudioSources[i].Play();
			StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
		}
		
		else if(theSound == 19)
		{
			myAudioSources[i].pitch = 1;
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 0.6f;
			myAudioSources[i].Play();
			StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
		}
		
		else 
		{
			myAudioSources[i].pitch = 1;
			myAudioSources[i].clip = uni2d.audioClips[theSound];
			myAudioSources[i].volume = 1;
			myAudioSources[i].Play();
			StartCoroutine(FreeSource(theSound, i, myAudioSources[i].clip.length));
		}
		
		
	}
	
	
	/// <summary>
	/// The busy flag clears once the counter passes the clip length, but the slot is freed only at
	/// 5.7 times that length. Example: a 2 s clip can play again after 2 s, and its slot returns
	/// after 11.4 s.
	/// </summary>
	public virtual IEnumerator FreeSource (int theSound, int i, float soundLength)
	{
		soundCounters[i] = 0;
		
		while(soundCounters[i] < soundLength*5.7f)
		{
			// Checked before each yield, so the flag clears on the first frame past the clip
			// length.
			if((isSoundPlaying[theSound] == true) && (soundCounters[i] > soundLength)) isSoundPlaying[theSound] = false;
			yield return null;
			soundCounters[i] = soundCounters[i]+Time.deltaTime;
		}
		mySourcesBool[i] = true;
	}
	
	/// <summary>
	/// Busy flag and slot are both released at four times the clip length; a 1.5 s clip holds both
	/// for 6 s.
	/// </summary>
	public virtual IEnumerator FreeSourceSCORE (int theSound, int i, float soundLength)
	{
		soundCounters[i] = 0;
		
		while(soundCounters[i] < soundLength*4)
		{
			yield return null;
			soundCounters[i] = soundCounters[i]+Time.deltaTime;
		}
		isSoundPlaying[theSound] = false;
		mySourcesBool[i] = true;
	}
	
	
	public virtual void ResetFX (int i)
	{
		
	}
	
	
	public virtual void Main ()
	{
	
	}
	
}
