using UnityEngine;

[System.Serializable]
public class SN_2dEngine : MonoBehaviour {

	//THEMES
    public Mivolor_ThemeAtlas[] themeAtlas;

	public int maxAnimatedSprites;
	public int maxButtonSprites;
	public Material[] myAtlases;					//collection of our spritesheets
	public Material[] myFonts;						//collection of our fonts
	public Shader sceneShader;
	
	public AudioClip[] audioClips;
	public Camera referenceCamera;
	public float sizeCalcVect;
	
	//MASTER REFERENCES
	[System.NonSerialized]
	public static SN_2dEngine instance;				//just an instance of SN_2dEngine
	public int maxSlotSprites;

	//PRIVATE REFERENCES
	SN_2dFont snText;				//just a reference to a text
	SN_2dSpriteFont snFsprite;				//just a reference to a font sprite
	SN_2dSprite snSprite;				//just a reference to a sprite
	SN_2dSpriteButton snSpriteButton;	//just a reference to a button

	Rect atlasRect;						//just a reference to a rect
	
	public Material[] sceneMaterials;						//just a new material collection
	int numberOfAtlas;					//number of Atlases inside the Engine
	GameObject thisInstance;			//just a reference to a Game Object for the instance method
	SN_2dAtlasRectList[] myAtlasRects;	// just an empty AtlasRectList
	int spriteCounter;					//just a counter for sprites
	SN_2dFontRectList[] myFontRects;	// just an empty FontRectList
	int counter;						//just a counter
	/// <summary>
	/// Maps a material index to a rect list index. 99 means no rect data, so the sprite uses the
	/// whole texture as a static sprite.
	/// </summary>
	int[] atlasToRectList;

	//SHAKE
	private Camera cam ;
	private Transform camTransform ;
	private bool cameraShaking;
	private Vector3 camPosition;
	private Vector3 shakeDirection;
	private float shakingDistance;
	private float shakingSpeed;
	private Vector3 thisShake;

	//COMBINE
	SkinnedMeshRenderer combinedSprites;					//just a reference for the combined mesh
	Transform[] childrenTransforms;

	// private yahoooooos
	private float thisDeltaTime;
	private int thisInt;
	private int otherInt;
	private GameObject thisGO;

