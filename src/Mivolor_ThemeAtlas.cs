/*
 * Loads the texture for the client's current theme, named after the shared material plus the theme
 * number, and puts it on the shared material, then removes this component. Retina clients fall
 * back to the standard folder, while others get no texture when the file is missing.
 */
using UnityEngine;
using System;

[Serializable]
public class Mivolor_ThemeAtlas : MonoBehaviour{
	
	public Renderer materialHolder;
	public Texture2D thisTexture;
	public int thisTheme;

	public virtual void ChangeTheme () {
		
		thisTheme = Mivolor_Client.instance.currentTheme;
		
		// Theme 4 reuses theme 1's textures.
		if (thisTheme == 4) thisTheme = 1;
		
		string tmpString = materialHolder.sharedMaterial.name;
		
		if (Mivolor_Client.instance.retina){
			
			thisTexture = (Texture2D) Resources.Load("GFX/ThemeAtlas/Retina/" + tmpString + thisTheme );
			
			if (thisTexture != null)
				materialHolder.sharedMaterial.mainTexture = thisTexture;
			else		
				materialHolder.sharedMaterial.mainTexture = (Texture) Resources.Load("GFX/ThemeAtlas/" + tmpString + thisTheme );
		}
		else{
			
			thisTexture = (Texture2D) Resources.Load("GFX/ThemeAtlas/" + tmpString + thisTheme );
			
			if (thisTexture != null)
				materialHolder.sharedMaterial.mainTexture = thisTexture;
			else
				materialHolder.sharedMaterial.mainTexture = null;
			
		}
		
		Destroy(this);
	}
	
	

	public virtual void Main () {}
}
