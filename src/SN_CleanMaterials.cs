/*
 * On Start, sets the main texture of every listed material to null.
 */
using UnityEngine;
[System.Serializable]
public class SN_CleanMaterials : MonoBehaviour
{
	public Material[] myMaterials;
	
	public virtual void Start ()
	{
	for (int c=0; c < myMaterials.Length; c++) myMaterials[c].mainTexture=null;
	}
}