	//just the awake method
    public virtual void	Awake () {
        counter = 0;
        // Themes are applied before anything below reads myAtlases or myFonts.
        while (counter < themeAtlas.Length)
        {
            if (themeAtlas[counter] != null) themeAtlas[counter].ChangeTheme();
            counter++;
        }

 		// get an instance to this engine
		instance = this;

		//Just when something went wrong
		if(instance == null) {

			Debug.Log("Could not locate an AManager object.You have to have exactly one AManager in the scene.");

		}

		//NAME IT HARD!
		gameObject.name = "SN_2dEngine";
		
		//defaults
		cam = Camera.main;
		
		// Sprites and buttons created without their own camera use this one.
		if(referenceCamera == null) {
			referenceCamera = cam;
		}
		
		// get how many atlases my engine has
		numberOfAtlas = myAtlases.Length;
		int numberOfFonts = myFonts.Length;
		
		//prepare the atlas rect index links
		atlasToRectList = new int[numberOfAtlas];
		int[] fontToRectList = new int[numberOfFonts];
		
		//prepare the atlas collection renderer
		sceneMaterials = new Material[numberOfAtlas + numberOfFonts];
		counter = 0;
		while(counter < (numberOfAtlas + numberOfFonts)) {
			
			//for the atlases
			if(counter < numberOfAtlas) {
				if(myAtlases[counter] != null)
					sceneMaterials[counter] = myAtlases[counter];
				
				counter++;
			}
			//for the fonts...
			else {
				if(myFonts[counter-numberOfAtlas] != null)
					sceneMaterials[counter] = myFonts[counter-numberOfAtlas];
				
				counter++;
			}
		}
		
		//set the bool so we know there is an atlass
		bool[] thisAtlasExists = new bool[numberOfAtlas];
		
		
		//new import from .zwop
		SN_2dZwopReader z = new SN_2dZwopReader();
		
		//new import from .txt
		SN_2dFontReader ft = null;
		// The font reader exists only when fonts are present, and it is used only inside the font
		// loop.
		if(numberOfFonts > 0) {
			ft = new SN_2dFontReader();
		}
		TextAsset thisFile;		//for desperate times
		
		//prepare the rect lists
		myAtlasRects = new SN_2dAtlasRectList[numberOfAtlas];
		myFontRects = new SN_2dFontRectList[numberOfFonts];

		//local vars
		bool useAtlas;
		

		
		//while there are more Atlases
		for(counter = thisInt = 0; counter < numberOfAtlas; counter++) {
				//check if you have an atlas on that counter slot
				if(myAtlases[counter] != null && myAtlases[counter].mainTexture != null) {
					// The rect data is a TextAsset in Resources named exactly like the atlas
					// texture.
					thisFile = Resources.Load(myAtlases[counter].mainTexture.name) as TextAsset;	//load the needed data
					
				//check if you have the file
					if(thisFile != null) {
						thisAtlasExists[counter] = true;	//positive on this atlas
						// One reader serves every atlas, so its results are copied out before the
						// next file is read.
						z.ZwopRead(thisFile);				//read this file
						
						atlasToRectList[counter] = counter;	//set an indexer
						
						myAtlasRects[counter] = new SN_2dAtlasRectList(z.tileRect, z.offSets, z.names);
						myAtlasRects[counter].SetSize((int) z.textureWidth, (int) z.textureHeight);
	
					}
					//if you don't have it then set the index
					else {
						// Without a data file, sprites on this material use the full texture size.
						atlasToRectList[counter] = 99;
					}
				}
		}
				
		//while there are more fonts
		for(counter = 0; counter < numberOfFonts; counter++) {
				//check if you have a font on that counter slot
				if(myFonts[counter] != null) {
					//load the texture file
					thisFile = Resources.Load(myFonts[counter].mainTexture.name) as TextAsset;
					// A font without a data file leaves its myFontRects slot null.
					if(thisFile != null) {
						ft.FontRead(thisFile);	//read this file
						
						myFontRects[counter] = new SN_2dFontRectList(ft.myRect, ft.myOffset, ft.myId, ft.myXAdvance, ft.numLineHeight, ft.spaceXAdvance);
						myFontRects[counter].SetSize((int) ft.mySize.x, (int) ft.mySize.y);
					}
				}
		}


}
	//Just clean the graphic memory ASAP
	public virtual System.Collections.IEnumerator	Start () {
	
		// Waits one frame so other Awake and Start calls run before unused assets are released.
		yield return null;
		Resources.UnloadUnusedAssets();
		
	}
	
	//TURN MATERIAL INDEX INTO MATERIAL
	public virtual Material ThisMaterial(int index) {
		// The index is in the combined layout, so fonts need the numberOfAtlas offset.
		return sceneMaterials[index];
	}
	
	//CREATE A TEXT
	public virtual SN_2dFont CreateFontText(Vector2 thePosition, int theMaterial, string theText, float theLayer, string align, int chars) {
	
		//if it has a correct alignment
		if(align == "center" || align == "left" || align == "right") {
			snText = new SN_2dFont(thePosition, theLayer, theText, theMaterial, align, chars);
			return snText;
		}
		else
			return null;
		
	}
	
	//CREATE A TEXT +1
	public virtual SN_2dFont CreateFontText(Vector2 thePosition, int theMaterial, string theText, float theLayer, string align, float offSetX, int chars) {
	
		//if it has a correct alignment
		if(align == "center" || align == "left" || align == "right") {
			snText = new SN_2dFont(thePosition, theLayer, theText, theMaterial, align, offSetX, chars);
			return snText;
		}
		else
			return null;
		
	}
	
