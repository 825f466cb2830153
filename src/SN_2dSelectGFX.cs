/*
 * On Awake, gives each listed renderer's shared material a Resources texture named after that
 * material, then removes this component. When the client reports retina it tries GFX/Retina/ first
 * and falls back to GFX/. TextureLookUp leaves its result in theTexture, which Awake reads
 * straight after each call.
 */
using UnityEngine;

[System.Serializable]
public class SN_2dSelectGFX : MonoBehaviour
{

	public Renderer[] materialHolders;
	public string retinaFolder;
	public bool leaveCopy;
	public Texture2D theTexture;
	public TextAsset thisText;
	public string thisName;
	public AssetBundle thisAsset;
	

	
	public virtual void Awake()
	{
		if (Mivolor_Client.instance.retina)
		{
			for(int i=0; i<materialHolders.Length; i++)
			{
				if (materialHolders[i] != null)
				{
					thisName = materialHolders[i].sharedMaterial.name;
					TextureLookUp("GFX/Retina/");
					if (theTexture != null)
					{
						// Setting sharedMaterial changes every renderer that uses this material.
						materialHolders[i].sharedMaterial.mainTexture = theTexture;
					}
					else
					{
						TextureLookUp("GFX/");
						materialHolders[i].sharedMaterial.mainTexture = theTexture;
					}
				}
			}
		}
		else
		{
			for(int i=0; i<materialHolders.Length; i++)
			{
				if (materialHolders[i] != null)
				{
					thisName = materialHolders[i].sharedMaterial.name;
					TextureLookUp("GFX/");
					materialHolders[i].sharedMaterial.mainTexture = theTexture;
				}
			}
		}
		// Destroys only this component, not its GameObject, so the swap runs once.
		GameObject.Destroy(this);
	}
	
	public virtual void TextureLookUp(string s)
	{
		theTexture = (Texture2D)Resources.Load(s + thisName);
	}
	
	public virtual void Main()
	{
	}
	
}
