/*
 * Opens and closes an empty GL triangle batch after each camera render.
 */
using UnityEngine;

[System.Serializable]
public class SN_2dCamera : MonoBehaviour {

	public virtual void OnPostRender()
	{
		GL.Begin(GL.TRIANGLES);
		GL.LoadPixelMatrix();
		GL.End();
	}

	public virtual void Main ()
	{
	
	}

	
}