	//CREATE A FONT SPRITE
	public virtual SN_2dSpriteFont CreateFontSprite(Vector2 thePosition, int theMaterial, int theTile, float theLayer) {
		
		// GET MATERIAL INDEX
		theMaterial += numberOfAtlas;

		//get the prefab & instantiate
		thisInstance = Instantiate(Resources.Load("SN_Sprite", typeof(GameObject))) as GameObject;
		
		//get rid of the normal SN_2dSprite
		Destroy(thisInstance.GetComponent("SN_2dSprite"));
		
		// Destroy is deferred to the end of the frame, so the old SN_2dSprite is still present
		// while this component is set up.
		snFsprite = thisInstance.AddComponent("SN_2dSpriteFont") as SN_2dSpriteFont;


		snFsprite.referenceCamera = referenceCamera;		//set the right camera
		
		snFsprite.Position2D(thePosition.x, thePosition.y);	//position the sprite
		
		// theMaterial now carries the font offset, and it is removed again for myAtlas. With 3
		// atlases, font 1 gives material 4 and myAtlas 1.
		snFsprite.SetMaterial(ThisMaterial(theMaterial));		//assign the right material / texture
		
		snFsprite.myAtlas = theMaterial - numberOfAtlas;				//which atlas is assigned to this sprite
		

		// The font needs loaded rect data, because its myFontRects slot is null otherwise.
		snFsprite.textureWidth = myFontRects[snFsprite.myAtlas].thisSize.x;
		snFsprite.textureHeight = myFontRects[snFsprite.myAtlas].thisSize.y;
		
		snFsprite.SetTile(theTile);								//set the designe texture assigned
		
		snFsprite.ChangeLayer(theLayer);							//set a different sprite layer if prefered
		
		return snFsprite;
	}
	
	//SET THE RIGHT TEXTURE SIZE FOR THE SPRITE
	public virtual void SetSpriteTextureSize(SN_2dSprite snSprite, int theMaterial) {
		
		string mainTextureName = myAtlases[theMaterial].mainTexture.name;				//check the name of that atlas
			// Reads through snSprite.myAtlas, not theMaterial, so callers must assign myAtlas
			// before calling this.
			snSprite.textureWidth = myAtlasRects[snSprite.myAtlas].GetThisWidth();		//set the width
			snSprite.textureHeight = myAtlasRects[snSprite.myAtlas].GetThisHeight();		//set the height
	}
	
	//CREATE A NORMAL SPRITE - no specific tile chosen
	public virtual SN_2dSprite CreateSprite(Vector2 thePosition, int theMaterial, string theName, float theLayer, bool isSTATIC) {

		//get the prefab & instantiate
		thisInstance = Instantiate(Resources.Load("SN_Sprite", typeof(GameObject))) as GameObject;
		
		snSprite = thisInstance.GetComponent("SN_2dSprite") as SN_2dSprite;
		
		snSprite.referenceCamera = referenceCamera;		//set the right camera
		
		snSprite.Position2D(thePosition.x, thePosition.y);		//position the sprite
		
		snSprite.SetMaterial(ThisMaterial(theMaterial));		//assign the right material / texture
		
		// Must be set before the test below and before SetSpriteTextureSize, which reads it.
		snSprite.myAtlas = atlasToRectList[ theMaterial];					//which atlas is assigned to this sprite
		

		//if the name of the sprite is not "none" which is loaded so it has no UV's
		if(snSprite.myAtlas != 99 ) {
			SetSpriteTextureSize(snSprite, theMaterial);	//set the texture rect Size
			snSprite.usesAtlas = true;
			snSprite.SetTile(snSprite.TileNameToIndex(theName));		//set the named texture
		}
		//if the >THE RECT FOR THE SPRITE< is not "no UV's loaded" then STATIC SPRITE
		else {
			
			// For a static sprite, the texture's full pixel size stands in for the atlas size.
			snSprite.textureWidth = myAtlases[theMaterial].mainTexture.width;
			snSprite.textureHeight = myAtlases[theMaterial].mainTexture.height;
			snSprite.SetTile(snSprite.TileNameToIndex(theName));		//set the named texture

		}
		
			snSprite.ChangeLayer(theLayer);							//set a different sprite layer if prefered
		
		return snSprite;
	}
	
