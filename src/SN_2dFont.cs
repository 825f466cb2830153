using UnityEngine;

/// <summary>
/// Lays a string out as a row of pooled character sprites. The pool size is fixed when the object
/// is built and caps how many visible characters can be shown.
/// </summary>
[System.Serializable]
public class SN_2dFont {
	
	//TEXT
	public SN_2dSpriteFont[] myChars;
	
	//TEXT
	private Vector2 thisPos;
	private float thisLyr;
	private Transform myParent;
	private string myText;
	private Vector2 myPosition;
	private float myLayer;
	private int myAtlas;
	
	//private yahooooos
	private int thisInt;
	private int otherInt;
	private int anotherInt;
	private string thisString;
	private SN_2dSpriteFont thisSprite;
	private SN_2dSpriteFont firstSprite;
	private float thisFloat;
	private float otherFloat;
	private int space;
	private int lineheight;
	private float bigX;
	private float smallX;
	private float offSetX;
	private float scalePercentx;
	private float scalePercenty;
	
	public Transform myTransform;		//Transform Component
	public string align;						//Alignment of the Sprite
	
	/// <summary>
	/// Sprites must exist before CreateFont runs. Characters beyond the pool size are not shown.
	/// offSetX stays 0 with this overload.
	/// </summary>
	public SN_2dFont(Vector2 pos, float layr, string textS, int fontN, string alin, int chars) {
		
		//assing vars
		myText = textS;
		myPosition = pos;
		myLayer = layr;	//initial is 0
		myAtlas = fontN;
		align = alin;
		
		myChars = new SN_2dSpriteFont[chars];
		
		//create chars (it's always page 0)
		
		CreateSprites();
		
		CreateFont();
		
	}
	
	/// <summary>
	/// offsetX is added to every advance. For example, advance 10 with offsetX 2 moves the cursor
	/// 12.
	/// </summary>
	public SN_2dFont(Vector2 pos, float layr, string textS, int fontN, string alin, float offsetX, int chars) {
		
		
		//assing vars
		myText = textS;
		myPosition = pos;
		myLayer = layr;	//initial is 0
		myAtlas = fontN;
		align = alin;
		offSetX = offsetX;

		myChars = new SN_2dSpriteFont[chars];
		
		//create chars (it's always page 0)
		
		CreateSprites();
		
		CreateFont();
		
	}
	
	/// <summary>
	/// Every ChangeText overload reuses the existing pool and needs at least one sprite in myChars.
	/// Char 0's scale percent is reset to 1,1 before layout.
	/// </summary>
	public virtual void ChangeText(Vector2 pos, int fontN, string textS, float layr, string alin, float offsetX) {
		myTransform = myChars[0].myTransform;
		myParent = myTransform.parent;
		//set default scales
		myChars[0].ScalePercent(1, 1);
		
		//assing vars
		myText = textS;
		myPosition = pos;
		myLayer = layr;	//initial is 0
		myAtlas = fontN;
		align = alin;
		offSetX = offsetX;

		//create chars (it's always page 0)
		
		CreateFont();
		
	}
	
	//change text with position
	public virtual void ChangeText(Vector2 pos, string textS) {

		myTransform = myChars[0].myTransform;
		myPosition = pos;
		myParent = myTransform.parent;
		//set default scales
		myChars[0].ScalePercent(1, 1);

		//assing vars
		myText = textS;

		//create chars (it's always page 0)

		CreateFont();
		
	}
		
	//change text keeping atlas
	public virtual void ChangeText(string textS) {
		myTransform = myChars[0].myTransform;
		myParent = myTransform.parent;
		//set default scales
		myChars[0].ScalePercent(1, 1);
		
		//assing vars
		myText = textS;

		//create chars (it's always page 0)
		
		CreateFont();
	}
	
	//CREATE new sprites
	public virtual void CreateSprites() {

		// Every sprite starts hidden; CreateFont shows only the ones it fills.
		for(thisInt = 0; thisInt < myChars.Length; thisInt++) {
			myChars[thisInt] = SN_2dEngine.instance.CreateFontSprite(new Vector2(0,0), myAtlas, 0, myLayer);
			myChars[thisInt].myRenderer.enabled = false;
		}

	}

	//just scale everything
	public virtual void ScalePercent(float nx, float ny) {
		// Scaling only char 0 is enough because every other shown glyph is its child. Scale2D()
		// multiplies the current size, so calling this twice with 0.5 leaves a quarter.
		SN_2dSprite mainSprite = myChars[0];	//grab this one for scaling
		scalePercentx = nx;
		scalePercenty = ny;
		
		//ScalePercent
		mainSprite.ScalePercent(nx, ny);
		//then update scale2D
		mainSprite.Scale2D();
		
	}
	public virtual void Scale2D(int nx, int ny) {
		SN_2dSprite mainSprite = myChars[0];	//grab this one for scaling

		//then update scale2D
		mainSprite.Scale2D(nx, ny);
		
	}
	
