/*
 * Keeps a fixed pool of effect sprites and plays short effects on them. Start creates eight pooled
 * sprites, or three on an old device, and marks each slot free. FX and ParticleFX claim the first
 * free slot and start PlayFX, which places, scales and animates the sprite by effect code. PlayFX
 * then starts FreeFX, which waits and returns the slot to the pool through ResetFX. When every
 * slot is busy, the request is dropped.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mivolor_FXManager : MonoBehaviour
{	
//SINGLETON
[System.NonSerialized]
	public static Mivolor_FXManager	instance;

	/// <summary>
	/// Pool size. FX and ParticleFX need Start to have run, because the arrays are created there.
	/// </summary>
	int maxNumberFx;
	SN_2dSprite[]	fxSlots;
	/// <summary>
	/// True means the slot is free; a search clears it and FreeFX sets it again.
	/// </summary>
	bool[]	fxSlotsBool;

    /// <summary>
    /// These are scratch fields reused by every slot search, so their values carry no meaning
    /// between calls.
    /// </summary>
    int thisInt;
    int otherInt;
    bool thisBool;
	float twinSpeed;
	
	//FX TYPES
	int goLeft			= 1;
	int goRight			= 2;
	int goUp			= 3;
	int goDown			= 4;
	int puff			= 5;
	
	//AWAKE
	public virtual void Awake ()
	{	
		instance		= this;
	}
	
	public virtual void Start ()
	{
		// Every effect duration is a multiple of this value.
		twinSpeed			= 2;
		
        //CREATE SPRITES
		if(Mivolor_Client.instance.oldDevice == false)
			maxNumberFx = 8;
		else
			maxNumberFx = 3;
		
		fxSlotsBool		= new bool[maxNumberFx];
		fxSlots			= new SN_2dSprite[maxNumberFx];
        for (thisInt = 0; thisInt < maxNumberFx; thisInt++)
        {
			// Each sprite is parked at (1000,1000) with zero scale, so it stays unseen until
			// PlayFX uses it; ResetFX returns it to this state.
			fxSlots[thisInt]		= SN_2dEngine.instance.CreateSprite(new Vector2(1000, 1000), 0, 0, 2 , false);
			fxSlots[thisInt].Scale2D(0,0);
			fxSlots[thisInt].name	= "FX" +thisInt;
			fxSlotsBool[thisInt]	= true;
        }
	}

    public virtual void FX(int i, Vector2 where, int l) 
    {
        //-- set fxSlot free
        thisInt = 0;
        otherInt = 0;
        thisBool = false;
        // On a free slot, the index goes to otherInt, the slot is marked busy, and thisInt jumps
        // to 9999 so the increment ends the loop at 10000. With no free slot, thisInt stops at
        // maxNumberFx.
        while (thisInt < maxNumberFx)
        {
            thisBool = fxSlotsBool[thisInt];
            if (thisBool == true)
            {
                otherInt = thisInt;
                thisInt = 9999;
                fxSlotsBool[otherInt] = false;
            }
            thisInt++;
        }
        // With 8 slots, claiming slot 2 leaves thisInt at 10000 and otherInt at 2; a full pool
        // leaves thisInt at 8, and nothing plays.
        if (thisInt > 9999)  StartCoroutine_Auto( PlayFX (fxSlots[otherInt],i,where,l,otherInt));
    }

    /// <summary>
    /// Uses the same search and call as FX, so both draw on one pool.
    /// </summary>
    public virtual void ParticleFX(int i, Vector2 where, int l)
    {
        //-- set fxSlot free
        thisInt = 0;
        otherInt = 0;
        thisBool = false;
        while (thisInt < maxNumberFx)
        {
            thisBool = fxSlotsBool[thisInt];
            if (thisBool == true)
            {
                otherInt = thisInt;
                thisInt = 9999;
                fxSlotsBool[otherInt] = false;
            }
            thisInt++;
        }
        if (thisInt > 9999)  StartCoroutine_Auto( PlayFX (fxSlots[otherInt],i,where,l,otherInt));
    }

    /// <summary>
    /// Resets the sprite to where, layer l and full scale, then applies code i. Codes 1 to 5 match
    /// the fields above, and 6 and 7 are delayed puffs.
    /// </summary>
    public virtual IEnumerator PlayFX(SN_2dSprite thisSprite,int i,Vector2 where,int l,int thisSlot)
    {
        thisSprite.Position2D(where);
        thisSprite.ChangeLayer(l);
        thisSprite.ScalePercent(1,1);
        
        //-- left
        if(i == goLeft)
        {
            // Starts offset by (-10,5) and moves by 15 to 24 on x, because the integer
            // Random.Range excludes its upper bound.
            thisSprite.Position2D(thisSprite.position2d + new Vector2(-10,5));
            thisSprite.ChangeLayer(l - 0.5f);
            thisSprite.ScalePercent(Random.Range(0.5f,0.8f), Random.Range(0.5f,0.8f));
            thisSprite.StartAnimation(296, 305, twinSpeed * 2, 0, true);
            thisSprite.MoveFromTo(thisSprite.position2d ,thisSprite.position2d + new Vector2(Random.Range(15,25),0), twinSpeed*2 , 0, false, true);
            // The slot frees after (int)(2*2) = 4 seconds, matching the move length.
            StartCoroutine_Auto( FreeFX (thisSlot,(int)(twinSpeed * 2)));
        }
        //-- right
        else if(i == goRight)
        {
            thisSprite.Position2D(thisSprite.position2d + new Vector2(10,5));
            thisSprite.ChangeLayer(l - 0.5f);
            // ResetFX undoes this flip so the next user of the slot is not mirrored.
            thisSprite.Flip(true,false);
            thisSprite.ScalePercent(Random.Range(0.5f,0.8f), Random.Range(0.5f,0.8f));
            thisSprite.StartAnimation(296, 305, twinSpeed * 2, 0, true);
            thisSprite.MoveFromTo(thisSprite.position2d ,thisSprite.position2d + new Vector2(-Random.Range(15,25),0), twinSpeed*2 , 0, false, true);
            StartCoroutine_Auto( FreeFX (thisSlot,(int)(twinSpeed * 2)));
        }
        //-- up
        else if(i == goUp)
        {
            thisSprite.ChangeLayer(l - 0.5f);
            // Has no move, only an animation, and frees after (int)(2*1.5) = 3 seconds.
            thisSprite.ScalePercent(Random.Range(0.4f,1.0f), Random.Range(0.2f,0.4f));
            thisSprite.StartAnimation(306, 312, twinSpeed * 1.4f, 0, true);
            StartCoroutine_Auto( FreeFX (thisSlot,(int)(twinSpeed * 1.5f)));
        }
        //-- down
        else if(i == goDown)
        {
            // Starts 5 below where on y and moves by 5 to 9 on y.
            thisSprite.Position2D(thisSprite.position2d + new Vector2(0,-5));
            thisSprite.ChangeLayer(l - 0.5f);
            thisSprite.ScalePercent(Random.Range(0.3f,1.0f), Random.Range(0.3f,0.6f));
            thisSprite.StartAnimation(296, 305, twinSpeed * 2 , 0, true);
            thisSprite.MoveFromTo(thisSprite.position2d ,thisSprite.position2d + new Vector2(0,Random.Range(5,10)), twinSpeed*2 , 0, false, true);
            StartCoroutine_Auto( FreeFX (thisSlot,(int)(twinSpeed * 2)));
        }
        //-- puff
        else if(i == puff)
        {
            thisSprite.Position2D(thisSprite.position2d + new Vector2(0,-8));
            // The puffs use l + 0.5 where the other codes use l - 0.5.
            thisSprite.ChangeLayer(l + 0.5f);
            thisSprite.ScalePercent(0.8f, 0.8f);
            thisSprite.StartAnimation(307, 312, twinSpeed * 1.3f, 0, true);
            thisSprite.MoveFromTo(thisSprite.position2d ,thisSprite.position2d + new Vector2(0,25), twinSpeed * 1.4f, 0, false, true);
            // (int)(2*1.8) truncates 3.6 to 3 seconds, while the move lasts 2*1.4 = 2.8 seconds.
            StartCoroutine_Auto( FreeFX (thisSlot,(int)(twinSpeed * 1.8f)));
        }
        //-- puff force
        else if(i == 6)
            {
            float timeCounter = 0;
            // Waits 2.5 seconds of frame time before a puff like code 5. The free timer starts
            // only after the wait, so the slot stays busy about 5.5 seconds.
            while(timeCounter < 2.5f)
            {
                yield return null;
                timeCounter	+= Time.deltaTime;
            }
            thisSprite.Position2D(thisSprite.position2d + new Vector2(0,-8));
            thisSprite.ChangeLayer(l + 0.5f);
            thisSprite.ScalePercent(1, 1);
            thisSprite.StartAnimation(307, 312, twinSpeed * 0.8f, 0, true);
            thisSprite.MoveFromTo(thisSprite.position2d ,thisSprite.position2d + new Vector2(0,25), twinSpeed * 1.4f, 0, false, true);
            StartCoroutine_Auto( FreeFX (thisSlot,(int)(twinSpeed * 1.8f)));
        }
        else if(i == 7)
        {
            float timeCounter = 0;
            // Same as code 6, with a wait of 0.9 seconds.
            while(timeCounter < 0.9f)
            {
                yield return null;
                timeCounter	+= Time.deltaTime;
            }
            thisSprite.Position2D(thisSprite.position2d + new Vector2(0,-8));
            thisSprite.ChangeLayer(l + 0.5f);
            thisSprite.ScalePercent(1, 1);
            thisSprite.StartAnimation(307, 312, twinSpeed * 0.8f, 0, true);
            thisSprite.MoveFromTo(thisSprite.position2d ,thisSprite.position2d + new Vector2(0,25), twinSpeed * 1.4f, 0, false, true);
            StartCoroutine_Auto( FreeFX (thisSlot,(int)(twinSpeed * 1.8f)));
        }
    }
	
	/// <summary>
	/// Waits timer seconds of scaled frame time; with a timer of 0 it frees at once.
	/// </summary>
	public virtual IEnumerator FreeFX(int i,int timer) 
	{
		float timeCounter = 0;
		while(timeCounter < timer)
		{
			yield return null;
			timeCounter	+= Time.deltaTime;
		}
		
		fxSlotsBool[i]		= true;
		ResetFX(i);
	}
	
	/// <summary>
	/// Clears the flip, zeroes the scale and parks the sprite at (1000,1000), as Start left it.
	/// </summary>
	public virtual void ResetFX(int i) 
	{
		fxSlots[i].Flip(false,false);
		fxSlots[i].ScalePercent(0,0);
		fxSlots[i].Position2D(1000,1000);
	}
	
	//MAIN
	public virtual void Main ()
	{
	}	
}