	//CREATE A NORMAL SPRITE - a specific tile IS chosen
	public virtual SN_2dSprite CreateSprite(Vector2 thePosition, int theMaterial, int theTile, float theLayer, bool isSTATIC) {
		
		//get the prefab & instantiate
		thisInstance = Instantiate(Resources.Load("SN_Sprite", typeof(GameObject))) as GameObject;
		snSprite = thisInstance.GetComponent("SN_2dSprite") as SN_2dSprite;
		
		snSprite.referenceCamera = referenceCamera;		//set the right camera
		
		snSprite.Position2D(thePosition.x, thePosition.y);		//position the sprite
		
		snSprite.SetMaterial(ThisMaterial(theMaterial));		//assign the right material / texture
		
		snSprite.myAtlas = atlasToRectList[ theMaterial];					//which atlas is assigned to this sprite
		

		
		//if the name of the sprite is not "none" which is loaded so it has no UV's
		if(snSprite.myAtlas != 99 ) {
			SetSpriteTextureSize(snSprite, theMaterial);	//set the texture rect Size
			snSprite.usesAtlas = true;
			snSprite.SetTile(theTile);		//set the chosen texture

		}
		//if the >THE RECT FOR THE SPRITE< is not "no UV's loaded" then STATIC SPRITE
		else {
			
			snSprite.textureWidth = myAtlases[theMaterial].mainTexture.width;
			snSprite.textureHeight = myAtlases[theMaterial].mainTexture.height;
			snSprite.SetTile(theTile);		//set the chosen texture
		}
		snSprite.ChangeLayer(theLayer);							//set a different sprite layer if prefered
		
		return snSprite;
	}
	
	/// <summary>
	/// Moves an existing sprite to another material. The tile index is not reapplied here.
	/// </summary>
	public virtual void ChangeSpriteAtlas(SN_2dSprite s, int mat) {
	
		s.SetMaterial(ThisMaterial(mat));		//assign the right material / texture
		s.myAtlas = atlasToRectList[ mat];					//which atlas is assigned to this sprite
		s.usesAtlas = s.myAtlas != 99;						//no UV's loaded: STATIC SPRITE
	
		if(s.usesAtlas) {
		s.textureWidth = myAtlasRects[s.myAtlas].GetThisWidth();		//set the width
			s.textureHeight = myAtlasRects[s.myAtlas].GetThisHeight();		//set the height
		} else {
			s.textureWidth = myAtlases[mat].mainTexture.width;
			s.textureHeight = myAtlases[mat].mainTexture.height;
		}
			
	}
	
	//CREATE A NORMAL SPRITE - ON A CUSTOM CAMERA - THE POSITION WILL BE THE OFFSET IN REGARDS TO THE CAMERA
	public virtual SN_2dSprite CreateSprite(Vector2 thePosition, int theMaterial, int theTile, float theLayer, bool isSTATIC, Camera refCam) {
		
		//get the prefab & instantiate
		thisInstance = Instantiate(Resources.Load("SN_Sprite", typeof(GameObject))) as GameObject;
		snSprite = thisInstance.GetComponent("SN_2dSprite") as SN_2dSprite;
		
		// A null camera falls back to the engine's reference camera.
		if(refCam != null) {
			snSprite.referenceCamera = refCam;		//set the right camera
		}
		else {
			snSprite.referenceCamera = referenceCamera;		//set the right camera
		}
		
		snSprite.Position2D(thePosition.x, thePosition.y);		//position the sprite
		
		snSprite.SetMaterial(ThisMaterial(theMaterial));		//assign the right material / texture
		
		snSprite.myAtlas = atlasToRectList[ theMaterial];					//which atlas is assigned to this sprite
		
		
		//if the name of the sprite is not "none" which is loaded so it has no UV's
		if(snSprite.myAtlas != 99 ) {
			SetSpriteTextureSize(snSprite, theMaterial);	//set the texture rect Size
			snSprite.usesAtlas = true;
			snSprite.SetTile(theTile);		//set the chosen texture
			
		}
		//if the >THE RECT FOR THE SPRITE< is not "no UV's loaded" then STATIC SPRITE
		else {
			
			snSprite.textureWidth = myAtlases[theMaterial].mainTexture.width;
			snSprite.textureHeight = myAtlases[theMaterial].mainTexture.height;
			snSprite.SetTile(theTile);		//set the chosen texture
		}
		snSprite.ChangeLayer(theLayer);							//set a different sprite layer if prefered
		
		return snSprite;
	}
	
