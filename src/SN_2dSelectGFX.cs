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
		int i;
		i = default(int);
		bool useRetina = Mivolor_Client.instance.retina;
		if (useRetina)
		{
			for(int index=0; (index<materialHolders.Length); index++)
			{
				i = index;
				bool hasHolder = materialHolders[i] != null;
				if (hasHolder)
				{
					thisName = materialHolders[i].sharedMaterial.name;
					TextureLookUp("GFX/Retina/");
					bool hasTexture = theTexture != null;
					if (hasTexture)
					{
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
			for(int index=0; (index<materialHolders.Length); index++)
			{
				i = index;
				bool hasHolder = materialHolders[i] != null;
				if (hasHolder)
				{
					thisName = materialHolders[i].sharedMaterial.name;
					TextureLookUp("GFX/");
					materialHolders[i].sharedMaterial.mainTexture = theTexture;
				}
			}
		}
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
