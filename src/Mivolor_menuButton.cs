/*
 * Main-menu button: a trigger hit moves the touching collider away, can shrink the sprite, and
 * starts the menu controller's coroutine for this button's id.
 */
using UnityEngine;

[System.Serializable]
public class Mivolor_menuButton : MonoBehaviour 
{

    public int buttonId;
    public bool clickAnimation;
    public BoxCollider myCollider;
    public SN_2dSprite mySprite;
    public Vector2 mySize;

    public virtual void Start(){
        if(this.mySprite != null)
            this.mySize = new Vector2(this.mySprite.myTransform.localScale.x, this.mySprite.myTransform.localScale.z);
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        other.transform.position = new Vector3(1000, 1000, 1000);
        if(clickAnimation) this.mySprite.ScaleFromTo(new Vector2(this.mySize.x, this.mySize.y), new Vector2(this.mySize.x * 0.8f, this.mySize.y * 0.8f), 1, 0, true, true);
        // The coroutine runs on the menu controller, so disabling this button does not stop it.
        Mivolor_MainMenuAnim.instance.StartCoroutine_Auto(Mivolor_MainMenuAnim.instance.ButtonActions( this.buttonId));
    }
    
    public virtual void Main(){}
}
