/*
 * In-game button with a cooldown. A trigger hit plays sound 19 and a shrink animation, then waits
 * 1.1 seconds. After that it starts the game controller's coroutine for its id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Mivolor_igButton : MonoBehaviour 
{

    public int buttonId;
    private bool available;
    private float timeCounter;
    public float timeToRestart;
    public SN_2dSprite mySprite;
    public Vector2 mySize;

    public Mivolor_igButton()
    {
          // The default cooldown is one second between accepted hits.
          this.timeToRestart = 1;
          this.available = true;
    }

    public virtual void Start(){
        if(this.mySprite != null)
            this.mySize = new Vector2(this.mySprite.myTransform.localScale.x, this.mySprite.myTransform.localScale.z);
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // A hit at t=0 sets timeCounter to 1.1, so with timeToRestart 1 the next accepted hit
        // comes at t=2.1. When the action fires at about t=1.1, timeCounter is set to that time,
        // which gives the same limit.
        if(Time.time - this.timeCounter >= this.timeToRestart) 
        {
            StartCoroutine_Auto (Action());   
        }
    }
    
    public virtual IEnumerator Action()
    {
            SN_2dAudio.instance.PlaySound(19);

            this.mySprite.ScaleFromTo(new Vector2(this.mySize.x, this.mySize.y), new Vector2(this.mySize.x * 0.8f, this.mySize.y * 0.8f), 1, 0, true, true);
            this.timeCounter = Time.time + 1.1f;
            float waitCounter = 0;
            // Counts game time frame by frame so the shrink animation plays before the action is
            // sent.
            while( waitCounter < 1.1f)
            {
                yield return null;
                waitCounter += Time.deltaTime;
            }
            this.available = false;
            Mivolor_GameGod.instance.StartCoroutine_Auto(Mivolor_GameGod.instance.ButtonActions(this.buttonId));
            this.timeCounter = Time.time;
    }
    
    public virtual void Main(){}
}