	//CREATE BUTTON - NAMED TILE
	public virtual SN_2dSpriteButton CreateSpriteButton(Vector2 thePosition, int theMaterial, string theName, float theLayer, float colliderMultiplier) {
		
		
		thisInstance = Instantiate(Resources.Load("SN_SpriteButton", typeof(GameObject))) as GameObject;
		snSpriteButton = thisInstance.transform.GetComponent("SN_2dSpriteButton") as SN_2dSpriteButton;
		
		//set the right camera
		snSpriteButton.referenceCamera = referenceCamera;
		
		//position the sprite
		snSpriteButton.Position2D(thePosition.x, thePosition.y);
		
		//assign the right material / texture
		snSpriteButton.SetMaterial(ThisMaterial(theMaterial));

		//which atlas is assigned to this sprite
		snSpriteButton.myAtlas = atlasToRectList[theMaterial];
		
		// Resolved once and reused for the tile and for both animation arguments.
		otherInt = snSpriteButton.TileNameToIndex(theName);
		
		//if the name of the sprite is not "none" which is loaded so it has no UV's
		if(snSpriteButton.myAtlas != 99 ) {
			
			//set the texture rect Size
			snSpriteButton.textureWidth = myAtlasRects[snSpriteButton.myAtlas].GetThisWidth();
			snSpriteButton.textureHeight = myAtlasRects[snSpriteButton.myAtlas].GetThisHeight();
			
			snSpriteButton.usesAtlas = true;
			snSpriteButton.SetTile(otherInt);
		}
		//if the >THE RECT FOR THE SPRITE< is not "no UV's loaded" then STATIC SPRITE
		else {
			
			snSpriteButton.textureWidth = myAtlases[theMaterial].mainTexture.width;
			snSpriteButton.textureHeight = myAtlases[theMaterial].mainTexture.height;

			snSpriteButton.SetTile(otherInt);
		}
		
		//assign the UI to the right layer
		snSpriteButton.ChangeLayer(theLayer);
		
		//MAKE BUTTON CLICKABLE
		snSpriteButton.Clickable(true);
		//SET THE COLLIDER to the right Z Depth
		snSpriteButton.SetColliderZDepth(snSpriteButton.referenceCamera.transform.position.z + 10);
		//set default animation
		snSpriteButton.ButtonAnimation(otherInt, otherInt, 0);
		
		//the initial mouse over state
		snSpriteButton.ColliderMultiply(colliderMultiplier, colliderMultiplier);
		
		return snSpriteButton;
	}
	
	//CREATE BUTTON - SPECIFIC TILE
	public virtual SN_2dSpriteButton CreateSpriteButton(Vector2 thePosition, int theMaterial, int theTile, float theLayer, float colliderMultiplier) {
		
		//DESIGN FOR THE REGULAR BUTTONS
		thisInstance = Instantiate(Resources.Load("SN_SpriteButton", typeof(GameObject))) as GameObject;
		
		snSpriteButton = thisInstance.transform.GetComponent("SN_2dSpriteButton") as SN_2dSpriteButton;
		
		//set the right camera
		snSpriteButton.referenceCamera = referenceCamera;
		
		//position the sprite
		snSpriteButton.Position2D(thePosition.x, thePosition.y);
		
		//assign the right material / texture
		snSpriteButton.SetMaterial(ThisMaterial(theMaterial));

		//which atlas is assigned to this sprite
		snSpriteButton.myAtlas = atlasToRectList[theMaterial];
		
		//if the name of the sprite is not "none" which is loaded so it has no UV's
		if(snSpriteButton.myAtlas != 99) {
			//set the texture rect Size
			snSpriteButton.textureWidth = myAtlasRects[snSpriteButton.myAtlas].GetThisWidth();
			snSpriteButton.textureHeight = myAtlasRects[snSpriteButton.myAtlas].GetThisHeight();
			
			snSpriteButton.usesAtlas = true;
			snSpriteButton.SetTile(theTile);
		}
		//if the >THE RECT FOR THE SPRITE< is not "no UV's loaded" then STATIC SPRITE
		else {
			
			snSpriteButton.textureWidth = myAtlases[theMaterial].mainTexture.width;
			snSpriteButton.textureHeight = myAtlases[theMaterial].mainTexture.height;

			snSpriteButton.SetTile(theTile);
		}
		
		//assign the UI to the right layer
		snSpriteButton.ChangeLayer(theLayer);
		
		//MAKE BUTTON CLICKABLE
		snSpriteButton.Clickable(true);
		//SET THE COLLIDER to the right Z Depth
		snSpriteButton.SetColliderZDepth(snSpriteButton.referenceCamera.transform.position.z + 10);
		//set default animation
		snSpriteButton.ButtonAnimation(theTile, theTile, 0);
		
		//the initial mouse over state
		snSpriteButton.ColliderMultiply(colliderMultiplier, colliderMultiplier);
		
		return snSpriteButton;
		
	}
	
