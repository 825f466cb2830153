/*
 * In Awake, gives each game material the texture of the retina material at the same index, then
 * loads the retina start scene.
 */
using UnityEngine;

[System.Serializable]
public class SN_SwitchToRetina : MonoBehaviour
{
	public Material[] gameMaterials;
	public Material[] retinaTextures;
    
	public virtual void Awake ()
	{
	int i=0;
	for(;i<gameMaterials.Length;i++) gameMaterials[i].mainTexture=retinaTextures[i].mainTexture;
	
	 Application.LoadLevel("Mivolor_Begin_retina");
	}
}
