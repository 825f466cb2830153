/*
 * Merges the meshes of this object and all its children into one new mesh on its own filter, each
 * placed by its local-to-world matrix, and deactivates the source objects.
 */
using UnityEngine;

[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]
[System.Serializable]
public class CombineMeshes : MonoBehaviour {

	private float i;
	
	private MeshFilter thisMF;
	
	public virtual void  Start (){
		Component[] meshFilters = gameObject.GetComponentsInChildren(typeof(MeshFilter));
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		
		for(i=0;i<meshFilters.Length;i+=1){
			
			thisMF = (MeshFilter)meshFilters[(int)i];
			combine[(int)i].mesh = thisMF.sharedMesh;
			combine[(int)i].transform = thisMF.transform.localToWorldMatrix;
			
			meshFilters[(int)i].gameObject.active = false;
			
		}
		(transform.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = new Mesh();
		(transform.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh.CombineMeshes(combine);
		// Its own filter is among those found, so the loop switched this object off too.
		transform.gameObject.active = true;
	}
}