	//CREATE BUTTON - SPECIFIC TILE ON DIFFERENT CAMERA
	public virtual SN_2dSpriteButton CreateSpriteButton(Vector2 thePosition, int theMaterial, int theTile, float theLayer, float colliderMultiplier, Camera refCam) {
		
		//DESIGN FOR THE REGULAR BUTTONS
		thisInstance = Instantiate(Resources.Load("SN_SpriteButton", typeof(GameObject))) as GameObject;
		
		snSpriteButton = thisInstance.transform.GetComponent("SN_2dSpriteButton") as SN_2dSpriteButton;
		
		//set the right camera
		if(refCam != null) {
			snSpriteButton.referenceCamera = refCam;
		}
		else {
			snSpriteButton.referenceCamera = referenceCamera;
		}
		
		//position the sprite
		snSpriteButton.Position2D(thePosition.x, thePosition.y);
		
		//assign the right material / texture
		snSpriteButton.SetMaterial(ThisMaterial(theMaterial));

		//which atlas is assigned to this sprite
		snSpriteButton.myAtlas = atlasToRectList[theMaterial];
		
		//if the name of the sprite is not "none" which is loaded so it has no UV's
		if(snSpriteButton.myAtlas != 99) {
			//set the texture rect Size
			snSpriteButton.textureWidth = myAtlasRects[snSpriteButton.myAtlas].GetThisWidth();
			snSpriteButton.textureHeight = myAtlasRects[snSpriteButton.myAtlas].GetThisHeight();
			
			snSpriteButton.usesAtlas = true;
			snSpriteButton.SetTile(theTile);
		}
		//if the >THE RECT FOR THE SPRITE< is not "no UV's loaded" then STATIC SPRITE
		else {
			
			snSpriteButton.textureWidth = myAtlases[theMaterial].mainTexture.width;
			snSpriteButton.textureHeight = myAtlases[theMaterial].mainTexture.height;

			snSpriteButton.SetTile(theTile);
		}
		
		//assign the UI to the right layer
		snSpriteButton.ChangeLayer(theLayer);
		
		//MAKE BUTTON CLICKABLE
		snSpriteButton.Clickable(true);
		//SET THE COLLIDER to the right Z Depth
		snSpriteButton.SetColliderZDepth(snSpriteButton.referenceCamera.transform.position.z + 10);
		//set default animation
		snSpriteButton.ButtonAnimation(theTile, theTile, 0);
		
		//the initial mouse over state
		snSpriteButton.ColliderMultiply(colliderMultiplier, colliderMultiplier);
		
		return snSpriteButton;
	}
	
	//GLOBAL SHAKE
	public virtual void CameraShaking() {
		
		// The offset is measured from the rest position. Each frame the distance is multiplied by
		// -shakingSpeed, so it alternates sides and shrinks. Distance 1 with factor 0.8 gives 1,
		// -0.8, 0.64, -0.512.
		thisShake = camPosition + shakeDirection * shakingDistance;
		
		// Once the distance is at or below 0.0001, the camera returns to rest and shaking stops.
		if(Mathf.Abs(shakingDistance) > 0.0001f) {
			camTransform.position = thisShake;
			shakingDistance*=-shakingSpeed;
		} else {
			camTransform.position = camPosition;
			cameraShaking = false;
		}
	}
	