	//CREATE the Font
	public virtual void CreateFont() {
		
		//reset position
		for(thisInt = 0; thisInt < myChars.Length; thisInt++) {
			// Unparent first so every glyph below is placed in world terms, not relative to the
			// previous anchor.
			myChars[thisInt].myTransform.parent = null;
			myChars[thisInt].myRenderer.enabled = false;
		}
		
		//reset vars
		thisInt = 0;
		anotherInt = 0;
		thisPos = myPosition;
		thisLyr = myLayer;
		
		//reset children recognizer
		firstSprite = null;
		
		//check if it's empty
		if(myText.Length > 0) {
		
			while(thisInt < myText.Length && anotherInt < myChars.Length) {
				thisString = myText.Substring(thisInt, 1);		//get the current char
				
				// The character code is used directly as the tile index for SetTile.
				otherInt = myText[thisInt];				//convert to unicode
				
				//if it was a space
				if(otherInt == 32) {
					
					// The value is cached only once it is nonzero; a zero result is asked for
					// again at every space.
					if(space == 0) {
						space = myChars[0].getSpace();		//if it's not asigned, get it once
					}
					thisPos.x += space;
					
				}
				//else if it was a new line
				else if(thisString == "/" && thisInt + 1 < myText.Length && myText.Substring((thisInt + 1), 1) == "n") {
					
					thisInt++;
				
					//move the next char to the beginning
					thisPos.x = myPosition.x;
					// Each new line is one layer up, so its z is 1 lower via ChangeLayer.
					thisLyr += 1;
					
					if(lineheight == 0) {
						lineheight = myChars[0].getLineHeight();
					}
					
					thisPos.y -= lineheight;
					//now we don't increase the anotherInt because we want the texture filling blank
				}
				//else we have a normal char
				else {
					
					//keep a reference to the current sprite
					thisSprite = myChars[anotherInt];
					
					//position charachter
					myChars[anotherInt].Position2D(thisPos);
					
					//change layer
					myChars[anotherInt].ChangeLayer(thisLyr);
					
					//assign tile
					myChars[anotherInt].SetTile(otherInt);
					myChars[anotherInt].myRenderer.enabled = true;
					
					anotherInt++;
					
					//advance to cursor to the next position
					thisPos.x += (thisSprite.xAdvance + offSetX);		//xadvance from .txt
					
					thisSprite.Position2D(thisPos.x - thisSprite.scale2d.x/2, thisPos.y - thisSprite.scale2d.y);	//fix a weird position issue
					thisFloat = thisSprite.myTransform.position.x - (thisSprite.scale2d.x/2);
					otherFloat = thisSprite.myTransform.position.x + (thisSprite.scale2d.x/2);
					
					//if it's the first char
					if(firstSprite == null) {
						// The first glyph shown is always myChars[0] and becomes the anchor. Every
						// later glyph is parented to it, so moving or scaling it moves or scales
						// the whole text.
						firstSprite = thisSprite;
						myTransform = thisSprite.myTransform;
						//set the x sizes
						smallX = thisFloat;
						bigX = otherFloat;
					}
					//if not
					else {
						thisSprite.myTransform.parent = firstSprite.myTransform;

						//check for new x limits
						if(thisFloat < smallX) smallX = thisFloat;
						if(otherFloat > bigX) bigX = otherFloat;

					}
					
				}
				
				//advance the .text counter
				thisInt++;
			}
			
			//now we align the text depending on it's size, if it has a char to show
			if(firstSprite == null) return;
			// Only the anchor is moved and the children follow it. For "left" the leftmost glyph
			// edge lands at myPosition.x + half the first glyph width - 240; for "right" the
			// rightmost edge lands there. Any other align value centres the text. The anchor's y
			// is set to myPosition.y - 160, which replaces the y it had during layout.
			if(align == "left") firstSprite.myTransform.position = new Vector3(myPosition.x + firstSprite.scale2d.x / 2 + (firstSprite.myTransform.position.x - smallX), myPosition.y, firstSprite.myTransform.position.z) - new Vector3(240, 160, 0);
			else if(align == "right") firstSprite.myTransform.position = new Vector3(myPosition.x + firstSprite.scale2d.x / 2 - (bigX -  firstSprite.myTransform.position.x), myPosition.y, firstSprite.myTransform.position.z) - new Vector3(240, 160, 0);
			else firstSprite.myTransform.position = new Vector3(myPosition.x + firstSprite.scale2d.x / 2 - (bigX - smallX)/2, myPosition.y, firstSprite.myTransform.position.z) - new Vector3(240, 160, 0);
		}

	}
	
	//just the main method
	public virtual void Main() {
		
	}
}
