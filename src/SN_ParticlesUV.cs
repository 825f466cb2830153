/*
 * In Awake, converts a pixel offset and size into UV units of the material's main texture; e.g. an
 * x offset of 64 on a 256-wide texture gives 0.25.
 */
using UnityEngine;
[System.Serializable]
public class SN_ParticlesUV : MonoBehaviour
{
	public Vector2 offsetUV;
	public Vector2 scaleUV;
	
	public virtual void Awake ()
	{
	renderer.material.mainTextureOffset=new Vector2(offsetUV.x/renderer.material.mainTexture.width,offsetUV.y/renderer.material.mainTexture.height);
	renderer.material.mainTextureScale=new Vector2(scaleUV.x/renderer.material.mainTexture.width,scaleUV.y/renderer.material.mainTexture.height);
	
	}
}
