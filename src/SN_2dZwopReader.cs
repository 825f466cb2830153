/*
 * Parses a Zwoptex plist text asset by scanning for key tags, with no XML parser, into tile rects,
 * offsets and names. ReadFile counts x keys to size every array. ReadZwopTex then hands each key
 * and the text after it to Interpret, which fills the unsorted arrays and moves to the next frame
 * after each offsetY. SortRect finally orders the results by y, then x. With no file, isAtlas is
 * false and tileRect holds one empty rect.
 */
using UnityEngine;

[System.Serializable]
public class SN_2dZwopReader {
	
	public float textureWidth;
	public float textureHeight;
	public Rect[] tileRect;
	public bool isAtlas;
	public Vector2[] offSets;
	public string[] names;

	/// <summary>
	/// Scan state shared between the parsing methods; each call to ZwopRead resets it.
	/// </summary>
	private string thisString;
	private int lastIndex;
	private int numMarker;
	private int thisInt;
	private string atlasName;
	private Rect thisRect;
	private int currentRect;
	private string lastKey;
	
	private Rect[] unsortedRect;
	private Vector2[] unsortedOffSets;
	private string[] unsortedNames;
	
	public virtual void ZwopRead(TextAsset file){
		currentRect = 0;
		ReadFile(file);
	}
	
	private void ReadFile(TextAsset file){
		if (file != null){
			float numRects = 0;
			Debug.Log("Assets/Resources/" + file.name + ".txt found. Reading file as Zwoptex Atlas.");
			string allText  = file.text;
			isAtlas = true;
			
			//create the artrix with all rows etc...
			lastIndex = 0;
			// Starts at 1 only so the loop runs once; IndexOf returning -1 ends it.
			numMarker = 1;
			while (numMarker >= 0){
				numMarker = allText.IndexOf ("<key>x</key>",lastIndex);
				// 12 is the length of "<key>x</key>", so the next search starts right after this
				// match.
				lastIndex = numMarker + 12;
				if (numMarker >=0 ) numRects +=1;
			}
			unsortedRect = new Rect[(int)numRects];
			tileRect = new Rect[(int)numRects];
			offSets = new Vector2[(int)numRects];
			unsortedOffSets = new Vector2[(int)numRects];
			unsortedNames = new string[(int)numRects];
			names = new string[(int)numRects];
			
			ReadZwopTex(allText);
			SortRect(unsortedRect);
		//If there is no atlas file
		//Then it is read as simple Texture:
		}else{
			Debug.Log("Assets/Resources/ atlas file not found. Reading file as simple Texture.");
			isAtlas = false;
			
			tileRect = new Rect[1];
			tileRect[0] = new Rect(0,0,0,0);
		}
	}
	
	private void SortRect(Rect[] unsorted){
		int rectNum = 0;
		int i = 0;
		int whichi =0;
		Vector2 tempOffSets = new Vector2(0,0);
		// Selection sort: each pass picks the smallest remaining rect, then marks it used by
		// setting x and y to float.MaxValue, which never compares as strictly smaller. For
		// example, (x0,y16), (x32,y0), (x0,y0) sort as (0,0), (32,0), (0,16).
		while (rectNum < unsortedRect.Length){
			
			thisRect.x = float.MaxValue;
			thisRect.y = float.MaxValue;
			i=0;
			while (i < unsortedRect.Length){
				
				if (ThisRectComesBefore(unsortedRect[i],thisRect)){
					thisRect = unsortedRect[i];
					thisString = unsortedNames[i];
					tempOffSets = unsortedOffSets[i];
					whichi = i;
				}
				i++;
			}
			tileRect[rectNum] = thisRect;
			offSets[rectNum] = tempOffSets;
			names[rectNum] = thisString; 
			unsortedRect[whichi].x = float.MaxValue;
			unsortedRect[whichi].y = float.MaxValue;
			rectNum++;
		}
	}
	
	private void ReadZwopTex(string line){
		lastIndex = 0;
		numMarker = 0;
		//as long as there is something left to read:
		while (numMarker >=0){
			
			object key = null;
			
			numMarker = line.IndexOf("<key>",lastIndex);
			
			if (numMarker >=0){
				numMarker +=5;
				lastIndex = numMarker;
				numMarker = line.IndexOf("</key>",lastIndex);
				key = line.Substring(lastIndex,numMarker-lastIndex);
				lastIndex = numMarker + 6;
				
				// Interpret sees only the 30 characters after the closing key tag, so each value
				// tag must fit there, and Substring throws when fewer remain.
				Interpret((string)key,line.Substring(lastIndex,30));
			}
		}//As long as there is something to read
	}
	
	private void Interpret(string key, string line){
		switch (key){
		case "width":
			thisInt = line.IndexOf("<integer>",0) + 9;
			// lastKey changes only on keys not handled above, so after a "texture" key, width and
			// height set the texture size until another such key appears.
			if (lastKey == "texture"){
				textureWidth = float.Parse(line.Substring(thisInt,line.IndexOf("</integer>",0) - thisInt));
			}else{
				unsortedRect[currentRect].width = float.Parse(line.Substring(thisInt,line.IndexOf("</integer>",0) - thisInt));
			}
			break;
			
		case "height":
			thisInt = line.IndexOf("<integer>",0) + 9;
			if (lastKey == "texture"){
				textureHeight = float.Parse(line.Substring(thisInt,line.IndexOf("</integer>",0) - thisInt));
			}else{
				unsortedRect[currentRect].height = float.Parse(line.Substring(thisInt,line.IndexOf("</integer>",0) - thisInt));
			}
			break;
			
		case "x":
			thisInt = line.IndexOf("<integer>",0) + 9;
			unsortedRect[currentRect].x = float.Parse(line.Substring(thisInt,line.IndexOf("</integer>",0) - thisInt));
			break;
		
		case "y":
			thisInt = line.IndexOf("<integer>",0) + 9;
			unsortedRect[currentRect].y = float.Parse(line.Substring(thisInt,line.IndexOf("</integer>",0) - thisInt));
			break;
		
		case "offsetY":
			thisInt = line.IndexOf("<real>",0) + 6;
			// The invariant culture keeps '.' as the decimal separator whatever the device locale
			// is.
			unsortedOffSets[currentRect].y = float.Parse(line.Substring(thisInt,line.IndexOf("</real>",0) - thisInt), System.Globalization.CultureInfo.InvariantCulture);
			// offsetY must be a frame's last parsed key; any value read after it is written to the
			// next rect.
			currentRect ++;
			break;
		
		case "offsetX":
			thisInt = line.IndexOf("<real>",0) + 6;
			unsortedOffSets[currentRect].x = float.Parse(line.Substring(thisInt,line.IndexOf("</real>",0) - thisInt), System.Globalization.CultureInfo.InvariantCulture);
			break;
			
		default:
			thisInt = key.IndexOf(".png",0);
			// Keys containing ".png" name the current frame, stored without the extension, so
			// "hero.png" becomes "hero".
			if (thisInt != -1) unsortedNames[currentRect] = key.Substring(0,thisInt);
			lastKey = key;
			break;
		
		}
	}
	
	private bool ThisRectComesBefore(Rect v1, Rect v2){
		//The List should always start with the leftmost, topmost
		//tile:
		
		if (v1.y < v2.y || (v1.y == v2.y && v1.x < v2.x)){
			return true;
		}else{
			return false;
		}
	}
}
