/*
 * Builds a puzzle level from three comma-separated strings (floor tiles, walls and special
 * objects) as sprites and colliders on a grid nine cells wide, then plays the level's entrance and
 * exit. CreateLevel runs BuildTiles, BuildWalls and BuildSpecials in that order, passes the
 * folders and start data to the twin controller, then starts LevelStart, which slides row folders
 * in from alternating sides. The builders share scratch fields: tileCounter, tileX, tileY and
 * lineCounter track the current cell, and thisTransform is the parent every Insert method attaches
 * to. Walls read the stored tiles array, and specials look up tile sprites by their Level_Tile
 * name, so tiles must exist first. ChangeLevel and DestroyLevel destroy the level folders and
 * create empty ones for the next level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class Mivolor_LevelBuilder : MonoBehaviour
{
    /// <summary>
    /// Parent of every collider object the builders create. ChangeLevel and DestroyLevel replace it
    /// with a new "Colliders" object, so references taken from it during a build last only for that
    /// level.
    /// </summary>
    public Transform collidersFolder;
	public Transform spritesFolder;
	/// <summary>
	/// Root under which CreateParent puts one folder per row. GetLevelCenter scans its sprites. It
	/// is destroyed and recreated under spritesFolder on a level change.
	/// </summary>
	public Transform tilesFolder;
	public Mivolor_Box boxInstance;
	public LayerMask movableObjects;
	public GameObject ready;
	public GameObject skyAnim;
	public Mivolor_GameGod gameGod;
	
	
	bool inEditor;
	int wallStart;
	int wallLayer;
	/// <summary>
	/// Kept after BuildTiles because WallPicker reads neighbouring cells from it when it picks wall
	/// frames.
	/// </summary>
	string[] tiles;
	string[] walls;
	string[] specials;
	string myTile;
	/// <summary>
	/// Index of the current cell in whichever string array is being built. InsertTileImage names
	/// sprites "Level_Tile"+tileCounter and InsertSpecial finds them by the same value. ChangeLevel
	/// and DestroyLevel also reuse it as a loop counter.
	/// </summary>
	int tileCounter;
	/// <summary>
	/// Column within the current row, from 1 to 9. When it reaches 9 the builder wraps to the next
	/// row.
	/// </summary>
	int tileLineLength;
	float tileX;
	float tileY;
	/// <summary>
	/// Row number. Tiles and specials start at 1 and walls at 0, because walls begin one row
	/// higher.
	/// </summary>
	int lineCounter;
	SN_2dSprite thisSprite;
	SN_2dSprite bgSky;
	
	GameObject thisInstance;
	public bool hasTutorial;
	BoxCollider thisBoxCollider;
	public ParticleEmitter[] starParticles;
	/// <summary>
	/// Counts Star and Power pickups together. It indexes starParticles and decides how many free
	/// stars LevelStart grants.
	/// </summary>
	int numberOfStars = 0;
	Mivolor_Oil thisOil;
	Mivolor_Breakable thisBreakable;
	Mivolor_Ghost thisGhost;
	
	public string thisTiles;
	public string thisWalls;
	public string thisSpecials;
	public bool tutorial;
	
	
	Vector4 thisVector4;
	int lvlthisInt;
	int lvlotherInt;
	string thisString;
	
	/// <summary>
	/// Per-row parents filled by CreateParent. Only rows 1 to 7 get a slot (indices 0 to 6),
	/// because CreateParent stores a row only while its number is below the array length. MoveLine
	/// skips empty slots.
	/// </summary>
	Transform[] lineFolders = new Transform[8];
	SN_Tweener[] lineTweeners = new SN_Tweener[8];
	/// <summary>
	/// Rounded centre of the tile bounds, set in GetLevelCenter and adjusted in CenterLevel. The
	/// camera x and y come from it.
	/// </summary>
	Vector2 worldOffset;
	
	float timeCounter;
	Vector2 iceStart;
	Vector2 fireStart;
	float iceLayer;
	float fireLayer;
	Vector2[] powersStart;
	int[] powersLayer;
	Mivolor_Final fireFinal;
	Mivolor_Final iceFinal;
	Mivolor_Star starInstance;
	Mivolor_Power powerInstance;
	
	GameObject thisGameObject;
	GameObject otherGameObject;
	Transform thisTransform;
	Transform otherTransform;
	Mivolor_Client myClient;
	Vector3 cameraInitialPos;
	Transform myCamera;
	bool combineHasAnimation;
	SN_2dSprite iceTile; 
	SN_2dSprite fireTile; 		
	/// <summary>
	/// Index 0 holds the minimum and index 1 the maximum of the tile positions. 2000 marks "not set
	/// yet".
	/// </summary>
	float[] xCoord = new float[2];
	float[] yCoord = new float[2];
	bool testMode;
	
	/// <summary>
	/// Caches the main camera and its starting position; CenterLevel restores that position before
	/// placing the camera over each level.
	/// </summary>
	public virtual void  Awake (){
		myCamera = Camera.main.transform;
		cameraInitialPos = myCamera.position;
		hasTutorial = false;
		Mivolor_Client.instance.PositionBG ();
		testMode = Mivolor_Client.instance.testMode;
	}
	
	public virtual void  Start (){
		GC.Collect ();
	}
	
	// Levels
	public virtual IEnumerator  CreateLevel (){
		
		// Outside tutorial scenes the tutorial manager decides. Tutorial scenes always count as
		// having one. In test mode neither branch runs, so the value from Awake (false) stays.
		if(!tutorial && !testMode)
			hasTutorial = Mivolor_Tutorial.instance.TutorialCheck(Mivolor_Client.instance.levelOpen);
		else if(!testMode)
			hasTutorial = true;
		numberOfStars = 0;
		// BuildTiles does not reset tileLineLength itself, so this reset is what starts its first
		// row at column 1. BuildWalls and BuildSpecials reset their own.
		tileLineLength = 1;
		yield return null;
		// BuildLevel splits all three strings, but only thisTiles is checked here.
		if(thisTiles != null)
			BuildLevel();
		Mivolor_TwinController.instance.spritesFolder = spritesFolder;
		Mivolor_TwinController.instance.collidersFolder = collidersFolder;
		Mivolor_TwinController.instance.levelBuilder = this;
		// Initiate receives the start positions, layers and finals that BuildSpecials just wrote,
		// so it must come after BuildLevel.
		Mivolor_TwinController.instance.Initiate(this.iceStart, this.fireStart, this.iceLayer, this.fireLayer, this.iceFinal, this.fireFinal);
		StartCoroutine (LevelStart());
	}
	
	public virtual IEnumerator  ChangeLevel (int i){
		// One past the last level returns to the main menu instead of tearing down and rebuilding.
		if (i == Mivolor_Client.instance.numberOfLevels+1) {
			Mivolor_Client.instance.menuGoTo = 1;
			Mivolor_Client.instance.NextScene ("Mivolor_MainMenu");
		} else {			
			iceTile = null;
			fireTile = null;
			Mivolor_TwinController.instance.Terminate ();
			// Drops the row references. The row objects themselves go with tilesFolder below.
			for (tileCounter = 0; tileCounter < lineFolders.Length; tileCounter++) {
				lineFolders [tileCounter] = null;
			}
			
			// Unity's Destroy takes effect at the end of the frame, so the yields that follow give
			// each removal a frame to complete before more work is done.
			Destroy (tilesFolder.gameObject);
			otherGameObject = new GameObject("Tiles");
			thisTransform = otherGameObject.transform;
			thisTransform.parent = spritesFolder;
			tilesFolder = thisTransform;
			
			yield return null;
			
			// The new colliders folder is placed under spritesFolder's parent, a sibling of
			// spritesFolder, matching where collidersFolder is expected.
			Destroy (collidersFolder.gameObject);
			otherGameObject = new GameObject("Colliders");
			thisTransform = otherGameObject.transform;
			thisTransform.parent = spritesFolder.parent;
			collidersFolder = thisTransform;
			
			yield return null;
			GC.Collect();
			
			yield return null;
			// levelOpen changes only after teardown. GameGodInit then starts the next level from
			// it.
			Mivolor_Client.instance.levelOpen = i;
			
			if(!tutorial)
				gameGod.GameGodInit();
			else
				Mivolor_GameGodTutorial.instance.GameGodInit();
		}
	}
	public virtual IEnumerator  DestroyLevel (int i){
		// Level 31 leaves for the main menu. Any other value runs the same teardown as
		// ChangeLevel, but without the extra frame waits, the garbage collection or GameGodInit.
		if(i == 31)
			Mivolor_Client.instance.NextScene("Mivolor_MainMenu");
		else
		{
			iceTile = null;
			fireTile = null;
			Mivolor_TwinController.instance.Terminate();
			for (tileCounter = 0; tileCounter < lineFolders.Length; tileCounter++) {
				lineFolders[tileCounter] = null;
			}
			
			Destroy(tilesFolder.gameObject);
			otherGameObject = new GameObject("Tiles");
			thisTransform = otherGameObject.transform;
			thisTransform.parent = spritesFolder;
			tilesFolder = thisTransform;
			
			yield return null;
			
			Destroy(collidersFolder.gameObject);
			otherGameObject = new GameObject("Colliders");
			thisTransform = otherGameObject.transform;
			thisTransform.parent = spritesFolder.parent;
			collidersFolder = thisTransform;
			
			Mivolor_Client.instance.levelOpen = i;
			
		}
	}
	
	// Scripted events
	public virtual IEnumerator  LevelStart (){
		// Pushes rows off screen by 480, even indices to the right and odd ones to the left. The
		// MoveLine calls later in LevelStart move each row back by the opposite amount to its
		// built position.
		if(lineFolders[0])lineFolders[0].position = lineFolders[0].position + new Vector3(480, 0, 0);
		if(lineFolders[1])lineFolders[1].position = lineFolders[1].position - new Vector3(480, 0, 0);
		if(lineFolders[2])lineFolders[2].position = lineFolders[2].position + new Vector3(480, 0, 0);
		if(lineFolders[3])lineFolders[3].position = lineFolders[3].position - new Vector3(480, 0, 0);
		if(lineFolders[4])lineFolders[4].position = lineFolders[4].position + new Vector3(480, 0, 0);
		if(lineFolders[5])lineFolders[5].position = lineFolders[5].position - new Vector3(480, 0, 0);
		if(lineFolders[6])lineFolders[6].position = lineFolders[6].position + new Vector3(480, 0, 0);
		if(lineFolders[7])lineFolders[6].position = lineFolders[6].position - new Vector3(480, 0, 0);
		
		// worldOffset was computed during BuildTiles from the unshifted tiles, so the offsets
		// above do not affect where the camera lands.
		CenterLevel();
		
		yield return null;
		// Grants the stars the level lacks, up to three. For example, with one star placed
		// StarPicked runs twice and numberOfStars ends at 3. With three or more pickups it runs
		// zero times.
		for(;numberOfStars<3;numberOfStars++)
			Mivolor_Score.instance.StarPicked();
		
		Mivolor_TwinController.instance.StartCoroutine (Mivolor_TwinController.instance.LevelStartAnimation(iceTile, fireTile));
		
		timeCounter = 0;
		// Waits about one second. Time is added after each frame, so the wait lasts at least the
		// target and ends on a frame boundary.
		while(timeCounter < 1)
		{
			yield return null;
			timeCounter += Time.deltaTime;
		}
		// The ready animation and level display play only when the level is neither skipped nor
		// showing its solution, and only outside tutorial scenes. shouldPlayGo follows the skip
		// and solution checks alone.
		if(!Mivolor_TwinController.instance.skipLevel && !Mivolor_TwinController.instance.viewSolution)
		{
				if(!tutorial)
				{
					ready.animation["Readyyy"].speed = 0.8f;
					ready.animation.Play();
					gameGod.ShowLevel(Mivolor_Client.instance.levelOpen);
				}
			Mivolor_TwinController.instance.shouldPlayGo = true;
		}
		else
			Mivolor_TwinController.instance.shouldPlayGo = false;
		
		// Rows slide back one at a time, 0.5 s apart, from the top row down. Each row moves
		// opposite to its earlier offset.
		MoveLine(0, new Vector3(-480,0,0));
		timeCounter = 0;
		while(timeCounter < 0.5f)
		{
		yield return null;
		timeCounter += Time.deltaTime;
		}
		MoveLine(1, new Vector3(480,0,0));
		timeCounter = 0;
		while(timeCounter < 0.5f)
		{
		yield return null;
		timeCounter += Time.deltaTime;
		}
		MoveLine(2, new Vector3(-480,0,0));
		timeCounter = 0;
		while(timeCounter < 0.5f)
		{
		yield return null;
		timeCounter += Time.deltaTime;
		}
		MoveLine(3, new Vector3(480,0,0));
		timeCounter = 0;
		while(timeCounter < 0.5f)
		{
		yield return null;
		timeCounter += Time.deltaTime;
		}
		MoveLine(4, new Vector3(-480,0,0));
		timeCounter = 0;
		while(timeCounter < 0.5f)
		{
		yield return null;
		timeCounter += Time.deltaTime;
		}
		MoveLine(5, new Vector3(480,0,0));
		timeCounter = 0;
		while(timeCounter < 0.5f)
		{
		yield return null;
		timeCounter += Time.deltaTime;
		}
		MoveLine(6, new Vector3(-480,0,0));
		// The tutorial panel enters together with row 6.
		if(hasTutorial && !tutorial)
			Mivolor_Tutorial.instance.StartCoroutine (Mivolor_Tutorial.instance.TutorialEnter());
		timeCounter = 0;
		while(timeCounter < 0.5f)
		{
		yield return null;
		timeCounter += Time.deltaTime;
		}
		// lineFolders[7] is never filled by CreateParent, so this call returns without moving
		// anything.
		MoveLine(7, new Vector3(480,0,0));
	}
	public virtual IEnumerator  LevelEnd (){
			
			// Clears stars and score first. The rows then leave in reverse order, each pushed back
			// to the side it entered from, 0.5 s apart.
			Mivolor_TwinController.instance.KillStars();
			Mivolor_Score.instance.ResetIt();
			MoveLine(7, new Vector3(-480,0,0));
			timeCounter = 0;
			while(timeCounter < 0.5f)
			{
			yield return null;
			timeCounter += Time.deltaTime;
			}
			MoveLine(6, new Vector3(480,0,0));
			// The tutorial panel exits with row 6, mirroring its entrance.
			if(!tutorial && hasTutorial)
				Mivolor_Tutorial.instance.StartCoroutine (Mivolor_Tutorial.instance.TutorialExit());
			timeCounter = 0;
			while(timeCounter < 0.5f)
			{
			yield return null;
			timeCounter += Time.deltaTime;
			}
			MoveLine(5, new Vector3(-480,0,0));
			timeCounter = 0;
			while(timeCounter < 0.5f)
			{
			yield return null;
			timeCounter += Time.deltaTime;
			}
			MoveLine(4, new Vector3(480,0,0));
			timeCounter = 0;
			while(timeCounter < 0.5f)
			{
			yield return null;
			timeCounter += Time.deltaTime;
			}
			MoveLine(3, new Vector3(-480,0,0));
			timeCounter = 0;
			while(timeCounter < 0.5f)
			{
			yield return null;
			timeCounter += Time.deltaTime;
			}
			MoveLine(2, new Vector3(480,0,0));
			timeCounter = 0;
			while(timeCounter < 0.5f)
			{
			yield return null;
			timeCounter += Time.deltaTime;
			}
			MoveLine(1, new Vector3(-480,0,0));
			timeCounter = 0;
			while(timeCounter < 0.5f)
			{
			yield return null;
			timeCounter += Time.deltaTime;
			}
			MoveLine(0, new Vector3(480,0,0));
			
	}
	/// <summary>
	/// The tween starts from the row's current position, so the target is relative to wherever the
	/// row is at call time.
	/// </summary>
	public virtual void  MoveLine ( int i ,   Vector3 v ){
		if(lineFolders[i])lineTweeners[i].MoveFromTo(lineFolders[i].position, lineFolders[i].position + v, 6f, false, false, 1);
	}
	
	void  BuildLevel (){
		// Order matters: WallPicker reads the tiles array, and InsertSpecial finds start tiles by
		// their Level_Tile names.
		BuildTiles();
		BuildWalls();
		BuildSpecials();
	}
	void BuildSky(){
		// Sprite at the screen centre (240,160) on layer -10. It is parented to the camera so it
		// follows camera moves.
		bgSky = SN_2dEngine.instance.CreateSprite (new Vector2(240, 160), 1, 0, -10, false);
		bgSky.RenameSprite("BGSky");
		bgSky.myTransform.parent = myCamera;
	}
	
    void  BuildSpecials (){
        // Uses the same grid as the tiles (start 58,250, 52 across, 36 down), so a special sits on
        // the tile with the same index.
        tileCounter = 0;
        lineCounter = 1;
        tileX = 58;
        tileY = 286 - 36;		
		tileLineLength = 1;
		// Splits on ','. The last element is forced to "0", which matches no case in
		// InsertSpecial, so that cell places nothing.
		specials = thisSpecials.Split (","[0]);
		specials[specials.Length-1] = "0";
		thisTransform = lineFolders[0];
		while(tileCounter < specials.Length){	
		
			myTile = specials[tileCounter];
			// The layer grows with the row: row 1 passes 5 and row 2 passes 10, so lower rows draw
			// at higher layer values.
			InsertSpecial(myTile,tileX,tileY, lineCounter * 5);
			// After column 9 (x = 58 + 8 × 52 = 474) the next cell returns to x = 58, 36 lower.
			if(tileLineLength == 9){
				tileLineLength = 1;
				lineCounter++;
				tileY -= 36;
				tileX = 58;
				// Rows 7 and beyond keep the previous folder because only six row folders are used
				// here.
				if(lineCounter < 7)
					thisTransform = lineFolders[lineCounter -1];
				
				
			}
			else{
				tileX += 52;
				tileLineLength++;
			}
			tileCounter++;
		}
    }
    void  BuildTiles (){
        tileCounter = 0;
        lineCounter = 1;
        tileX = 58;
        tileY = 286-36;
        // Splits on ','. The last element is forced to "0", so that cell makes neither a sprite
        // nor a collider.
        tiles = thisTiles.Split (","[0]);
		tiles[tiles.Length-1] = "0";
		// CreateParent sets thisTransform to the new row folder, and InsertTile parents into it.
		CreateParent ("Tile",lineCounter,tileY);
		while(tileCounter < tiles.Length){	
		
			myTile = tiles[tileCounter];
			InsertTile(myTile,tileX,tileY, lineCounter * 5);
			if(tileLineLength == 9){
				tileLineLength = 1;
				lineCounter++;
				tileY -= 36;
				tileX = 58;
				CreateParent ("Tile",lineCounter,tileY);
				
			}
			else{
				tileX += 52;
				tileLineLength++;
			}
			tileCounter++;
		}
		// Runs before walls and specials exist, so only tile sprites set the level bounds.
		GetLevelCenter();
    }
    void  GetLevelCenter (){
	tileCounter = 0;
	// 2000 acts as "unset". A sprite exactly at 2000 would be treated as unset, and an empty tiles
	// folder leaves worldOffset at 2000.
	xCoord[0] = 2000;
	xCoord[1] = 2000;
	yCoord[0] = 2000;
	yCoord[1] = 2000;
	Component[] spritesInLevel = tilesFolder.GetComponentsInChildren (typeof(SN_2dSprite));
		while(tileCounter < spritesInLevel.Length){
		thisSprite = ((SN_2dSprite) spritesInLevel[tileCounter]);
			if(xCoord[0] == 2000)
				xCoord[0] = thisSprite.myTransform.position.x;
			else if(thisSprite.myTransform.position.x < xCoord[0])
				xCoord[0] = thisSprite.myTransform.position.x;
			if(xCoord[1] == 2000)
				xCoord[1] = thisSprite.myTransform.position.x;
			else if(thisSprite.myTransform.position.x > xCoord[1])
				xCoord[1] = thisSprite.myTransform.position.x;
			
			if(yCoord[0] == 2000)
				yCoord[0] = thisSprite.myTransform.position.y;
			else if(thisSprite.myTransform.position.y < yCoord[0])
				yCoord[0] = thisSprite.myTransform.position.y;
			if(yCoord[1] == 2000)
				yCoord[1] = thisSprite.myTransform.position.y;
			else if(thisSprite.myTransform.position.y > yCoord[1])
				yCoord[1] = thisSprite.myTransform.position.y;
			
			++tileCounter;
		}
		
		// Example: tiles spanning x 58 to 474 give (58 + 474) / 2 = 266.
		worldOffset.x = Mathf.Round((xCoord[0] + xCoord[1]) / 2);
		worldOffset.y = Mathf.Round((yCoord[0] + yCoord[1]) / 2);
	
	}
	
	void CenterLevel(){
		if(hasTutorial) {
			// Puts the tutorial 630 units right of the rightmost tile. For example, a max x of 300
			// gives 930.
			float playerEntPosition = Mathf.Round(xCoord[1]) + 240 + 150 + 240;
             if(Mivolor_Tutorial.instance != null)
			Mivolor_Tutorial.instance.TutorialPosition(new Vector2(playerEntPosition,
																  worldOffset.y + 160));
			// Shifts the camera toward the tutorial. With worldOffset.x 150 and entry 930:
			// round((150 + 930 − 480) / 2) − 10 = 300 − 10 = 290.
			worldOffset.x = Mathf.Round((worldOffset.x + playerEntPosition - 480) /2) - 10;
		}
		// Resets to the starting position so z and any earlier level's shift are discarded before
		// x and y are set again.
		myCamera.position = cameraInitialPos;
		Vector3 cameraPosition = myCamera.position;
		cameraPosition.x = worldOffset.x;
		
		// Theme 2 raises the camera 40 above the centre; other themes raise it 10.
		if(Mivolor_Client.instance.currentTheme == 2)
			cameraPosition.y = worldOffset.y + 40;
		else
			cameraPosition.y = worldOffset.y + 10;
		myCamera.position = cameraPosition;
		
	}
	
	void CombineToMesh(GameObject go){
		SN_2dEngine.instance.CombineChildSprites(go, combineHasAnimation);
	}
	
	void CreateParent(String s, int i, float thisY){
		thisGameObject = new GameObject(s+i);
		thisTransform = thisGameObject.transform;
		thisTransform.parent = tilesFolder.transform;
		// Only rows numbered below 8 get a lineFolders slot, a tweener and a collider. Later rows
		// are plain parents.
		if(i < lineFolders.Length){
			lineFolders[i-1] = thisTransform;
			lineTweeners[i-1] = (SN_Tweener) thisGameObject.AddComponent("SN_Tweener");
			thisBoxCollider = (BoxCollider) thisGameObject.AddComponent("BoxCollider");
			// Collider spans the full 480-wide row and one row high. For row 1, thisY 250 gives a
			// centre y of 250 − 159 = 91. It uses layer 25.
			thisBoxCollider.size = new Vector3(480,36,1);
			thisBoxCollider.center = new Vector3(thisBoxCollider.center.x, thisY - 159, -100);
			thisGameObject.layer = 25;
		}

	}
	
    void  BuildWalls (){
        tileCounter = 0;
        // Walls start one row above the tiles (y 286, row 0). Wall row r lines up with tile row r
        // and is parented to lineFolders[r−1], so it slides with that row. Row 0 shares folder 0.
        lineCounter = 0;
        tileX = 58;
        tileY = 286;
        tileLineLength = 1;
		walls = thisWalls.Split (","[0]);
		walls[walls.Length-1] = "0";
		thisTransform = lineFolders[0];
		while(tileCounter < walls.Length){	
		
			myTile = walls[tileCounter];
			// Passes the cell index as place so WallPicker can read neighbouring tiles.
			InsertWall(myTile,tileX,tileY, lineCounter * 5, tileCounter);
			if(tileLineLength == 9){
				tileLineLength = 1;
				lineCounter++;
				tileY -= 36;
				tileX = 58;	
				if(lineCounter < 7){
					if(lineCounter == 0)
						thisTransform = lineFolders[0];
					else
						thisTransform = lineFolders[lineCounter-1];
				}
				
			}
			else{
				tileX += 52;
				tileLineLength++;
			}
			tileCounter++;
		}
	
    }
    void  InsertTile ( String typeOf ,   float PosX ,   float PosY ,   int line  ){
	// The image step runs first. Its sprite, null for "0", goes to the collider step, and the
	// ghost collider relies on thisGhost, which the image step set.
	InsertTileCollider(InsertTileImage (typeOf ,   PosX ,   PosY ,   line  ),typeOf);
	}
	
	SN_2dSprite InsertSpecial ( String typeOf ,   float PosX ,   float PosY ,   int line){
		thisSprite = null;
		switch (typeOf){
			case "IceStart":
			// Ice and fire starts sit four layers above the row base.
			iceLayer = line + 4;
			iceStart = new Vector2(PosX,PosY);
			// The tile with the same index must still carry its Level_Tile name (digit, ghost or
			// default types). Otherwise Find returns null and GetComponent throws.
			iceTile = (SN_2dSprite) GameObject.Find("Level_Tile"+tileCounter).GetComponent (typeof(SN_2dSprite));
			break;
			case "FireStart":
			fireLayer = line + 4;	
			fireStart = new Vector2(PosX,PosY);	
			fireTile = (SN_2dSprite) GameObject.Find("Level_Tile"+tileCounter).GetComponent (typeof(SN_2dSprite));			
			break;			
			case "FireFinal":
			// The sprite sits 16 above the cell. Its collider is brought back to the cell centre
			// plus 1.
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX+1, PosY+16),0,238, line, false);
			thisSprite.AnimStartFrom(194);
			thisSprite.ChangeLayer(line + 2);
			thisSprite.RenameSprite("FireFinal");			
			thisSprite.myTransform.parent = thisTransform;	
			iceFinal = (Mivolor_Final)thisSprite.myGameObject.AddComponent("Mivolor_Final");	
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("BoxCollider", typeof(GameObject)));
			thisInstance.layer = 8;
			thisInstance.name = "FireFinal";
			otherTransform = thisInstance.transform;
            otherTransform.localScale = new Vector3(52f, 36f, 1);
			otherTransform.position = new Vector3(thisSprite.myTransform.position.x + 1, thisSprite.myTransform.position.y - 16 + 1f,-50);
			otherTransform.parent = collidersFolder;
			break;			
			case "IceFinal":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY+16),0, 194, line, false);
			thisSprite.AnimStartFrom(194);
			thisSprite.ChangeLayer(line + 2);
			thisSprite.RenameSprite("IceFinal");
			thisSprite.myTransform.parent = thisTransform;
			fireFinal = (Mivolor_Final)thisSprite.myGameObject.AddComponent("Mivolor_Final");	
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("BoxCollider", typeof(GameObject)));
			thisInstance.layer = 8;
			thisInstance.name = "IceFinal";
			otherTransform = thisInstance.transform;
            otherTransform.localScale = new Vector3(52f, 36f, 1);
			otherTransform.position = new Vector3(thisSprite.myTransform.position.x + 1, thisSprite.myTransform.position.y - 16 + 1f,-50);
			otherTransform.parent = collidersFolder;
			break;
			case "Box":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX-1,PosY + 12),0, 221, line+5, false);
			thisSprite.AnimStartFrom(194);
			boxInstance = (Mivolor_Box) thisSprite.gameObject.AddComponent("Mivolor_Box");
			boxInstance.collidersFolder = collidersFolder;
			boxInstance.myFolder = thisTransform;
			// Initiate runs before twinController is assigned, so it cannot rely on it.
			boxInstance.Initiate();
			boxInstance.twinController = Mivolor_TwinController.instance;
			thisSprite.myTransform.parent = thisTransform;
			break;
			case "Star":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX+1,PosY + 25),3, 4, line+5, false);
			thisSprite.AnimStartFrom(327);
			starInstance = (Mivolor_Star) thisSprite.gameObject.AddComponent("Mivolor_Star");
			// Named by numberOfStars+1. Power pickups also advance the count, so a power built
			// earlier raises the star's number.
			thisSprite.RenameSprite("Star"+(numberOfStars+1));
			starInstance.collidersFolder = collidersFolder;
			starInstance.myFolder = thisTransform;
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("SphereCollider", typeof(GameObject)));
			thisInstance.layer = 13;
			thisInstance.name = "Star";
			otherTransform = thisInstance.transform;
			// 0.2 × 80 gives a sphere scale of 16, centred one unit above the cell.
			otherTransform.localScale = new Vector3(0.2f,0.2f,0.2f) * 80;
			otherTransform.position = new Vector3(PosX - 240, PosY - 160 + 1f,-70);
			otherTransform.parent = collidersFolder;
			starInstance.InitiatePickable(thisSprite, otherTransform);
			// starParticles needs an entry for every pickup index reached, powers included.
			starInstance.myParticles = starParticles[numberOfStars];
			numberOfStars++;
			starInstance.myParticles.transform.position = new Vector3(PosX-1-240,PosY+25-160, 100 - line - 4.5f);
			starInstance.myShadow = SN_2dEngine.instance.CreateSprite(thisSprite.position2d - new Vector2(0,9),0, 55, thisSprite.layer2d - 1.5f, false);			
			starInstance.myShadow.myTransform.parent = thisTransform;
			// The shadow size is stored at half scale. Both sprites are then scaled to zero, so
			// the star starts hidden and its stored sizes are used to bring it back.
			starInstance.shadowSize = new Vector2(starInstance.myShadow.scale2d.x * 0.5f,
			                                      starInstance.myShadow.scale2d.y * 0.5f);
			starInstance.starSize = thisSprite.scale2d;
			thisSprite.Scale2D(0,0);
			starInstance.myShadow.Scale2D(0,0);
			thisSprite.myTransform.parent = thisTransform;
			break;			
			case "Power":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX-1,PosY + 25),3,0, line+5, false);
			powerInstance = (Mivolor_Power) thisSprite.gameObject.AddComponent("Mivolor_Power");
			powerInstance.collidersFolder = collidersFolder;
			powerInstance.myFolder = thisTransform;
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("SphereCollider", typeof(GameObject)));
			thisInstance.layer = 13;
			thisInstance.name = "Power";
			otherTransform = thisInstance.transform;
			otherTransform.localScale = new Vector3(0.2f,0.2f,0.2f) * 80;
			otherTransform.position = new Vector3(PosX - 240, PosY - 160 + 1f,-70);
			otherTransform.parent = collidersFolder;
			powerInstance.InitiatePickable(thisSprite, otherTransform);
			// Counts toward numberOfStars too, which shifts later stars' particle index and names.
			numberOfStars++;
			powerInstance.myShadow = SN_2dEngine.instance.CreateSprite(thisSprite.position2d - new Vector2(0,10),0, 55, thisSprite.layer2d - 1.5f, false);			
			powerInstance.myShadow.myTransform.parent = thisTransform;
			powerInstance.myShadow.Scale2D (powerInstance.myShadow.scale2d.x * 0.5f, powerInstance.myShadow.scale2d.y * 0.5f);
			// Frames 0 to 3 and back, so the power pulses.
			thisSprite.StartDefinedAnimation(new int[] {0,1,2,3,2,1,0},2.5f, -1, true);
			thisSprite.myTransform.parent = thisTransform;
			break;			
			case "Oil":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY),3, 39, line, false);
			thisSprite.ChangeLayer(line + 2);
			thisSprite.RenameSprite("Oil");
			thisSprite.myTransform.parent = thisTransform;
			thisOil = (Mivolor_Oil)thisSprite.myGameObject.AddComponent("Mivolor_Oil");
			thisOil.mySprite = thisSprite;
			thisOil.mySize = thisSprite.scale2d;
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("BoxCollider", typeof(GameObject)));
			thisInstance.layer = 8;
			thisInstance.name = "Oil";
			otherTransform = thisInstance.transform;
            otherTransform.localScale = new Vector3(52f, 36f, 80);
			// The collider is placed from the sprite's own coordinates, moved by −240 and −160
			// into collider space.
			otherTransform.position = new Vector3(thisSprite.px - 240, thisSprite.py - 160 + 1f,-8.5f);
			otherTransform.parent = collidersFolder;
			thisOil.myCollider = otherTransform.collider;
			break;
		}
		return thisSprite;
	}
	/// <summary>
	/// The digits "1" to "9" use the named frames tile1 to tile9 of sheet 1. breakable, ghost and
	/// the sliders add behaviour or idle animations. "0" returns null. Any other string falls to
	/// frame 204 of sheet 0. Only the digit, ghost and default sprites keep the Level_Tile name.
	/// </summary>
	SN_2dSprite InsertTileImage ( String typeOf ,   float PosX ,   float PosY ,   int line  ){
		switch (typeOf){
			case "1":			
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY),1,SN_2dEngine.instance.ReturnNameInt(1,"tile1"),line,true);
			thisSprite.RenameSprite("Level_Tile"+tileCounter);
			thisSprite.myTransform.parent = thisTransform;			
			return thisSprite;
			case "2":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY),1,SN_2dEngine.instance.ReturnNameInt(1,"tile2"),line,true);
			thisSprite.RenameSprite("Level_Tile"+tileCounter);
			thisSprite.myTransform.parent = thisTransform;			
			return thisSprite;
			case "3":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY),1,SN_2dEngine.instance.ReturnNameInt(1,"tile3"),line,true);
			thisSprite.RenameSprite("Level_Tile"+tileCounter);
			thisSprite.myTransform.parent = thisTransform;			
			return thisSprite;
			case "4":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY),1,SN_2dEngine.instance.ReturnNameInt(1,"tile4"),line,true);
			thisSprite.RenameSprite("Level_Tile"+tileCounter);
			thisSprite.myTransform.parent = thisTransform;			
			return thisSprite;
			case "5":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY),1,SN_2dEngine.instance.ReturnNameInt(1,"tile5"),line,true);
			thisSprite.RenameSprite("Level_Tile"+tileCounter);
			thisSprite.myTransform.parent = thisTransform;			
			return thisSprite;
			case "6":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY),1,SN_2dEngine.instance.ReturnNameInt(1,"tile6"),line,true);
			thisSprite.RenameSprite("Level_Tile"+tileCounter);
			thisSprite.myTransform.parent = thisTransform;			
			return thisSprite;
			case "7":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY),1,SN_2dEngine.instance.ReturnNameInt(1,"tile7"),line,true); 
			thisSprite.RenameSprite("Level_Tile"+tileCounter);
			thisSprite.myTransform.parent = thisTransform;			
			return thisSprite;
			case "8":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY),1,SN_2dEngine.instance.ReturnNameInt(1,"tile8"),line,true);
			thisSprite.RenameSprite("Level_Tile"+tileCounter);
			thisSprite.myTransform.parent = thisTransform;			
			return thisSprite;
			case "9":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY),1,SN_2dEngine.instance.ReturnNameInt(1,"tile9"),line,true);
			thisSprite.RenameSprite("Level_Tile"+tileCounter);
			thisSprite.myTransform.parent = thisTransform;			
			return thisSprite;
			case "breakable":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY),0,233, line, false);
			thisSprite.AnimStartFrom(194);
			thisSprite.RenameSprite("Breakable");
			thisSprite.myTransform.parent = thisTransform;	
			thisBreakable = (Mivolor_Breakable)thisSprite.myGameObject.AddComponent("Mivolor_Breakable");
			thisBreakable.movableObjects = movableObjects;
			thisBreakable.mySprite = thisSprite;
			return thisSprite;
			case "ghost":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY),4,0, line + .5f, false);
			thisSprite.RenameSprite("Level_Tile"+tileCounter);
			thisSprite.myTransform.parent = thisTransform;	
			thisGhost = (Mivolor_Ghost)thisSprite.myGameObject.AddComponent("Mivolor_Ghost");	
			thisGhost.mySprite = thisSprite;
			return thisSprite;
			case "sliderUp":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY+2), 0, 204, line, false);
			thisSprite.AnimStartFrom(194);
			thisSprite.SetMaxFramesPerAnimation(9);
			thisSprite.IDLEAnimation(72,80,2.6f);
			thisSprite.RenameSprite("sliderUp");
			thisSprite.myTransform.parent = thisTransform;		
			return thisSprite;
			case "sliderDown":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY+2),0, 204, line, false);
			thisSprite.AnimStartFrom(194);
			thisSprite.SetMaxFramesPerAnimation(9);
			thisSprite.IDLEAnimation(81,89,2.6f);
			thisSprite.RenameSprite("sliderDown");
			thisSprite.myTransform.parent = thisTransform;			
			return thisSprite;
			case "sliderLeft":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY), 0, 248, line, false);
			thisSprite.AnimStartFrom(194);
			thisSprite.SetMaxFramesPerAnimation(9);
			thisSprite.IDLEAnimation(54,62,2.9f);
			thisSprite.RenameSprite("sliderLeft");
			thisSprite.myTransform.parent = thisTransform;		
			return thisSprite;
			case "sliderRight":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY), 0, 257, line, false);
			thisSprite.AnimStartFrom(194);
			thisSprite.SetMaxFramesPerAnimation(9);
			thisSprite.IDLEAnimation(63,71,2.9f);
			thisSprite.RenameSprite("sliderRight");
			thisSprite.myTransform.parent = thisTransform;		
			return thisSprite;
			case "0":			
			thisSprite = null;
			return thisSprite;
			default:
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX, PosY),0, 204, line, true);
			thisSprite.RenameSprite("Level_Tile"+tileCounter);
			thisSprite.myTransform.parent = thisTransform;			
			return thisSprite;
		}
	}
	/// <summary>
	/// Every type except "0" gets a 52 × 36 × 80 box at the cell. For example, px 58 and py 250
	/// give (58 − 240, 250 − 160 + 1, −8) = (−182, 91, −8).
	/// </summary>
	void  InsertTileCollider ( SN_2dSprite tile ,   String typeOf  ){
		switch (typeOf){
			case "0":
			return;			
			case "breakable":
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("BoxCollider", typeof(GameObject)));
			thisInstance.layer = 8;
			thisInstance.name = "Breakable";
			otherTransform = thisInstance.transform;
            otherTransform.localScale = new Vector3(52f, 36f, 80);
            otherTransform.position = new Vector3(tile.px - 240, tile.py - 160 + 1f,-8);
			otherTransform.parent = collidersFolder;
			// The breakable collider is linked to the sprite through physicBody.
			tile.physicBody = otherTransform;
			break;			
			case "ghost":
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("BoxCollider", typeof(GameObject)));
			thisInstance.layer = 8;
			thisInstance.name = "World";
			otherTransform = thisInstance.transform;
            otherTransform.localScale = new Vector3(52f, 36f, 80);
            otherTransform.position = new Vector3(tile.px - 240, tile.py - 160 + 1f, -8);
			otherTransform.parent = collidersFolder;
			// Uses thisGhost, set by InsertTileImage for this same cell just before.
			thisGhost.myCollider = thisInstance.collider;
			break;			
			case "sliderUp":
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("BoxCollider", typeof(GameObject)));
			thisInstance.layer = 8;
			thisInstance.name = "sliderUp";
			otherTransform = thisInstance.transform;
            otherTransform.localScale = new Vector3(52f, 36f, 80);
            otherTransform.position = new Vector3(tile.px - 240, tile.py - 160 + 1f,-8);
			otherTransform.parent = collidersFolder;
			break;						
			case "sliderDown":
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("BoxCollider", typeof(GameObject)));
			thisInstance.layer = 8;
			thisInstance.name = "sliderDown";
			otherTransform = thisInstance.transform;
            otherTransform.localScale = new Vector3(52f, 36f, 80);
            otherTransform.position = new Vector3(tile.px - 240, tile.py - 160 + 1f,-8);
			otherTransform.parent = collidersFolder;
			break;						
			case "sliderRight":
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("BoxCollider", typeof(GameObject)));
			thisInstance.layer = 8;
			thisInstance.name = "sliderRight";
			otherTransform = thisInstance.transform;
            otherTransform.localScale = new Vector3(52f, 36f, 80);
            otherTransform.position = new Vector3(tile.px - 240, tile.py - 160 + 1f,-8);
			otherTransform.parent = collidersFolder;
			break;						
			case "sliderLeft":
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("BoxCollider", typeof(GameObject)));
			thisInstance.layer = 8;
			thisInstance.name = "sliderLeft";
			otherTransform = thisInstance.transform;
            otherTransform.localScale = new Vector3(52f, 36f, 80);
            otherTransform.position = new Vector3(tile.px - 240, tile.py - 160 + 1f, -8);
			otherTransform.parent = collidersFolder;
			break;						
			default:
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("BoxCollider", typeof(GameObject)));
			thisInstance.layer = 8;
			thisInstance.name = "World";
			otherTransform = thisInstance.transform;
            otherTransform.localScale = new Vector3(52f, 36f, 80);
            otherTransform.position = new Vector3(tile.px - 240, tile.py - 160 + 1f, -8);
			otherTransform.parent = collidersFolder;
			break;						
		}	
	}
	void  InsertWall ( String typeOf ,   float PosX ,   float PosY ,   int line ,   int tile ){
	InsertWallCollider (InsertWallImage (typeOf ,   PosX ,   PosY ,   line ,   tile  ),typeOf);
	}
	/// <summary>
	/// The frame comes from WallPicker on layer line+6. On theme 2, types 1 and 2 add a "wall0"
	/// sprite on line+1 and return it, so their colliders are placed from that sprite, which is
	/// offset by 1.
	/// </summary>
	SN_2dSprite InsertWallImage ( String typeOf ,   float PosX ,   float PosY ,   int line ,   int tile  ){
		switch (typeOf){
			case "1":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX,PosY),1,WallPicker(1,tile),line + 6,true);
			thisSprite.RenameSprite("WallSprite");
			thisSprite.myTransform.parent = thisTransform;
			if(Mivolor_Client.instance.currentTheme == 2) {
				thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX,PosY-1),1,"wall0",line + 1,true);
				thisSprite.RenameSprite("WallSprite");
				thisSprite.myTransform.parent = thisTransform;
			}
			return thisSprite;
			case "2":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX,PosY),1,WallPicker(2,tile),line + 6,true);
			thisSprite.RenameSprite("2WallsSprite");
			thisSprite.myTransform.parent = thisTransform;	
			if(Mivolor_Client.instance.currentTheme == 2) {
				thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX-1,PosY),1,"wall0",line + 1,true);
				thisSprite.RenameSprite("WallSprite");
				thisSprite.myTransform.parent = thisTransform;
			}
			return thisSprite;
			case "3":
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(PosX,PosY),1,WallPicker(3,tile),line + 6,true);
			thisSprite.RenameSprite("WallSprite");
			thisSprite.myTransform.parent = thisTransform;			
			return thisSprite;
			default:
			return null;			
		}
	}
	
	/// <summary>
	/// Builds a four-cell solid/empty pattern from the tiles around a wall cell and maps it to a
	/// named wall frame.
	/// </summary>
	int WallPicker(int typeOf, int place){
		wallStart = 194;
		wallLayer = 0;
		switch (typeOf){
			
			case 1:
				// Wall row r lines up with tile row r−1 (0-based), so place−9 is the tile at the
				// wall's height, place−10 the tile to its left, and place and place−1 the pair
				// below.
				thisVector4 = new Vector4(tileToInt(tiles[place - 10]),
										  tileToInt(tiles[place - 9 ]), 
					                      tileToInt(tiles[place - 1]),
					                      tileToInt(tiles[place]));
				if(thisVector4 == new Vector4(0,1,1,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall1");
				else if(thisVector4 == new Vector4(1,0,1,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall4");
				else if(thisVector4 == new Vector4(1,1,0,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall1");
				else if(thisVector4 == new Vector4(1,1,1,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall1");
				else if(thisVector4 == new Vector4(1,0,0,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall4");
				else if(thisVector4 == new Vector4(1,1,0,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall1");
				else if(thisVector4 == new Vector4(1,0,1,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall8");
				else if(thisVector4 == new Vector4(0,1,0,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall7");
				else if(thisVector4 == new Vector4(0,1,1,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall1");
				else if(thisVector4 == new Vector4(1,0,0,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall8");
				else if(thisVector4 == new Vector4(0,1,0,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall7");
				else if(thisVector4 == new Vector4(1,1,1,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall1");
			break;
			case 2:
				// Same idea shifted one column right: the tile at the wall's height and its right
				// neighbour, then the pair below.
				thisVector4 = new Vector4(tileToInt(tiles[place - 9]),
										  tileToInt(tiles[place - 8 ]), 
					                      tileToInt(tiles[place]),
					                      tileToInt(tiles[place + 1]));
				if(thisVector4 == new Vector4(0,1,1,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall5");
				else if(thisVector4 == new Vector4(1,0,1,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall2");
				else if(thisVector4 == new Vector4(1,1,0,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall2");
				else if(thisVector4 == new Vector4(1,1,1,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall2");
				else if(thisVector4 == new Vector4(0,0,1,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall5");
				else if(thisVector4 == new Vector4(1,0,0,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall2");
				else if(thisVector4 == new Vector4(1,1,0,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall2");
				else if(thisVector4 == new Vector4(1,0,1,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall2");
				else if(thisVector4 == new Vector4(0,1,0,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall5");
				else if(thisVector4 == new Vector4(0,1,1,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall5");
				else if(thisVector4 == new Vector4(0,0,0,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall5");
				else if(thisVector4 == new Vector4(1,0,0,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall2");
				else if(thisVector4 == new Vector4(0,0,1,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall5");
				else if(thisVector4 == new Vector4(0,1,0,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall5");
				else if(thisVector4 == new Vector4(1,1,1,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall2");
			break;			
			case 3:
				// Cells with place below 10 skip the lookup and use the fixed pattern (0,0,1,1).
				if(place < 10)
					thisVector4 = new Vector4(0,0,1,1);
				else
				thisVector4 = new Vector4(tileToInt(tiles[place - 9]),
										  tileToInt(tiles[place - 8 ]), 
					                      tileToInt(tiles[place]),
					                      tileToInt(tiles[place + 1]));
				if(thisVector4 == new Vector4(0,1,1,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall3");
				else if(thisVector4 == new Vector4(1,0,1,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall6");
				else if(thisVector4 == new Vector4(1,1,0,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall3");
				else if(thisVector4 == new Vector4(1,1,1,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall6");
				else if(thisVector4 == new Vector4(0,0,1,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall6");
				else if(thisVector4 == new Vector4(1,0,0,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall6");
				else if(thisVector4 == new Vector4(1,1,0,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall6");
				else if(thisVector4 == new Vector4(1,0,1,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall6");
				else if(thisVector4 == new Vector4(0,1,0,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall3");
				else if(thisVector4 == new Vector4(0,1,1,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall6");
				else if(thisVector4 == new Vector4(1,0,0,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall6");
				else if(thisVector4 == new Vector4(0,0,1,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall6");
				else if(thisVector4 == new Vector4(0,1,0,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall6");
				else if(thisVector4 == new Vector4(0,0,0,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall6");
				else if(thisVector4 == new Vector4(0,0,0,0))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall6");
				else if(thisVector4 == new Vector4(1,1,1,1))
					lvlthisInt = SN_2dEngine.instance.ReturnNameInt(1,"wall3");
			break;			
			default:
			break;
		}
		// When no pattern matches, lvlthisInt keeps the value from the previous call.
		return lvlthisInt;
	}
	
	/// <summary>
	/// Marks "0" and breakable cells as empty (0) and every other cell as solid (1).
	/// </summary>
	int tileToInt(String i){
		switch (i){
			case "breakable":
				return 0;
			case "0":
				return 0;
			default:
				return 1;
		}
	}
	/// <summary>
	/// Type 1 adds a vertical 8-wide bar on the cell's left edge (x − 26). Type 3 adds a horizontal
	/// 8-high bar at y − 17. Type 2 adds both. Example: px 110 and py 286 give a vertical bar at
	/// (−156, 127) and a horizontal bar at y 109, both at z −70.
	/// </summary>
	void  InsertWallCollider ( SN_2dSprite tile ,   String typeOf  ){
		switch (typeOf){
			case "1":
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("BoxCollider", typeof(GameObject)));
			thisInstance.layer = 8;
			thisInstance.name = "World";
			otherTransform = thisInstance.transform;
            otherTransform.localScale = new Vector3(8f, 36f, 40);
            otherTransform.position = new Vector3(tile.px - 240 - 26, tile.py - 160 + 1f, -70);
			otherTransform.parent = collidersFolder;
			break;			
			case "2":
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("BoxCollider", typeof(GameObject)));
			thisInstance.layer = 8;
			thisInstance.name = "World";
			otherTransform = thisInstance.transform;
            otherTransform.localScale = new Vector3(8f, 36f, 40);
            otherTransform.position = new Vector3(tile.px - 240 - 26, tile.py - 160 + 1f, -70);
			otherTransform.parent = collidersFolder;
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("BoxCollider", typeof(GameObject)));
			thisInstance.layer = 8;
			thisInstance.name = "World";
			otherTransform = thisInstance.transform;
			otherTransform.localScale = new Vector3(52f, 8f, 40);
            otherTransform.position = new Vector3(tile.px - 240, tile.py - 160 + -17f ,-70);
			otherTransform.parent = collidersFolder;
			break;			
			case "3":
			thisInstance = (GameObject) Instantiate ((GameObject) Resources.Load("BoxCollider", typeof(GameObject)));
			thisInstance.layer = 8;
			thisInstance.name = "World";
			otherTransform = thisInstance.transform;
			otherTransform.localScale = new Vector3(52f, 8f, 40);
            otherTransform.position = new Vector3(tile.px - 240, tile.py - 160 + -17f,-70);
			otherTransform.parent = collidersFolder;
			break;						
			default:

			break;
		}
	}
	/// <summary>
	/// Starts a new drift only after the previous move ends. Integer Random.Range excludes its max,
	/// so the offset is −8..7 in x and −5..4 in y around (240,160).
	/// </summary>
	void  MoveSky (){
		if(bgSky.TweenMoveEnded())
			bgSky.MoveTo (new Vector2(240,160)+ new Vector2(UnityEngine.Random.Range (-8,8), UnityEngine.Random.Range (-5,5)), 10, 0, false, false);
	}	
}
