/*
 * ReportEnd starts the menu controller's CheckForFingers coroutine on that controller.
 */
using UnityEngine;

[System.Serializable]
public class Mivolor_menuTransition : MonoBehaviour 
{

    public virtual void ReportEnd(){
        Mivolor_MainMenuAnim.instance.StartCoroutine_Auto(Mivolor_MainMenuAnim.instance.CheckForFingers());
    }
    
    public virtual void Main(){}
}
