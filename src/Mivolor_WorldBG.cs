/*
 * Sets up a world background that persists across scene loads. It scales itself on iPad, freezes
 * or plays its animation depending on the device, and applies the client's music settings. It then
 * hands its transform and music to the client and removes only this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Mivolor_WorldBG : MonoBehaviour 
{

    public AudioSource myMusic;
    public MeshRenderer thisRenderer;
    public GameObject animationGO;

    public virtual void Awake()
    {
        DontDestroyOnLoad (this.gameObject);
        // Old devices get a still background, and other devices play the animation.
        if(Mivolor_Client.instance.oldDevice) animationGO.animation.Stop();
        else animationGO.animation.Play();
    }

    // Use this for initialization
    public virtual IEnumerator Start() 
    {
        if(Mivolor_Client.instance.iPad){

            // On iPad the "Twactory" background scales to 1.1 on both axes and moves down 10
            // units. Every other background stretches more vertically (1.2) than horizontally
            // (1.125).
            if(this.gameObject.name == "Twactory"){
                this.transform.localScale = new Vector3(1.1f, 1.1f, this.transform.localScale.z);
                this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y -10, this.transform.position.z);
            }
            else{
                this.transform.localScale = new Vector3(1.125f, 1.2f, this.transform.localScale.z);
            }
        }

        if(this.gameObject.name == "Twopical"){
            Mivolor_Client.instance.SaveRenderer(this.thisRenderer);
        }
        else if(this.gameObject.name == "Twacula")
        {
            if(Mivolor_Client.instance.oldDevice) {
                // Seeks to the clip's midpoint, plays for one frame so the pose is applied, then
                // stops, leaving a frozen mid-animation frame.
                this.animationGO.animation[this.animationGO.animation.clip.name].time = this.animationGO.animation[this.animationGO.animation.clip.name].length / 2;
                this.animationGO.animation.Play();
                yield return null;
                this.animationGO.animation.Stop();
            }
        }
        else if(this.gameObject.name == "Twactory")
        {
            if(Mivolor_Client.instance.oldDevice) {
                this.animationGO.animation[this.animationGO.animation.clip.name].time = this.animationGO.animation[this.animationGO.animation.clip.name].length / 2;
                this.animationGO.animation.Play();
                yield return null;
                this.animationGO.animation.Stop();
            }
        }
        

        // Clearing the clip keeps the source silent when music is off.
        if(!Mivolor_Client.instance.music) {myMusic.clip = null;}

        if(Mivolor_Client.instance.iPodPlaying){
            myMusic.Stop();
        }

        Mivolor_Client.instance.WorldBG( this.transform, this.myMusic );
        // The GameObject survives, kept alive across scenes by DontDestroyOnLoad.
        Destroy(this);
    }
    
    public virtual void Main(){}
}