	//BEGIN SHAKE
	public virtual void CameraShake(Vector3 shakeDir, float shakingDist, float camSpeed) {

		shakeDirection = shakeDir;
		shakingDistance = shakingDist;
		shakingSpeed = camSpeed;

		// A positive speed becomes the decay factor 1 minus that speed. So 0.2 gives 0.8, and 1 or
		// more ends the shake after one frame.
		if(shakingSpeed > 0)
			shakingSpeed = 1 - Mathf.Clamp01(shakingSpeed);

		// This shakes Camera.main as found in Awake, not referenceCamera.
		camTransform = cam.transform;
		// The rest position is captured only when idle, so a shake started mid-shake does not
		// treat the displaced position as rest.
		if(!cameraShaking) camPosition = camTransform.position;
		cameraShaking = true;
	}

	/// <summary>
	/// The position is assigned outright after all Update calls, so the shake overrides camera
	/// movement made in Update that frame.
	/// </summary>
	public virtual void LateUpdate() {
		if(cameraShaking) CameraShaking();
	}
	
	//COMBINE CHILDEREN SPRITES
	public virtual void CombineChildSprites(GameObject go, bool isAnimated) {
		
		//check if we have a gameobject with children
		if(go.transform.childCount != 0) {
			
			//add combine sprite components according to the needs
			if(isAnimated) {
				go.AddComponent("CombineMeshes");
			}
			else {
				go.AddComponent("CombineMeshes");
			}
		}
	}
	
	//RETURN THE VECTOR RECT WE WANNA KNOW
	public virtual object ReturnRect(int atlas, int tile) {
		// The rect is boxed as object, and callers test it with "is Rect".
		return myAtlasRects[atlas].ReturnRect(tile);
	}
	
	//RETURN THE VECTOR OFFSET WE WANNA KNOW
	public virtual Vector2 ReturnOffset(int atlas, int tile) {
		// The tile must be a valid index into that atlas's offsets.
		return myAtlasRects[atlas].thisOffsets[tile];
	}
	
	//RETURN THE INTEGER OF THE TILE POSITION
	public virtual int ReturnNameInt(int atlas, string tname) {
		return myAtlasRects[atlas].ReturnNameInt(tname);
	}
	
	//RETURNFONTPOSITION
	public virtual int ReturnFontPosition(int atlas, int thisFont) {
		// Here atlas is the font's own index, without the numberOfAtlas offset used for materials.
		return myFontRects[atlas].ReturnFontPointer(thisFont);
	}
	
	//return the fontRect
	public virtual Rect ReturnFontRect(int atlas, int thisFont) {
		return myFontRects[atlas].thisRectList[thisFont];
	}
	
	//return the fontRect Offset
	public virtual Vector2 ReturnFontOffset(int atlas, int thisFont) {
		return myFontRects[atlas].thisOffsets[thisFont];
	}
	
	//get the fontWidth
	public virtual int ReturnFontXadvance(int atlas, int thisFont) {
		return myFontRects[atlas].xAdvance[thisFont];
	}
	
	//get the space
	public virtual int ReturnFontSpace(int atlas) {
		return myFontRects[atlas].space;
	}
	
	//get the line height
	public virtual int ReturnFontLineHeight(int atlas) {
		return myFontRects[atlas].lineheight;
	}
	
	//COMBINE THE OBJECTS
	public virtual void CombineObjects(GameObject[] thisGOs, string thisName, bool isAnimated) {
		
		//create the new parent
		thisGO = new GameObject(thisName);
		
		//assign all children to the same parent
		for(counter = 0; counter < thisGOs.Length; counter++) {
			// Every object moves under one new parent. An empty array still creates that parent.
			thisGOs[counter].transform.parent = thisGO.transform;
		}
		
		// CombineMeshes goes on the new parent only after all objects are under it.
		if(isAnimated) {
			thisGO.AddComponent("CombineMeshes");
		} else {
			thisGO.AddComponent("CombineMeshes");
		}
		
	}
	
	//just a standard method
	public virtual void Main() {

	}
}
