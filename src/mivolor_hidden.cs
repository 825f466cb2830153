/*
 * Hidden trigger that is active while teamBuild is set. With testWorld it selects theme 1 and pack
 * 0 and moves to the tutorial scene. Otherwise it selects theme 1 and pack 1, unlocks everything,
 * and loads the level editor.
 */
using UnityEngine;

[System.Serializable]
public class mivolor_hidden : MonoBehaviour 
{
    public BoxCollider myCollider;
    public bool testWorld;
    public bool mySwitch;
    private float timeCounter;

    private bool teamBuild;

    public mivolor_hidden (){
        // The class sets teamBuild only here, always to true.
        teamBuild = true;
    }

    public virtual void OnTriggerEnter(Collider other){
        if(teamBuild) {
            if(testWorld) {
                Mivolor_Client.instance.currentTheme = 1;
                Mivolor_Client.instance.ChangePack(0);
                Mivolor_Client.instance.NextScene("Mivolor_Tutorial");
                
            }
            else {
                Mivolor_Client.instance.currentTheme = 1;
                Mivolor_Client.instance.ChangePack(1);
                Mivolor_Client.instance.UnlockEverything();
                Application.LoadLevel("Mivolor_LevelEditor");              
            }
        }
    }
    
    public virtual void Main(){}
}
