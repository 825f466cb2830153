/*
 * Drives the ice and fire twins through one grid level: Initiate builds each twin's sprite, shadow
 * and sphere collider, LevelStartAnimation drops them in, and RunUpdate reads input and waits for
 * each round to settle. A move goes TwinMove → IceMove/FireMove, which classify the next cell from
 * raycast results in iceMoveArray/fireMoveArray, → IceAnim/FireAnim, which shift the collider one
 * cell at once and tween the sprite. Once both twins and all boxes stop, UpdateWorld and
 * GetReadyToMove read each twin's floor to start a fall, win, slide or queued move, and GameOver
 * ends the level. Most methods use the move and cell codes set in Awake and a set of shared
 * scratch fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Unity serializes the public fields, so they can be set on the scene object; the private ones
/// hold runtime state, much of which Initiate and Terminate reset between levels.
/// </summary>
public class Mivolor_TwinController : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so the controller that wakes last is the one other code reaches through
	/// instance.
	/// </summary>
	[System.NonSerialized]
	public static Mivolor_TwinController instance;
	/// <summary>
	/// When mac is set, Initiate empties this string and the player TwinMove appends each accepted
	/// move code plus a comma, so right then up gives "0,2,".
	/// </summary>
	public string s;
	public GameObject go;
	/// <summary>
	/// Counts accepted rounds: zeroed by LevelStartAnimation and SkipLevel, raised at most once per
	/// round by SendTwinUndo through canIncreaseMoves, and passed to DefineLevelClear on a win.
	/// </summary>
	public int moves;
	Mivolor_Client myClient;
	/// <summary>
	/// Replayed by RunUpdate while viewingSolution: the character at every even index is parsed as
	/// a one-digit move code and the next one is skipped, so "0,2,3" replays right, up, down.
	/// </summary>
	public string thisSolution;
	/// <summary>
	/// With go assigned, its animation plays when the ice twin lands in LevelStartAnimation.
	/// </summary>
	public bool shouldPlayGo;
	public GameObject skyAnim;
	public SN_2dSprite iceTwin, fireTwin;
	public Transform iceCollider, fireCollider;
	public Vector2 boardPosition;
	public MeshRenderer tutorialArrow1, tutorialArrow2, undoTutorial, pauseTutorial, starlessLevel1;
	public GameObject solutionTutorial;
	public GameObject undoPauseAnim;
	public GameObject tutorialArrowAnim;
	public bool tutorialArrows;
	public Mivolor_LevelBuilder levelBuilder;
	public float twinSpeed;
	public GameObject loading;
	public Transform spritesFolder;
	public Transform collidersFolder;
	public GameObject levelClearGO;
	/// <summary>
	/// SendTwinUndo runs from both IceMove and FireMove, so this gate keeps moves from growing by
	/// more than one per round; RunUpdate sets it again when the round settles.
	/// </summary>
	bool canIncreaseMoves;
	public bool gameOver;
	/// <summary>
	/// Set by SendTwinUndo and cleared by the player TwinMove; RunUpdate runs GhostsRound only when
	/// the round's move sent undo data, so a refused move leaves ghosts as they were.
	/// </summary>
	bool didUpdateUndo;
	SN_2dSprite iceShadow, fireShadow, firePowerSprite;
	Transform firePowerTransform;
	public LayerMask iceLayer, fireLayer;
	public bool levelHasBeenReset;
	public bool iceTransforming;
	public bool fireTransforming;
	/// <summary>
	/// True while a floor keeps the twin going, set by IceSlide/FireSlide or by CheckNextFloor on a
	/// slider or oil, and cleared by GetReadyToMove or when a slide is blocked or ends.
	/// </summary>
	bool iceSliding;
	bool fireSliding;
	/// <summary>
	/// Lets CheckNextFloor run at most once per twin until GetReadyToMove, CanYouIceSlide or
	/// CanYouFireSlide clear the flag again.
	/// </summary>
	bool fireNextFloorChecked;
	bool iceNextFloorChecked;
	/// <summary>
	/// Move code queued for AutoMove at the end of GetReadyToMove; empty (99) means none, and most
	/// writers only fill it while it is still empty, so the first reason found in a round wins.
	/// </summary>
	int iceAutoMove;
	int fireAutoMove;
	int lastMoveIce;
	int lastMoveFire;
	/// <summary>
	/// Five cell codes per twin indexed by direction: 0 right, 1 left, 2 up, 3 down and 4
	/// (goToFloor) the floor beneath; DetectWorld fills them and single slots are re-read before
	/// some uses.
	/// </summary>
	int[] iceMoveArray, fireMoveArray;
	public bool iceHasPower;
	public bool fireHasPower;
	public bool fireUsingPower;
	public bool icePickedPower;
	public bool firePickedPower;
	/// <summary>
	/// Step index of a powered fire move in FirePowerMove: 0 for the first cell, 1 for the second.
	/// FireAnim uses 0 to show the child sprite and start the power sprite's rotation.
	/// </summary>
	float firePowerCounter;
	/// <summary>
	/// Move codes (0-39, empty 99) index the IceAnim/FireAnim switch; cell codes (0-14) are what
	/// CheckDirection and TypeOfCollider return. Both sets are assigned in Awake and overlap
	/// numerically, e.g. goRight and nothing are both 0, so what a value means depends on where it
	/// came from.
	/// </summary>
	int counter, otherCounter, goRight, goLeft, goUp, goDown, goToFloor, idle, fakeRight, fakeLeft, fakeUp, fakeDown, fakeTwinRight, fakeTwinLeft, fakeTwinUp, fakeTwinDown, defineIdle, fall, win, shakeIdle, slideRight, slideLeft, slideUp, slideDown, againstSlideRight, againstSlideLeft, againstSlideDown, againstSlideUp, lastSlideRight, lastSlideLeft, lastSlideDown, lastSlideUp, pushedSlideRight, pushedSlideLeft, pushedSlideDown, pushedSlideUp, afterSlide, enterFall, land, usePower, losePower, sad, nothing, world, twin, power, breakable, icefloor, firefloor, icefinal, firefinal, boxx, sliderUp, sliderDown, sliderLeft, sliderRight, star, totalScore, empty;
	/// <summary>
	/// Frame index tables filled in Awake and handed to the sprite engine's defined-animation
	/// calls.
	/// </summary>
	public int[] iceRightAnim, fireIdle, iceIdle, icePreFall, firePreFall, fireFall, firePowerEyes, fireMad, firePower;
	bool playerWon;
	GameObject thisHitGO;
	Transform thisTransform;
	GameObject thisInstance;
	/// <summary>
	/// Scratch values: thisInt is the float loop index in Terminate and the Oil result in
	/// TypeOfCollider; raySize is set by CheckDirection and reused as the floor ray length in
	/// CheckNextFloor.
	/// </summary>
	float thisInt, otherInt, raySize;
	/// <summary>
	/// When set, TwinsAreNotMoving counts the twin as stopped even while a tween runs, which the
	/// looping shake, fall, against-slide and power tweens rely on; RunUpdate clears it at round
	/// end unless the last animation was shakeIdle.
	/// </summary>
	bool fireIgnoreTween, iceIgnoreTween;
	//funcSets
	float animationValue;
	/// <summary>
	/// fireNextFloor and iceNextFloor hold the cell code of the floor CheckNextFloor found ahead; a
	/// slider there (10 to 13) picks the faster pushed-slide branch in IceAnim/FireAnim.
	/// </summary>
	int maxSlideVelocity, fireNextFloor, iceNextFloor;
	bool shouldEnableUndo;
	RaycastHit hitInfo;
	bool twinFell;
	float timeCounter;
	/// <summary>
	/// Layer to apply once the twin's tween ends; 999999 means nothing pending. Moving up defers
	/// its layer change here, while moving down applies its change at once.
	/// </summary>
	float nextIceLayer, nextFireLayer;
	/// <summary>
	/// The undo snapshot of ice is taken in TwinMove before any movement, because by the time
	/// FireMove calls SendTwinUndo the ice collider has already shifted. The adjustments draw
	/// sprites 16 units above the start cell.
	/// </summary>
	Vector2 undoIcePosition, iceAdjustment, fireAdjusment;
	int undoIceLayer;
	Vector3 undoIceCollider;
	public GameObject skipGameObject;
	public Transform skipTransform;
	Vector3 skipPosition;
	/// <summary>
	/// Logical sprite target of each twin, advanced by every move case as its tween starts; later
	/// moves tween toward it plus one cell, so a move issued mid-tween still lands on the grid.
	/// </summary>
	public Vector2 lastFirePosition, lastIcePosition;
	Mivolor_Star starInstance;
	Mivolor_Power powerInstance;
	int counterArray;
	/// <summary>
	/// Set while the undo/pause tutorial animation shows on the first two levels of theme 1;
	/// GameOver and the start of a solution replay call KillUndoPauseTutorial when it is set.
	/// </summary>
	bool undoPause;
	public bool tutorial;
	/// <summary>
	/// Real time at which the level was first started; LevelStartAnimation only resets it when
	/// levelOpen differs from lastLevelOpen, so restarting the same level keeps the earlier value.
	/// </summary>
	public float solTimerBegin;
	int lastLevelOpen;
	bool levelWasSkipped;
	Vector2 powerAdjusment;
	//CLIENT
	Mivolor_Final iceFinal, fireFinal;
	SN_2dSprite iceTwinPower, fireTwinPower;
	SN_2dEngine uni2d;
	Mivolor_Star[] stars;
	Transform[] starColliders;
	Mivolor_Power[] powers;
	Transform[] powerColliders;
	Mivolor_Score twingoscore;
	Mivolor_Undo undo;
	Mivolor_FXManager fx;
	public SN_2dAudio audio2d;
	/// <summary>
	/// Input gate: each move and slide step clears it, and RunUpdate sets it again once both twins
	/// and every box have stopped.
	/// </summary>
	public bool twinsCanMove;
	bool roundReady;
	public bool shouldUpdate;
	public ParticleEmitter fireParticles1, fireParticles2, iceParticles;
	Mivolor_Box[] boxes;
	Mivolor_Box thisBox;
	Mivolor_Oil[] oil;
	Mivolor_Oil thisOil;
	Mivolor_Breakable[] breakables;
	Mivolor_Ghost[] ghosts;
	Mivolor_Breakable thisBreakable;
	public bool editorMode;
	public bool skipLevel;
	public bool viewSolution, viewingSolution;
	/// <summary>
	/// solCounter indexes thisSolution; solTimer is the time since the last replayed move, and a
	/// new move goes out only once it exceeds 1.
	/// </summary>
	public int solCounter;
	public float solTimer;
	//FUNCS
	bool canImove;
	/// <summary>
	/// One-slot input buffer: a move refused while input is closed overwrites any earlier one and
	/// is retried by CheckForMoveInCache when the round ends.
	/// </summary>
	int moveCache;
	/// <summary>
	/// Set when a twin that is already sliding gets pushed by the other; its next non-slider floor
	/// check consumes the flag instead of ending the slide.
	/// </summary>
	bool iceBeingPushed, fireBeingPushed;
	int lastAnimIce;
	int lastAnimFire;
	/// <summary>
	/// Divisor on twinSpeed for slide steps. It starts at 2 and only grows while below
	/// maxSlideVelocity, which Awake also sets to 2, so each slide step takes twinSpeed/2;
	/// TwinsAreNotMoving resets it to 2 when the twin stops.
	/// </summary>
	float lastFireSlideVelocity;
	float lastIceSlideVelocity;
	/// <summary>
	/// Set by the afterSlide case; the next TwinMove restarts the defined idle and clears it.
	/// </summary>
	bool iceDizzyIDLE, fireDizzyIDLE;
	/// <summary>
	/// Set when CheckNextFloor ends a slide; IceSlide/FireSlide then won't queue another step into
	/// an empty cell. Any IceAnim/FireAnim call other than afterSlide clears it.
	/// </summary>
	bool lastIceSlide, lastFireSlide;
	bool iceStopped, fireStopped;
	/// <summary>
	/// Makes the breakable/ghost check in RunUpdate's in-motion branch run once per round; cleared
	/// at round end and when a level starts.
	/// </summary>
	bool roundChecked;
	//mac
	bool mac;
	/// <summary>
	/// Creates the single fire power sprite and a holder object once, hidden until FireAnim's
	/// usePower case shows it. Tutorial scenes skip this, so firePowerSprite stays null there.
	/// </summary>
	public virtual void Start(){
		uni2d = SN_2dEngine.instance;
		if(!tutorial){
			firePowerSprite = uni2d.CreateSprite(new Vector2(0,0), 3, 5, 0, false);
			firePowerSprite.ScalePercent(1.05f, 1.05f);
			firePowerSprite.SetPivot(new Vector3(0,-7,0));
			// thisHitGO is borrowed to create the holder; CheckDirection later overwrites the
			// field with raycast hits, while firePowerTransform keeps the holder.
			thisHitGO = new GameObject("FirePower");
			firePowerTransform = thisHitGO.transform;
			firePowerSprite.myRenderer.enabled = false;
		}

	}
	/// <summary>
	/// Runs before Start and before Initiate: fits camera and HUD to a client flag, registers
	/// instance, fills the frame tables and every move and cell code, and caches the singletons.
	/// Mivolor_Client.instance must already exist, since it is read first.
	/// </summary>
	public virtual void Awake(){
		// When this client flag is set, the camera gets size 192 and z -192, and outside tutorials
		// the undo/pause anim rises 30, the solution button moves 60 down and 10 left, and the
		// loading anim drops 30.
		if(Mivolor_Client.instance.iPad){
			Camera.main.orthographicSize = 192;
			//camera zoom
			float myZ = -192;
			//camera position
			Vector3 tempCameraPosition = Camera.main.transform.position;
			tempCameraPosition.z = myZ;
			Camera.main.transform.position = tempCameraPosition;
			if(!tutorial){
				//undo / pause buttons
				float pauseY = undoPauseAnim.transform.position.y+30;
				Vector3 pauseTempPosition = undoPauseAnim.transform.position;
				pauseTempPosition.y = pauseY;
				undoPauseAnim.transform.position = pauseTempPosition;
				//solution button
				float solY = solutionTutorial.transform.position.y-60;
				Vector3 solTempPosition = solutionTutorial.transform.position;
				solTempPosition.y = solY;
				solutionTutorial.transform.position = solTempPosition;
				float solX = solutionTutorial.transform.position.x-10;
				solTempPosition = solutionTutorial.transform.position;
				solTempPosition.x = solX;
				solutionTutorial.transform.position = solTempPosition;
				//loading
				float loadY = loading.transform.position.y-30;
				Vector3 loadTempPosition = loading.transform.position;
				loadTempPosition.y = loadY;
				loading.transform.position = loadTempPosition;
			}
		}
		// Remembers the skip view's local position, then parks it 2000 units off on x and y;
		// HideSkipView pushes it a further 1000 on x.
		if(skipTransform != null){
			skipPosition = skipTransform.localPosition;
			skipTransform.position = skipTransform.position+new Vector3(2000,2000,0);
		}
		instance = this;
		iceRightAnim = new int[]{14,15,16,17,18,19,22,20,21,23,24,25,26,27};
		firePowerEyes = new int[]{210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,210,211,212,213,214,213,213,212,212,211,211};
		firePower = new int[]{5,6,7,8,9,13};
		iceIdle = new int[]{120,122,123,124,125,126,127,128,129,130,131,132,133,132,131,130,129,128,127,126,125,124,123,122,121,120,120,120,120,122,123,124,125,126,127,128,129,130,131,132,133,132,131,130,129,128,127,126,125,124,123,122,121,120,120,120,120,122,123,124,125,126,118,117,116,115,114,132,133,132,131,130,129,128,127,126,125,124,123,122,121,120,120,120,120,109,110,111,112,113,128,129,130,131,132,133,132,131,130,129,128,127,126,125,124,123,122,121,120,120,120,120,122,123,124,125,126,127,128,129,130,131,132,133,132,131,130,129,128,127,126,125,124,123,122,121,120,120,120,120,109,110,111,112,113,128,129,130,131,132,133,132,131,130,129,128,127,126,125,124,123,122,121,120,120,120,120,122,123,124,125,126,127,128,129,130,131,132,133,132,131,130,129,128,127,126,125,124,123,122,121,120,120,120,120,122,123,124,125,126,127,128,129,130,131,132,133,132,131,130,129,128,127,126,125,124,123,122,121,120,120,120,120,122,123,124,125,126,118,117,116,115,114,132,133,132,131,130,129,128,127,126,125,124,123,122,121,120,120,120,120,109,110,111,112,113,128,129,130,131,132,133,132,131,130,129,128,127,126,125,124,123,122,121,120,120,120,120,122,123,124,125,126,127,128,129,130,131,132,133,132,131,130,129,128,127,126,125,124,123,122,121,120,120,120,120,109,110,111,112,113,128,129,130,131,132,133,132,131,130,129,128,127,126,125,124,123,122,121,120,120,120,134,135,136,137,138,139,140,141,142,143,142,143,142,143,142,143,142,143,142,143,142,143,142,143,142,143,140,139,138,137,136,135,134};
		icePreFall = new int[]{144,145,146,147,148,147,146,145};
		fireIdle = new int[]{79,81,83,85,87,89,91,93,95,97,99,101,100,99,98,97,96,95,94,93,92,91,90,89,88,87,86,85,84,83,82,81,80,79,79,79,79,79,81,83,85,87,89,91,93,95,108,106,106,107,108,99,98,97,96,95,94,93,92,91,90,89,88,87,86,85,84,83,82,81,80,79,79,79,79,79,81,83,85,87,89,91,93,95,97,99,101,100,99,98,97,96,95,94,93,92,91,90,89,88,87,86,85,84,83,82,81,80,79,79,79,79,79,81,83,85,87,89,91,93,95,97,99,98,97,96,95,94,93,92,91,90,89,88,87,86,85,84,83,82,81,80,79,79,79,79,79,81,83,85,87,89,91,93,95,97,99,101,100,99,98,97,96,95,94,93,92,91,90,89,88,87,86,85,84,83,82,81,80,79,79,79,79,79,81,83,85,87,89,91,93,95,108,106,106,107,108,99,98,97,96,95,94,93,92,91,90,89,88,87,86,85,84,83,82,81,80,79,79,79,79,78,77,76,75,74,73,72,71,70,70,70,70,70,70,70,70,70,70,70,70,70,70,70,70,70,70,69,67,65,63,61,61,61,61,61,61,61,61,61,61,61,61,61,61,61,61,61,61,62,63,64,65,66,67,68,69,70,70,70,70,70,70,70,70,70,70,70,70,70,70,70,70,70,70,71,72,73,74,75,76,77,78};
		firePreFall = new int[]{154,155,156,157,158,159,160,160,160,160,160};
		fireFall = new int[]{161,162,163,164,165,166,167,166,167,166,167,166,167};
		fireMad = new int[]{161,162,163,164,165,164,163,162};
		// Equal to the starting slide divisor of 2, so slide steps never speed up.
		maxSlideVelocity = 2;

		counterArray = 0;
		// Direction codes 0-3 double as move-array indices and TheVectorFor directions; derived
		// codes are reached by offsets: fake bump dir+6, bump into twin dir+10, slide dir+18,
		// against-slide opposite+22, last slide dir+27 (lastSlideUp-goUp), pushed slide dir+31
		// (pushedSlideUp-goUp). For example a push to the right is 0+31 = 31, pushedSlideRight.
		goRight = 0;
		goLeft = 1;
		goUp = 2;
		goDown = 3;
		goToFloor = 4;
		idle = 5;
		fakeRight = 6;
		fakeLeft = 7;
		fakeUp = 8;
		fakeDown = 9;
		fakeTwinRight = 10;
		fakeTwinLeft = 11;
		fakeTwinUp = 12;
		fakeTwinDown = 13;
		defineIdle = 14;
		fall = 15;
		win = 16;
		shakeIdle = 17;
		slideRight = 18;
		slideLeft = 19;
		slideUp = 20;
		slideDown = 21;
		againstSlideRight = 22;
		againstSlideLeft = 23;
		againstSlideUp = 24;
		againstSlideDown = 25;
		afterSlide = 26;
		lastSlideRight = 27;
		lastSlideLeft = 28;
		lastSlideUp = 29;
		lastSlideDown = 30;
		pushedSlideRight = 31;
		pushedSlideLeft = 32;
		pushedSlideUp = 33;
		pushedSlideDown = 34;
		enterFall = 35;
		land = 36;
		usePower = 37;
		losePower = 38;
		sad = 39;
		empty = 99;
		// Cell codes; the sliders occupy 10-13, which the range tests x > sliderUp-1 && x <
		// sliderRight+1 depend on, so these four must stay consecutive.
		nothing = 0;
		world = 1;
		twin = 2;
		icefinal = 3;
		firefinal = 4;
		power = 5;
		breakable = 6;
		icefloor = 7;
		firefloor = 8;
		boxx = 9;
		sliderUp = 10;
		sliderDown = 11;
		sliderLeft = 12;
		sliderRight = 13;
		star = 14;

		totalScore = 0;

		// Four directions plus goToFloor at index 4.
		iceMoveArray = new int[5];
		fireMoveArray = new int[5];

		iceAdjustment = new Vector2(0,16);
		fireAdjusment = new Vector2(0,16);
		lastFireSlideVelocity = 2;
		lastIceSlideVelocity = 2;
		if(tutorialArrowAnim != null){
			tutorialArrowAnim.animation["arrowTutorial"].speed = 1.5f;
			tutorialArrowAnim.animation["arrowTutorial2"].speed = 2;
		}
		myClient = Mivolor_Client.instance;
		// The else chain binds to the inner if: in tutorial scenes nothing here runs; otherwise
		// theme 1 outside editor mode swaps the tutorial materials, theme 4 swaps
		// starlessLevel1's, and any other case stops the arrow animation.
		if(!tutorial)if(myClient.currentTheme == 1 && !myClient.editorMode){
			tutorialArrow1.material = myClient.GetRendererMat();
			tutorialArrow2.material = myClient.GetRendererMat();
			undoTutorial.material = myClient.GetRendererMat();
			solutionTutorial.renderer.material = myClient.GetRendererMat();
			pauseTutorial.material = myClient.GetRendererMat();
		}
		else if(myClient.currentTheme == 4 && !myClient.editorMode){
			starlessLevel1.material = myClient.GetRendererMat();
		}
		else tutorialArrowAnim.animation.Stop();
		twingoscore = Mivolor_Score.instance;
		undo = Mivolor_Undo.instance;
		fx = Mivolor_FXManager.instance;
		audio2d = SN_2dAudio.instance;
		mac = myClient.mac;
	}
	/// <summary>
	/// Rewinds and plays the loading animation unless it is already playing, so repeated calls
	/// don't restart it.
	/// </summary>
	public virtual void StartLoading(){
		if(!tutorial && !loading.animation.IsPlaying("loading")){
			loading.renderer.enabled = true;
			loading.animation["loading"].time = 0;
			loading.animation.Play();
		}
	}
	public virtual void StopLoading(){
		if(!tutorial){
			loading.renderer.enabled = false;
			loading.animation.Stop();
		}
	}
	/// <summary>
	/// Builds one level's twins: per twin a sprite, a shadow and a sphere collider, then it scans
	/// the scene for boxes, oil, breakables, ghosts and pickables, reads the first floors and hands
	/// everything to undo. Twins and shadows end 480 units above their cells with input closed,
	/// ready for LevelStartAnimation.
	/// </summary>
	public virtual void Initiate(Vector2 iceStart, Vector2 fireStart, float iceLayer, float fireLayer, Mivolor_Final iceF, Mivolor_Final fireF){
		//MAC
		if(mac)s = string.Empty;
		iceFinal = iceF;
		fireFinal = fireF;
		levelHasBeenReset = false;
		if(!tutorial)twingoscore.ResetIt();
		if(undo != null)undo.DisableUndo();
		//sprite => iceTwin
		iceTwin = uni2d.CreateSprite((iceStart+iceAdjustment), 0, 0, iceLayer, false);
		iceTwin.PixelPrecision(true);
		iceTwin.myTransform.parent = spritesFolder;
		iceTwin.SetMaxFramesPerAnimation(365,365,20);
		//sprite => iceShadow
		iceShadow = uni2d.CreateSprite((iceStart+iceAdjustment), 0, 55, iceLayer-0.5f, false);
		// Shadows go up 480 units now and come back down in LevelStartAnimation; the twins are
		// lifted only at the end, after their start positions are recorded.
		iceShadow.Position2D(iceShadow.position2d+new Vector2(0,480));
		iceShadow.myTransform.parent = spritesFolder;
		//object => iceCollider
		thisInstance = (GameObject)Instantiate(Resources.Load("SphereCollider", typeof(GameObject)));
		// Ice collider on layer 9, fire on 10; CheckDirection reports any hit outside layers 8, 12
		// and 13 as the other twin.
		thisInstance.layer = 9;
		thisInstance.name = "IceCollider";
		iceCollider = thisInstance.transform;
		// All grid logic reads this collider, 12 units below the sprite at z -70; every move
		// shifts it by 52 on x or 36 on y.
		iceCollider.localScale = new Vector3(16,16,16);
		iceCollider.position = new Vector3(iceTwin.myTransform.position.x, iceTwin.myTransform.position.y-12, -70);
		iceCollider.parent = collidersFolder;
		//animate sprite
		StartCoroutine(IceAnim(defineIdle));
		//rename sprite
		iceTwin.RenameSprite("IceTwin");
		//sprite => fireTwin
		fireTwin = uni2d.CreateSprite((fireStart+fireAdjusment), 0, 0, fireLayer, false);
		fireTwin.PixelPrecision(true);
		fireTwin.myTransform.parent = spritesFolder;
		fireTwin.SetMaxFramesPerAnimation(310,310,20);
		//sprite => fireShadow
		fireShadow = uni2d.CreateSprite((fireStart+fireAdjusment), 0, 55, fireLayer-1.5f, false);
		fireShadow.Position2D(fireShadow.position2d+new Vector2(0,480));
		fireShadow.myTransform.parent = spritesFolder;
		//object => fireCollider
		thisInstance = (GameObject)Instantiate(Resources.Load("SphereCollider", typeof(GameObject)));
		thisInstance.layer = 10;
		thisInstance.name = "FireCollider";
		fireCollider = thisInstance.transform;
		fireCollider.localScale = new Vector3(16,16,16);
		fireCollider.position = new Vector3(fireTwin.myTransform.position.x, fireTwin.myTransform.position.y-12, -70);
		fireCollider.parent = collidersFolder;
		thisInstance = null;
		//animate sprite
		StartCoroutine(FireAnim(defineIdle));
		//rename sprite
		fireTwin.RenameSprite("FireTwin");
		//functionSets
		nextIceLayer = 999999;
		nextFireLayer = 999999;
		moveCache = empty;
		iceAutoMove = empty;
		fireAutoMove = empty;
		// These scans must come first: GetReadyToMove, the box routines and undo.Initiate read the
		// arrays they fill.
		CheckForBoxes();
		CheckForOil();
		CheckForBreakables();
		CheckForGhosts();
		CheckForPickables();
		// Runs while the twins still sit at their start cells, so the first floor check sees the
		// real board.
		GetReadyToMove();
		if(undo != null)undo.Initiate(this, breakables, boxes, stars, powers, ghosts);
		// Captured before the 480-unit lift, so the first move is computed from the grid cell and
		// not the raised sprite.
		lastIcePosition = iceTwin.position2d;
		lastFirePosition = fireTwin.position2d;
		twinsCanMove = false;
		iceTwin.Position2D(iceTwin.position2d+new Vector2(0,480));
		fireTwin.Position2D(fireTwin.position2d+new Vector2(0,480));
		iceHasPower = false;
		fireHasPower = false;
		fireUsingPower = false;
		icePickedPower = false;
		firePickedPower = false;
		levelWasSkipped = false;
	}
	/// <summary>
	/// Intro timeline: wait 9 s, drop ice, 1 s later drop fire and spawn stars and powers, 1.6 s
	/// later land ice, 1 s later land fire, 3 s later open updates and input; 9+1+1.6+1+3 = 15.6 s
	/// pass before twinsCanMove is set. Then it records start time and undo start state and shows
	/// the early tutorials.
	/// </summary>
	public virtual IEnumerator LevelStartAnimation(SN_2dSprite iceTile, SN_2dSprite fireTile){
		canIncreaseMoves = true;
		moves = 0;
		timeCounter = 0;
		while(timeCounter < 9){
			yield return null;
			timeCounter += Time.deltaTime;
		}
		//ice
		StartCoroutine(IceAnim(enterFall));
		// The shadow returns to the ground at once and grows from zero scale over 2.5 s, matching
		// the twin's 2.5 s enterFall tween.
		iceShadow.Position2D(iceShadow.position2d-new Vector2(0,480));
		iceShadow.ScaleFromTo(new Vector2(0,0), iceShadow.scale2d, 2.5f, true);
		timeCounter = 0;
		while(timeCounter < 1){
			yield return null;
			timeCounter += Time.deltaTime;
			}
		//fire
		StartCoroutine(FireAnim(enterFall));
		fireShadow.Position2D(fireShadow.position2d-new Vector2(0,480));
		fireShadow.ScaleFromTo(new Vector2(0,0), fireShadow.scale2d, 2.5f, true);
		//stars
		InitiateStars();
		//power
		InitiatePowers();
		timeCounter = 0;
		while(timeCounter < 1.6f){
			yield return null;
			timeCounter += Time.deltaTime;
			}
		//ice
		StartCoroutine(IceAnim(land));
		fx.FX(1, iceTwin.position2d+new Vector2(30,0), (int)(iceTwin.layer2d + 1));
		tileFallAnim(iceTile);
		iceShadow.Position2D(iceTwin.position2d);
		// From here the shadow is a child sprite of the twin and follows its moves.
		iceTwin.SetChildSprite(iceShadow);
		if(shouldPlayGo && go!=null)go.animation.Play();
		timeCounter = 0;
		while(timeCounter < 1){
			yield return null;
			timeCounter += Time.deltaTime;
			}
		//fire
		StartCoroutine(FireAnim(land));
		fx.FX(2, fireTwin.position2d-new Vector2(30,0), (int)(fireTwin.layer2d + 1));
		fx.FX(1, fireTwin.position2d+new Vector2(30,0), (int)(fireTwin.layer2d + 1));
		tileFallAnim(fireTile);
		fireShadow.Position2D(fireTwin.position2d);
		fireTwin.SetChildSprite(fireShadow);
		timeCounter = 0;
		while(timeCounter < 3){
			yield return null;
			timeCounter += Time.deltaTime;
		}
		// Updates and input open together; RunUpdate does nothing until shouldUpdate is set.
		shouldUpdate = true;
		twinsCanMove = true;
		if(!viewSolution)StopLoading();
		roundChecked = false;
		//time
		twingoscore.SetInitialTime();
		// Comparing levelOpen with the previous start decides whether the solution timer restarts.
		if(lastLevelOpen != myClient.levelOpen)solTimerBegin = Time.realtimeSinceStartup;
		lastLevelOpen = myClient.levelOpen;
		SendGameStart();
		if(!tutorial){
			undo.EnablePause();
			// Level 1 of theme 1 loops the arrow tutorial and the undo/pause hint; level 2 shows
			// the undo and pause hints and hides the solution one. Both set undoPause so the hint
			// is cleared later.
			if(myClient.levelOpen == 1 && myClient.currentTheme == 1 && !tutorial){
				tutorialArrowAnim.animation["arrowTutorial"].wrapMode = WrapMode.Loop;
				undoPause = true;
				undoPauseAnim.SetActiveRecursively(true);
				undoTutorial.enabled = false;
				pauseTutorial.enabled = false;
				undoPauseAnim.animation.wrapMode = WrapMode.Loop;
				undoPauseAnim.animation.Play();
			}
			else if(myClient.levelOpen == 2 && myClient.currentTheme == 1 && !tutorial){
				undoPause = true;
				undoTutorial.enabled = true;
				pauseTutorial.enabled = true;
				solutionTutorial.renderer.enabled = false;
				undoPauseAnim.SetActiveRecursively(true);
				undoPauseAnim.animation.wrapMode = WrapMode.Loop;
				undoPauseAnim.animation.Play();
			}
		}
	}
	/// <summary>
	/// Squashes the tile a twin landed on: drops it 8 units over 0.3 s and scales x by 1.2 and y by
	/// 1/1.2 over 0.45 s, so a 52 by 36 tile ends near 62.4 by 30.
	/// </summary>
	void tileFallAnim(SN_2dSprite thisSprite){
		thisSprite.MoveFromTo(thisSprite.position2d, thisSprite.position2d-new Vector2(0,8), 0.30f, 0, true, true, 2);
		thisSprite.ScaleFromTo(thisSprite.scale2d, new Vector2(thisSprite.scale2d.x*1.2f, thisSprite.scale2d.y/1.2f), 0.45f, true, true);
	}  
	/// <summary>
	/// Uses the shared counter field as its index, like most loops here, so none of them may be
	/// called from inside another such loop.
	/// </summary>
	void InitiateStars(){
		counter = 0;
		for(; counter < stars.Length; counter++){
			stars[counter].InitiateStar();
		}
	}
	public virtual void KillStars(){
		counter = 0;
		for(; counter < stars.Length; counter++){
			stars[counter].KillStar();
		}
	}
	void InitiatePowers(){
		counter = 0;
		for(; counter < powers.Length; counter++){
			powers[counter].InitiatePower();
		}
	}
	/// <summary>
	/// Tears down what Initiate built: destroys both colliders, twins and shadows and drops the
	/// references. Setting levelHasBeenReset makes any GameOver started after this do nothing.
	/// </summary>
	public virtual void Terminate(){
		if(!tutorial)Mivolor_GameGod.instance.HidePauseMenu();
		levelHasBeenReset = true;
		if(!tutorial)undo.switchAvailable = true;
		shouldEnableUndo = false;
		shouldUpdate = false;
		viewingSolution = false;
		myClient.viewingSolution = false;
		if(!tutorial){
			// The power sprite may have been parented to a layer-25 object by a fall or SkipLevel,
			// so it is detached before being hidden.
			firePowerSprite.pivotPoint.parent = null;
			firePowerSprite.myRenderer.enabled = false;
		}
		Destroy(iceCollider.gameObject);
		Destroy(fireCollider.gameObject);
		Destroy(iceTwin.myGameObject);
		Destroy(fireTwin.myGameObject);
		Destroy(iceShadow.myGameObject);
		Destroy(fireShadow.myGameObject);
		gameOver = false;
		playerWon = false;
		thisHitGO = null;
		thisTransform = null;
		iceTwin = null;
		fireTwin = null;
		iceCollider = null;
		fireCollider = null;
		iceShadow = null;
		fireShadow = null;
		iceFinal = null;
		fireFinal = null;
		iceTwinPower = null;
		fireTwinPower = null;
		// Only the references are cleared; the box and breakable objects themselves are not
		// destroyed here.
		for(thisInt = 0; thisInt < boxes.Length; thisInt += 1){
			boxes[(int)thisInt] = null;
		}
		for(thisInt = 0; thisInt < breakables.Length; thisInt += 1){
			breakables[(int)thisInt] = null;
		}
		thisBreakable = null;
		animationValue = 0;
		twinFell = false;
		timeCounter = 0;
	}
	/// <summary>
	/// Per-frame driver in three states: input open (keys, skip, solution start or replay step),
	/// round end (both twins and every box stopped, not over, no fire power in use: apply a picked
	/// power or refresh the world and reopen input), and in motion (once per round, wait about one
	/// fixed step and run the breakable and ghost checks).
	/// </summary>
	public virtual IEnumerator RunUpdate(){
		if(shouldUpdate){
			BoxesRoutine();
			if(twinsCanMove){
				// Keyboard input when mac is set: arrows move, Return skips, Backspace ends the
				// level as a loss after lowering levelOpen by 2, so outside editor mode a loss
				// from level 5 reloads level 3.
				if(mac && !tutorial){
				if(Input.GetKey (KeyCode.RightArrow))TwinMove (goRight);
				else if(Input.GetKey (KeyCode.LeftArrow))TwinMove (goLeft);
				else if(Input.GetKey (KeyCode.UpArrow))TwinMove (goUp);
				else if(Input.GetKey (KeyCode.DownArrow))TwinMove (goDown);
				else if(Input.GetKey (KeyCode.Return))skipLevel = true;
				else if(Input.GetKey (KeyCode.Backspace)){
					gameOver = true;
					playerWon = false;
					myClient.levelOpen = myClient.levelOpen-1;
					myClient.levelOpen = myClient.levelOpen-1;
					StartCoroutine(GameOver());
				}
				}
				//SKIPLEVEL
				if(skipLevel)SkipLevel();
				else if(viewSolution){
					// Starting a replay restarts the level through undo and sets solTimer to 1, so
					// the first replayed move goes out on the first open frame after that.
					Mivolor_GameGod.instance.HideSolutionIcon();
					StartLoading();
					solTimer = 1;
					undo.StartCoroutine(undo.RestartLevel());
					undo.DisablePause();
					viewSolution = false;
					viewingSolution = true;
					myClient.viewingSolution = true;
					solCounter = 0;
					if(undoPause)KillUndoPauseTutorial();
				}
				else if(viewingSolution){
					if(viewSolution) viewSolution = false;
					// A move needs solTimer above 1; it is reset to 0 after each one, so later
					// replayed moves come at least a second apart.
					if(solCounter < thisSolution.Length && !(solTimer <= 1)){
						solTimer = 0;
						undo.DisablePause();
						undo.DisableUndo();
						// The two-argument TwinMove skips the viewingSolution check that blocks
						// player input.
						TwinMove(int.Parse(string.Empty+thisSolution[solCounter]),true);
						solCounter = solCounter+2;
						
					}else if(solCounter >= thisSolution.Length){
						// Past the last move the replay stops and the counter rewinds.
						viewingSolution = false;
						myClient.viewingSolution = false;
						solCounter = 0;

					}else{solTimer += Time.deltaTime;}
				}
			}else if(TwinsAreNotMoving() && CheckIfBoxesAreStopped() && !gameOver && !fireUsingPower){
				// A picked power is applied first, fire before ice, and input stays closed until
				// its power animation ends.
				if(firePickedPower){
					UpdateLayers();
					firePickedPower = false;
					StartCoroutine(FireAnim(usePower));
					twinsCanMove = false;
					fireHasPower = true;
				}
				else if(icePickedPower){
					UpdateLayers();
					icePickedPower = false;
					StartCoroutine(IceAnim(usePower));
					twinsCanMove = false;
					iceHasPower = true;
				}
				else
				{
					roundChecked = false;
				twinsCanMove = true;
				canIncreaseMoves = true;
				// A looping shake keeps its ignore flag so a twin standing on a breakable still
				// counts as stopped.
				if(lastAnimFire != shakeIdle)fireIgnoreTween = false;
				if(lastAnimIce != shakeIdle)iceIgnoreTween = false;
				// Ice loses its power flag here only when losePower was the last animation it
				// played.
				if(lastAnimIce == losePower)iceHasPower = false;
				iceNextFloor = 0;
				fireNextFloor = 0;
				UpdateWorld();
				BoxesGetReadyToMove();
				// With fire powered, the round is marked checked so the in-motion branch skips
				// breakables and ghosts during the powered move.
				if(fireHasPower)roundChecked = true;
				// Undo reopens only after a round whose move sent undo data, and stays closed
				// during a replay.
				if(shouldEnableUndo && !gameOver && !fireUsingPower){
					if(!viewingSolution)undo.EnableUndo();
					undo.switchAvailable = true;
					shouldEnableUndo = false;
				}
				CheckForMoveInCache();
				}
			}
			else if(!roundChecked)
			{
				// In motion: wait about one fixed step, then let breakables and ghosts react once
				// to the round.
				timeCounter = 0;
				roundChecked = true;
				while(timeCounter < Time.fixedDeltaTime){
					timeCounter += Time.deltaTime;
					yield return null;
				}
				if(!firePickedPower || !icePickedPower)BreakableRound();
				if(didUpdateUndo)GhostsRound();
			}
		}
	}
	public virtual void BreakableRound(){
		counter = 0;
		for(; counter < breakables.Length; counter++){
			breakables[counter].RoundCheck();
		}
	}
	public virtual void GhostsRound(){
		counter = 0;
		for(; counter < ghosts.Length; counter++){
			ghosts[counter].RoundCheck();
		}
	}
	public virtual void GhostsRoundArt(){
		// Sound 14 plays only when the first ghost's AppearDisappear returns false; the other
		// ghosts are not asked.
		if(ghosts.Length > 0)if(!ghosts[0].AppearDisappear())audio2d.PlaySound(14);//ghost_modify
		counter = 0;
		for(; counter < ghosts.Length; counter++){
			ghosts[counter].ArtRound();
		}
	}
	public virtual void GhostsFlip(){
		counter = 0;
		for(; counter < ghosts.Length; counter++){
			ghosts[counter].Flip();
		}
	}
	public virtual void BreakableActions(){
		counter = 0;
		for(; counter < breakables.Length; counter++){
			breakables[counter].SetState();
		}
	}
	/// <summary>
	/// Overwrites any earlier cached move.
	/// </summary>
	public virtual void AddMoveToCache(int i){
		moveCache = i;
	}
	/// <summary>
	/// Clears the cache after the attempt whether or not TwinMoveCache moved the twins.
	/// </summary>
	public virtual void CheckForMoveInCache(){
		if(moveCache != empty){
			TwinMoveCache(moveCache);
			moveCache = empty;
		}
	}
	/// <summary>
	/// Order matters: pending layers first, then breakables set their state, then GetReadyToMove
	/// reads the refreshed board.
	/// </summary>
	public virtual void UpdateWorld(){
		UpdateLayers();
		BreakableActions();
		GetReadyToMove();
	}
	/// <summary>
	/// The twin argument is not read; this does the same as the parameterless overload.
	/// </summary>
	public virtual void UpdateWorld(int twin){
		UpdateLayers();
		BreakableActions();
		GetReadyToMove();
	}
	/// <summary>
	/// A twin counts as stopped when its tween ended (or is ignored) and its animation is on layer
	/// 1. A sliding twin that reaches that point is reported as moving and UpdateWorld runs again
	/// to take the next slide step; once twinFell is set, a stopped twin also runs UpdateWorld.
	/// Both halves are evaluated on every call.
	/// </summary>
	public virtual bool TwinsAreNotMoving(){
		if((iceTwin.TweenMoveEnded() || iceIgnoreTween) && iceTwin.AnimationLayerIs(1)){
			if(!iceSliding){
				iceStopped = true;
				lastIceSlideVelocity = 2;
				if(twinFell)UpdateWorld(0);
			}
			else{iceStopped = false;UpdateWorld(0);}
		}
		else{iceStopped = false;}
		// Fire is also never stopped while using its power, which keeps RunUpdate from ending the
		// round mid powered move.
		if((fireTwin.TweenMoveEnded() || fireIgnoreTween) && fireTwin.AnimationLayerIs(1) && !fireUsingPower){
			if(!fireSliding){
				fireStopped = true;
				lastFireSlideVelocity = 2;
				if(twinFell)UpdateWorld(1);
			}
			else{fireStopped = false;UpdateWorld(1);}
		}
		else{fireStopped = false;}
		return fireStopped && iceStopped;
	}
	/// <summary>
	/// Applies and clears a pending layer only once that twin's tween has ended; otherwise the
	/// value stays pending for a later call.
	/// </summary>
	public virtual void UpdateLayers(){
		if(nextIceLayer != 999999 && iceTwin.TweenMoveEnded()){
			iceTwin.ChangeLayer(nextIceLayer);
			nextIceLayer = 999999;
		}
		if(nextFireLayer != 999999 && fireTwin.TweenMoveEnded()){
			fireTwin.ChangeLayer(nextFireLayer);
			nextFireLayer = 999999;
		}
	}
	/// <summary>
	/// Applies the layer only if the tween ended but clears the pending value either way.
	/// </summary>
	public virtual void UpdateLayers(int i){
		if(i == 0){
			if(nextIceLayer != 999999 && iceTwin.TweenMoveEnded()){
				iceTwin.ChangeLayer(nextIceLayer);
			}
			nextIceLayer = 999999;
		}
		else{
			if(nextFireLayer != 999999 && fireTwin.TweenMoveEnded()){
				fireTwin.ChangeLayer(nextFireLayer);
			}
			nextFireLayer = 999999;
		}
	}
	/// <summary>
	/// Applies the pending layer even mid tween, then clears it.
	/// </summary>
	public virtual void ForceUpdateLayers(int i){
		if(i == 0){
			if(nextIceLayer != 999999){
				iceTwin.ChangeLayer(nextIceLayer);
			}
			nextIceLayer = 999999;
		}
		else{
			if(nextFireLayer != 999999){
				fireTwin.ChangeLayer(nextFireLayer);
			}
			nextFireLayer = 999999;
		}
	}
	public virtual void NextIceTwinLayer(int i){
		nextIceLayer = i;
	}
	public virtual void NextFireTwinLayer(int i){
		nextFireLayer = i;
	}
	/// <summary>
	/// Plays one move code on ice. It clears queued animation and records lastAnimIce first.
	/// Direction cases shift the collider at once and tween the sprite over twinSpeed from
	/// lastIcePosition, so grid checks see the new cell right away. Started through StartCoroutine,
	/// the code before any yield runs inside that call; only usePower and losePower yield.
	/// </summary>
	public virtual IEnumerator IceAnim(int move){
		iceTwin.RemoveQueueAnimation();
		lastAnimIce = move;
		if(move != afterSlide)lastIceSlide = false;
		switch(move)
		{
		case 14://DefinedIDLE
			iceTwin.IDLEDefinedAnimation(iceIdle, 80);
			break;
		case 5://IDLE
			iceTwin.SetAnimLayer(1);
			break;
		case 17://ShakeIDLE
			// Looping tween between 2 above and 1 below the logical position.
			iceTwin.MoveFromTo(lastIcePosition+(Vector2)new Vector3(0,2,0), lastIcePosition-(Vector2)new Vector3(0,1,0), 0.04f, -1, true, false, 1);
			if(!iceHasPower){
				iceTwin.StartAnimation(176,184,3,-1,true);
				iceTwin.SetAnimLayer(1);
			}
			iceIgnoreTween = true;
			break;
		case 16://Win
			iceTwin.RemoveIDLEAnimation();
			iceTwin.StopAnimation();
			iceTwin.SetTile(313);
			audio2d.PlaySound(7);//twin_final
			// Rises 320 units over 1.2 s from the current sprite position.
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(0,320), 1.2f, 0, false, true);
			break;
		case 15://fall
			iceIgnoreTween = true;
			iceTwin.StartDefinedAnimation(icePreFall, 1, 0, true);
			iceTwin.QueueAnimation(149,153,1,0);
			// Falls 400 units; lastIcePosition follows and the layer drops by 1.
			iceTwin.TimedMoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(0,-400), 0.4f, 0, false, true, 1,1.2f);
			lastIcePosition += new Vector2(0,-400);
			iceTwin.ChangeLayer(iceTwin.layer2d-1);
			fx.FX(7, iceTwin.position2d, (int)(iceTwin.layer2d-0.5f));
			break;
		case 0://right
			// Right: collider moves 52 on x now, the sprite tweens to the next cell over
			// twinSpeed.
			iceCollider.position += new Vector3(52,0,0);
			fx.FX(2, iceTwin.position2d, (int)iceTwin.layer2d);
			iceTwin.StartDefinedAnimation(iceRightAnim, twinSpeed, 0, true);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(52,0), twinSpeed, 0, false, true);
			lastIcePosition += new Vector2(52,0);
			break;
		case 1://left
			iceCollider.position += new Vector3(-52,0,0);
			fx.FX(1, iceTwin.position2d, (int)iceTwin.layer2d);
			iceTwin.StartAnimation(27,14,twinSpeed,0,true);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(-52,0), twinSpeed, 0, false, true);
			lastIcePosition += new Vector2(-52,0);
			break;
		case 2://up
			iceCollider.position += new Vector3(0,36,0);
			fx.FX(3, iceTwin.position2d, (int)iceTwin.layer2d);
			iceTwin.StartAnimation(0,13,twinSpeed,0,true);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(0,36), twinSpeed, 0, false, true);
			// Up defers its layer drop of 5 until the tween ends; down raises the layer by 5 at
			// once.
			NextIceTwinLayer((int)(iceTwin.layer2d-5));
			lastIcePosition += new Vector2(0,36);
			break;
		case 3://down
			iceCollider.position += new Vector3(0,-36,0);
			fx.FX(4, iceTwin.position2d, (int)iceTwin.layer2d);
			iceTwin.StartAnimation(13,0,twinSpeed,0,true);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(0,-36), twinSpeed, 0, false, true);
			iceTwin.ChangeLayer(iceTwin.layer2d+5);
			lastIcePosition += new Vector2(0,-36);
			break;
		case 6://fake dir
			// Blocked move: a short tween 10 units toward the blocked side with frames played
			// forward then back; collider and lastIcePosition stay, so the twin remains in its
			// cell.
			iceTwin.StartAnimation(14,19,twinSpeed/2,0,true);
			iceTwin.QueueAnimation(19,14,twinSpeed/2,0);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(10,0), twinSpeed/4, 0, true, true);
			break;
		case 7:
			iceTwin.StartAnimation(27,22,twinSpeed/2,0,true);
			iceTwin.QueueAnimation(22,27,twinSpeed/2,0);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(-10,0), twinSpeed/4, 0, true, true);
			break;
		case 8:
			iceTwin.StartAnimation(0,6,twinSpeed/2,0,true);
			iceTwin.QueueAnimation(6,0,twinSpeed/2,0);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(0,9), twinSpeed/3, 0, true, true);
			break;
		case 9:
			iceTwin.StartAnimation(13,9,twinSpeed/2,0,true);
			iceTwin.QueueAnimation(9,13,twinSpeed/2,0);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(0,-14), twinSpeed/3, 0, true, true);
			break;
		case 10:
			// Blocked by the other twin: same pattern, 25 units sideways, 18 up or 25 down.
			iceTwin.StartAnimation(14,22,twinSpeed/1.5f,0,true);
			iceTwin.QueueAnimation(22,14,twinSpeed/1.5f,0);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(25,0), twinSpeed/2, 0, true, true);
			break;
		case 11:
			iceTwin.StartAnimation(27,20,twinSpeed/1.5f,0,true);
			iceTwin.QueueAnimation(20,27,twinSpeed/1.5f,0);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(-25,0), twinSpeed/2, 0, true, true);
			break;
		case 12:
			iceTwin.StartAnimation(0,10,twinSpeed/1.6f,0,true);
			iceTwin.QueueAnimation(10,0,twinSpeed/1.6f,0);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(0,18), twinSpeed/2, 0, true, true);
			break;
		case 13:
			iceTwin.ChangeLayer(iceTwin.layer2d+4.5f);
			NextIceTwinLayer((int)(iceTwin.layer2d-4.5f));
			iceTwin.StartAnimation(13,7,twinSpeed/1.6f,0,true);
			iceTwin.QueueAnimation(7,13,twinSpeed/1.6f,0);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(0,-25), twinSpeed/1.8f, 0, true, true);
			break;
		case 20://slideup
			// Skips the step when fire's collider sits exactly one cell up; otherwise a slide step
			// lasts twinSpeed/lastIceSlideVelocity, e.g. 0.5/2 = 0.25 s.
			if(iceCollider.position.y+36 == fireCollider.position.y && iceCollider.position.x == fireCollider.position.x){
				//nothing
			}
			else{
			iceTwin.StopAnimation();
			twinsCanMove = false;
			iceCollider.position += new Vector3(0,36,0);
			iceTwin.StartAnimation(174,174,twinSpeed/lastIceSlideVelocity,0,true);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(0,36), twinSpeed/lastIceSlideVelocity, 0, false, true);
			NextIceTwinLayer((int)(iceTwin.layer2d-5));
			lastIcePosition += new Vector2(0,36);
			if(lastIceSlideVelocity < maxSlideVelocity) lastIceSlideVelocity++;
			}
			break;
		case 18://slideright
			if(iceCollider.position.x+52 == fireCollider.position.x && iceCollider.position.y == fireCollider.position.y){
				//nothing
			}
			else{
			iceTwin.StopAnimation();
			twinsCanMove = false;
			iceCollider.position += new Vector3(52,0,0);
			iceTwin.StartAnimation(173,173,twinSpeed/lastIceSlideVelocity,0,true);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(52,0), twinSpeed/lastIceSlideVelocity, 0, false, true);
			lastIcePosition += new Vector2(52,0);
			if(lastIceSlideVelocity < maxSlideVelocity) lastIceSlideVelocity++;
			}
			break;
		case 19://slideleft
			if(iceCollider.position.x-52 == fireCollider.position.x && iceCollider.position.y == fireCollider.position.y){
			}
			else{
			iceTwin.StopAnimation();
			twinsCanMove = false;
			iceCollider.position += new Vector3(-52,0,0);
			iceTwin.StartAnimation(175,175,twinSpeed/lastIceSlideVelocity,0,true);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(-52,0), twinSpeed/lastIceSlideVelocity, 0, false, true);
			lastIcePosition += new Vector2(-52,0);
			if(lastIceSlideVelocity < maxSlideVelocity) lastIceSlideVelocity++;
			}
			break;
		case 21://slidedown
			if(iceCollider.position.y-36 == fireCollider.position.y && iceCollider.position.x == fireCollider.position.x){
			}
			else{
			iceTwin.StopAnimation();
			twinsCanMove = false;
			iceCollider.position += new Vector3(0,-36,0);
			iceTwin.StartAnimation(172,172,twinSpeed/lastIceSlideVelocity,0,true);
			iceTwin.MoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(0,-36), twinSpeed/lastIceSlideVelocity, 0, false, true);
			iceTwin.ChangeLayer(iceTwin.layer2d+5);
			lastIcePosition += new Vector2(0,-36);
			if(lastIceSlideVelocity < maxSlideVelocity) lastIceSlideVelocity++;
			}
			break;
		case 22://againstsliderighprefix
			// Against a blocked slide: a looping 7-unit rock from lastIcePosition and the ignore
			// flag so the round can still end.
			iceTwin.StartAnimation(14,27,twinSpeed+0.2f,-1,true);
			iceTwin.MoveFromTo(lastIcePosition, lastIcePosition-new Vector2(7,0), twinSpeed*3, -1, true, true);
			iceIgnoreTween = true;
			iceTwin.SetAnimLayer(1);
			break;
		case 23://againstsliderighprefix
			iceTwin.StartAnimation(27,14,twinSpeed+0.2f,-1,true);
			iceTwin.MoveFromTo(lastIcePosition, lastIcePosition+new Vector2(7,0), twinSpeed*3, -1, true, true);
			iceIgnoreTween = true;
			iceTwin.SetAnimLayer(1);
			break;
		case 24://againstsliderighprefix
			break;
		case 25:
			break;
		case 29://lastslide
			// Last slide step at twinSpeed/2 toward the next cell.
			iceTwin.StartAnimation(174,174,twinSpeed/2,0,true);
			iceTwin.MoveFromTo(lastIcePosition, lastIcePosition+new Vector2(0,36), twinSpeed/2, 0, false, true,2);
			twinsCanMove = false;
			iceCollider.position += new Vector3(0,36,0);
			NextIceTwinLayer((int)(iceTwin.layer2d-5));
			lastIcePosition += new Vector2(0,36);
			break;
		case 27:
			iceTwin.StartAnimation(173,173,twinSpeed/2,0,true);
			iceTwin.MoveFromTo(lastIcePosition, lastIcePosition+new Vector2(52,0), twinSpeed/2, 0, false, true,2);
			twinsCanMove = false;
			iceCollider.position += new Vector3(52,0,0);
			lastIcePosition += new Vector2(52,0);
			break;
		case 28:
			iceTwin.StartAnimation(175,175,twinSpeed/2,0,true);
			iceTwin.MoveFromTo(lastIcePosition, lastIcePosition-new Vector2(52,0), twinSpeed/2, 0, false, true,2);
			twinsCanMove = false;
			iceCollider.position += new Vector3(-52,0,0);
			lastIcePosition += new Vector2(-52,0);
			break;
		case 30:
			iceTwin.StartAnimation(172,172,twinSpeed/2,0,true);
			iceTwin.MoveFromTo(lastIcePosition, lastIcePosition-new Vector2(0,36), twinSpeed/2, 0, false, true,2);
			twinsCanMove = false;
			iceCollider.position += new Vector3(0,-36,0);
			iceTwin.ChangeLayer(iceTwin.layer2d+5);
			lastIcePosition += new Vector2(0,-36);
			break;
		case 26://afterslide
			// Dizzy idle after a slide; the next TwinMove replaces it.
			iceTwin.IDLEAnimation(176,184,4);
			iceDizzyIDLE = true;
			break;
		case 33://pushedslideup
			// Pushed by the other twin. lastMoveIce is updated so oil the twin crosses slides it
			// this way. A slider ahead gives a twinSpeed/2 tween with mode 0, anything else
			// twinSpeed/3 with mode 2, both timed by animationValue.
			iceTwin.StopAnimation();
			twinsCanMove = false;
			iceCollider.position += new Vector3(0,36,0);
			lastMoveIce = goUp;
			if(iceNextFloor > sliderUp-1 && iceNextFloor < sliderRight+1){
				iceTwin.TimedMoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(0,36), twinSpeed/2, 0, false, true,0,animationValue);
				iceTwin.StartTimedAnimation(290,292,twinSpeed/2,0,true,animationValue);
			}
			else{
				iceTwin.TimedMoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(0,36), twinSpeed/3, 0, false, true,2,animationValue);
				iceTwin.StartTimedAnimation(290,292,twinSpeed,0,true,animationValue);
			}
			NextIceTwinLayer((int)(iceTwin.layer2d-5));
			lastIcePosition += new Vector2(0,36);
			break;
		case 31://pushedslideright
			lastMoveIce = goRight;
			iceTwin.StopAnimation();
			twinsCanMove = false;
			iceCollider.position += new Vector3(52,0,0);
			if(iceNextFloor > sliderUp-1 && iceNextFloor < sliderRight+1){
				iceTwin.TimedMoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(52,0), twinSpeed/2, 0, false, true,0,animationValue);
				iceTwin.StartTimedAnimation(293,295,twinSpeed/2,0,true,animationValue);
			}
			else{
				iceTwin.TimedMoveFromTo(iceTwin.position2d, lastIcePosition+new Vector2(52,0), twinSpeed/3, 0, false, true,2,animationValue);
				iceTwin.StartTimedAnimation(293,295,twinSpeed,0,true,animationValue);
			}
			lastIcePosition += new Vector2(52,0);
			break;
		case 32://pushedslideleft
			lastMoveIce = goLeft;
			iceTwin.StopAnimation();
			twinsCanMove = false;
			iceCollider.position += new Vector3(-52,0,0);
			if(iceNextFloor > sliderUp-1 && iceNextFloor < sliderRight+1){
				iceTwin.TimedMoveFromTo(iceTwin.position2d, lastIcePosition-new Vector2(52,0), twinSpeed/2, 0, false, true,0,animationValue);
				iceTwin.StartTimedAnimation(293,295,twinSpeed/2,0,true,animationValue);
			}
			else{
				iceTwin.TimedMoveFromTo(iceTwin.position2d, lastIcePosition-new Vector2(52,0), twinSpeed/3, 0, false, true,2,animationValue);
				iceTwin.StartTimedAnimation(293,295,twinSpeed,0,true,animationValue);
			}
			lastIcePosition += new Vector2(-52,0);
			break;
		case 34://pushedslidedown
			lastMoveIce = goDown;
			iceTwin.StopAnimation();
			twinsCanMove = false;
			iceCollider.position += new Vector3(0,-36,0);
			if(iceNextFloor > sliderUp-1 && iceNextFloor < sliderRight+1){
				iceTwin.TimedMoveFromTo(iceTwin.position2d, lastIcePosition-new Vector2(0,36), twinSpeed/2, 0, false, true,0,animationValue);
				iceTwin.StartTimedAnimation(290,292,twinSpeed/2,0,true,animationValue);
			}
			else{
				iceTwin.TimedMoveFromTo(iceTwin.position2d, lastIcePosition-new Vector2(0,36), twinSpeed/3, 0, false, true,2,animationValue);
				iceTwin.StartTimedAnimation(290,292,twinSpeed,0,true,animationValue);
			}
			iceTwin.ChangeLayer(iceTwin.layer2d+5);
			lastIcePosition += new Vector2(0,-36);
			break;
		case 35:
			// Intro drop of 480 units over 2.5 s, undoing the lift done in Initiate.
			iceTwin.StartAnimation(313,313,2.5f,0,true);
			iceTwin.MoveFromTo(iceTwin.position2d, iceTwin.position2d-new Vector2(0,480), 2.5f, 0, false, true);
			break;
		case 36:
			// Landing bounce of 8 units over 0.3 s.
			iceTwin.StartAnimation(314,319,1.6f,0,true);
			iceTwin.MoveFromTo(iceTwin.position2d, iceTwin.position2d-new Vector2(0,8), 0.30f, 0, true, true,2);
			break;
		case 37:
		//use
			audio2d.PlaySound(8);
			// Power transformation: emits particles, reports an achievement id and holds
			// iceTransforming for 2 s.
			iceTransforming = true;
			fireParticles1.transform.position = iceTwin.myTransform.position + new Vector3(0,0,.5f);
			fireParticles1.Emit();
			iceParticles.transform.position = iceTwin.myTransform.position + new Vector3(0,0,-10);
			iceParticles.Emit();
			iceTwin.StartAnimation(215,220,1.5f,0,true);
			iceIgnoreTween = true;
			iceTwin.IDLEAnimation(220,220,1);
			myClient.CheckForAchievement("2864535475");
			timeCounter = 0;
			while(timeCounter < 2){
				yield return null;
				timeCounter += Time.deltaTime;
			}
			iceTransforming = false;
			break;
		case 38:
			// Reverses the power frames, restores the idle and waits one frame before clearing the
			// power flags.
			iceTwin.StartAnimation(220,215,1.5f,0,true);
			iceParticles.transform.position = iceTwin.myTransform.position + new Vector3(0,0,-10);
			iceParticles.Emit();
			iceTwin.IDLEDefinedAnimation(iceIdle, 80);
			iceTwin.StopMoveFromTo();
			yield return null;
			icePickedPower = false;
			iceHasPower = false;
			break;
		case 39:
			if(!iceHasPower){
				iceTwin.StartAnimation(327,330,1,0,true);
				iceTwin.IDLEAnimation(327,330,1);
			}
			break;
		}
		animationValue = 0;
	}
	/// <summary>
	/// Ends the level as a win without scoring: each twin whose ray along -z hits a layer-25 object
	/// is parented to it, moves become 0, and levelWasSkipped makes GameOver empty the scores and
	/// skip the clear screen.
	/// </summary>
	public virtual void SkipLevel(){
		skipLevel = false;
		levelWasSkipped = true;
		
		//FIRE
		if(Physics.Raycast (fireCollider.position, new Vector3(0,0,-1), out hitInfo, 100, 1 << 25)){
			fireTwin.myTransform.parent = hitInfo.transform;
			firePowerSprite.pivotPoint.parent = hitInfo.transform;
			fireShadow.myTransform.parent = hitInfo.transform;
		}
		//ICE
		if(Physics.Raycast (iceCollider.position, new Vector3(0,0,-1), out hitInfo, 100, 1 << 25)){
			iceTwin.myTransform.parent = hitInfo.transform;
			iceShadow.myTransform.parent = hitInfo.transform;
		}
		moves = 0;
		gameOver = true;
		playerWon = true;
		StartCoroutine(GameOver());
	}
	/// <summary>
	/// Fire version of IceAnim. A powered fire moves the twin and power sprite together at
	/// twinSpeed/2 with no walk frames, powered fire ignores ShakeIDLE, the fall tween starts from
	/// the sprite's own position, and most moves play sound 0.
	/// </summary>
	public virtual IEnumerator FireAnim(int move){
		fireTwin.RemoveQueueAnimation();
		lastAnimFire = move;
		if(move != afterSlide)lastFireSlide = false;
		switch(move)
		{
		case 14://DefinedIDLE
			fireTwin.IDLEDefinedAnimation(fireIdle, 63);
			break;
		case 5://IDLE
			fireTwin.StartDefinedAnimation(fireIdle, 63, 3, false);
			fireTwin.SetAnimLayer(1);
			break;
		case 17://ShakeIDLE
			if(!fireHasPower){
			fireTwin.MoveFromTo(lastFirePosition+(Vector2)new Vector3(0,2,0), lastFirePosition-(Vector2)new Vector3(0,1,0), 0.04f, -1, true, false, 1);
			fireTwin.SetAnimLayer(1);
			fireTwin.StartAnimation(185,193,3,-1,true);
			fireIgnoreTween = true;
			}
			break;
		case 16://Win
			fireTwin.RemoveIDLEAnimation();
			fireTwin.StopAnimation();
			fireTwin.MoveFromTo(fireTwin.position2d, fireTwin.position2d+new Vector2(0,320), 1.2f, 0, false, true);
			lastFirePosition += new Vector2(0,320);
			fireTwin.SetTile(326);
			break;
		case 15:
			fireIgnoreTween = true;
			fireTwin.StartDefinedAnimation(firePreFall, 2, 0, true);
			fireTwin.QueueDefinedAnimation(fireFall, 3, 0);
			fireTwin.TimedMoveFromTo(fireTwin.position2d, fireTwin.position2d+new Vector2(0,-400), 0.4f, 0, false, false, 1,2.5f);
			lastFirePosition += new Vector2(0,-400);
			fireTwin.ChangeLayer(fireTwin.layer2d-1);
			fx.FX(6, fireTwin.position2d, (int)(fireTwin.layer2d-0.5f));
			break;
		case 0://right
			if(fireHasPower){
				// First powered step: shows the child sprite, resets the shadow and turns the
				// power sprite from -90 to 0, tween mode 0; the second step uses mode 2 and puts
				// the power sprite 50 units on, 2 short of the twin.
				if(firePowerCounter == 0){
					fireTwin.EnableChildSprite();
					fireShadow.StopScaleFromTo();
					fireShadow.SetTile();
					firePowerSprite.RotateFromTo(-90,0,twinSpeed*2,0,false,true);
					fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(52,0), twinSpeed/2, 0, false, true,0);
					firePowerSprite.MoveFromTo(firePowerSprite.position2d, lastFirePosition+new Vector2(52,0), twinSpeed/2, 0, false, true,0);
				}
				else{
					fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(52,0), twinSpeed/2, 0, false, true,2);
					firePowerSprite.MoveFromTo(firePowerSprite.position2d, lastFirePosition+new Vector2(50,0), twinSpeed/2, 0, false, true,2);
				}
				fireCollider.position += new Vector3(52,0,0);
				lastFirePosition += new Vector2(52,0);
			}
			else{
			fireCollider.position += new Vector3(52,0,0);
			audio2d.PlaySound(0);
			fx.FX(2, fireTwin.position2d, (int)fireTwin.layer2d);
			fireTwin.StartAnimation(40,54,twinSpeed,0,true);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(52,0), twinSpeed, 0, false, true);
			lastFirePosition += new Vector2(52,0);
			}
			break;
		case 1://left
			if(fireHasPower){
				if(firePowerCounter == 0){
					fireTwin.EnableChildSprite();
					fireShadow.StopScaleFromTo();
					fireShadow.SetTile();
					firePowerSprite.RotateFromTo(90,0,twinSpeed,0,false,true);
					fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(-52,0), twinSpeed/2, 0, false, true,0);
					firePowerSprite.MoveFromTo(firePowerSprite.position2d, lastFirePosition+new Vector2(-52,0), twinSpeed/2, 0, false, true,0);
				}
				else{
					firePowerSprite.RotateFromTo(90,0,twinSpeed,0,false,true);
					fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(-52,0), twinSpeed/2, 0, false, true,2);
					firePowerSprite.MoveFromTo(firePowerSprite.position2d, lastFirePosition+new Vector2(-50,0), twinSpeed/2, 0, false, true,2);
				}
				fireCollider.position += new Vector3(-52,0,0);
				lastFirePosition += new Vector2(-52,0);
			}
			else{
			audio2d.PlaySound(0);
			fireCollider.position += new Vector3(-52,0,0);
			fx.FX(1, fireTwin.position2d, (int)fireTwin.layer2d);
			fireTwin.StartAnimation(54,40,twinSpeed,0,true);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(-52,0), twinSpeed, 0, false, true);
			lastFirePosition += new Vector2(-52,0);
			}
			break;
		case 2://up
			if(fireHasPower){
				if(firePowerCounter == 0){
					fireTwin.EnableChildSprite();
					fireShadow.StopScaleFromTo();
					fireShadow.SetTile();
					firePowerSprite.RotateFromTo(-170,-190,twinSpeed*2,0,false,true);
					fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(0,36), twinSpeed/2, 0, false, true,0);
					firePowerSprite.MoveFromTo(firePowerSprite.position2d, lastFirePosition+new Vector2(0,46), twinSpeed/2, 0, false, true,0);
				}
				else{
					// Second upward step: the first step's deferred layer is forced in first, so
					// the new deferral is computed from it.
					ForceUpdateLayers(1);
					fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(0,36), twinSpeed/2, 0, false, true,2);
					firePowerSprite.MoveFromTo(firePowerSprite.position2d, lastFirePosition+new Vector2(0,46), twinSpeed/2, 0, false, true,2);
				}
				NextFireTwinLayer((int)(fireTwin.layer2d-5));
				fireCollider.position += new Vector3(0,36,0);
				lastFirePosition += new Vector2(0,36);
			}
			else{
			audio2d.PlaySound(0);
			fx.FX(3, fireTwin.position2d, (int)fireTwin.layer2d);
			fireCollider.position += new Vector3(0,36,0);
			fireTwin.StartAnimation(28,39,twinSpeed,0,true);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(0,36), twinSpeed, 0, false, true);
			NextFireTwinLayer((int)(fireTwin.layer2d-5));
			lastFirePosition += new Vector2(0,36);
			}
			break;
		case 3://down
			if(fireHasPower){
				if(firePowerCounter == 0){
					fireTwin.EnableChildSprite();
					fireShadow.StopScaleFromTo();
					fireShadow.SetTile();
					fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(0,-36), twinSpeed/2, 0, false, true,0);
					firePowerSprite.MoveFromTo(firePowerSprite.position2d, lastFirePosition+new Vector2(0,-30), twinSpeed/2, 0, false, true,0);
				}
				else{
					fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(0,-36), twinSpeed/2, 0, false, true,2);
					firePowerSprite.MoveFromTo(firePowerSprite.position2d, lastFirePosition+new Vector2(0,-30), twinSpeed/2, 0, false, true,2);
				}
				// Down: raise fire's layer by 5 at once and keep the power sprite half a layer
				// below it.
				fireTwin.ChangeLayer(fireTwin.layer2d+5);
				firePowerSprite.ChangeLayer(fireTwin.layer2d-0.5f);
				fireCollider.position += new Vector3(0,-36,0);
				lastFirePosition += new Vector2(0,-36);
			}
			else{
			audio2d.PlaySound(0);
			fx.FX(4, fireTwin.position2d, (int)fireTwin.layer2d);
			fireCollider.position += new Vector3(0,-36,0);
			fireTwin.StartAnimation(39,28,twinSpeed,0,true);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(0,-36), twinSpeed, 0, false, true);
			fireTwin.ChangeLayer(fireTwin.layer2d+5);
			lastFirePosition += new Vector2(0,-36);
			}
			break;
		case 6://fakedir
			audio2d.PlaySound(0);
			// Fake bumps: 14 units sideways, 11 up or 14 down, each with sound 0.
			fireTwin.StartAnimation(40,44,twinSpeed/2,0,true);
			fireTwin.QueueAnimation(44,40,twinSpeed/3,0);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(14,0), twinSpeed/4, 0, true, true);
			break;
		case 7:
			audio2d.PlaySound(0);
			fireTwin.StartAnimation(54,50,twinSpeed/2,0,true);
			fireTwin.QueueAnimation(50,54,twinSpeed/3,0);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(-14,0), twinSpeed/4, 0, true, true);
			break;
		case 8:
			audio2d.PlaySound(0);
			fireTwin.StartAnimation(28,32,twinSpeed/1.5f,0,true);
			fireTwin.QueueAnimation(32,28,twinSpeed/3,0);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(0,11), twinSpeed/3, 0, true, true);
			break;
		case 9:
			audio2d.PlaySound(0);
			fireTwin.StartAnimation(39,33,twinSpeed/2,0,true);
			fireTwin.QueueAnimation(33,39,twinSpeed/2,0);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(0,-14), twinSpeed/3, 0, true, true);
			break;
		case 10:
			audio2d.PlaySound(0);
			fireTwin.StartAnimation(40,47,twinSpeed/1.5f,0,true);
			fireTwin.QueueAnimation(47,40,twinSpeed/1.5f,0);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(25,0), twinSpeed/2, 0, true, true);
			break;
		case 11:
			audio2d.PlaySound(0);
			fireTwin.StartAnimation(54,47,twinSpeed/1.5f,0,true);
			fireTwin.QueueAnimation(47,54,twinSpeed/1.5f,0);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(-25,0), twinSpeed/2, 0, true, true);
			break;
		case 12:
			audio2d.PlaySound(0);
			fireTwin.StartAnimation(28,33,twinSpeed/1.6f,0,true);
			fireTwin.QueueAnimation(33,28,twinSpeed/1.6f,0);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(0,23), twinSpeed/2, 0, true, true);
			break;
		case 13:
			audio2d.PlaySound(0);
			fireTwin.ChangeLayer(fireTwin.layer2d+4.5f);
			NextFireTwinLayer((int)(fireTwin.layer2d-4.5f));
			fireTwin.StartAnimation(39,30,twinSpeed/1.6f,0,true);
			fireTwin.QueueAnimation(30,39,twinSpeed/1.6f,0);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(0,-30), twinSpeed/1.8f, 0, true, true);
			break;
		case 20://slidingup
			// Skips the step when ice's collider sits exactly one cell up.
			if(fireCollider.position.y+36 == iceCollider.position.y && fireCollider.position.x == iceCollider.position.x){
				//nothing
			}
			else{
			fireTwin.StopAnimation();
			twinsCanMove = false;
			fireCollider.position += new Vector3(0,36,0);
			fireTwin.StartAnimation(168,168,twinSpeed/lastFireSlideVelocity,0,true);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(0,36), twinSpeed/lastFireSlideVelocity, 0, false, true);
			NextFireTwinLayer((int)(fireTwin.layer2d-5));
			lastFirePosition += new Vector2(0,36);
			if(lastFireSlideVelocity < maxSlideVelocity) lastFireSlideVelocity++;
			}
			break;
		case 18://slidingright
			if(fireCollider.position.x+52 == iceCollider.position.x && fireCollider.position.y == iceCollider.position.y){
				//nothing
			}
			else{
			fireTwin.StopAnimation();
			twinsCanMove = false;
			fireCollider.position += new Vector3(52,0,0);
			fireTwin.StartAnimation(170,170,twinSpeed/lastFireSlideVelocity,0,true);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(52,0), twinSpeed/lastFireSlideVelocity, 0, false, true);
			lastFirePosition += new Vector2(52,0);
			if(lastFireSlideVelocity < maxSlideVelocity) lastFireSlideVelocity++;
			}
			break;
		case 19://slideleft
			if(fireCollider.position.x-52 == iceCollider.position.x && fireCollider.position.y == iceCollider.position.y){
				//nothing
			}
			else{
			fireTwin.StopAnimation();
			twinsCanMove = false;
			fireCollider.position += new Vector3(-52,0,0);
			fireTwin.StartAnimation(171,171,twinSpeed/lastFireSlideVelocity,0,true);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(-52,0), twinSpeed/lastFireSlideVelocity, 0, false, true);
			lastFirePosition += new Vector2(-52,0);
			if(lastFireSlideVelocity < maxSlideVelocity) lastFireSlideVelocity++;
			}
			break;
		case 21://slidingdown
			if(fireCollider.position.y-36 == iceCollider.position.y && fireCollider.position.x == iceCollider.position.x){
				//nothing
			}
			else{
			fireTwin.StopAnimation();
			twinsCanMove = false;
			fireCollider.position += new Vector3(0,-36,0);
			fireTwin.StartAnimation(169,169,twinSpeed/lastFireSlideVelocity,0,true);
			fireTwin.MoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(0,-36), twinSpeed/lastFireSlideVelocity, 0, false, true);
			fireTwin.ChangeLayer(fireTwin.layer2d+5);
			lastFirePosition += new Vector2(0,-36);
			if(lastFireSlideVelocity < maxSlideVelocity) lastFireSlideVelocity++;
			}
			break;
		case 22://againstsliderighprefix
			break;
		case 23://againstsliderighprefix
			fireTwin.StartAnimation(54,40,twinSpeed+0.2f,-1,true);
			fireTwin.MoveFromTo(lastFirePosition, lastFirePosition+new Vector2(7,0), twinSpeed*3, -1, true, true);
			fireIgnoreTween = true;
			fireTwin.SetAnimLayer(1);
			break;
		case 24://againstsliderighprefix
			break;
		case 25:
			break;
		case 29://lastslide
			twinsCanMove = false;
			fireCollider.position += new Vector3(0,36,0);
			fireTwin.StartAnimation(168,168,twinSpeed/2,0, true);
			fireTwin.MoveFromTo(lastFirePosition, lastFirePosition+new Vector2(0,36), twinSpeed/2, 0, false, true, 2);
			NextFireTwinLayer((int)(fireTwin.layer2d-5));
			lastFirePosition += new Vector2(0,36);
			break;
		case 27:
			fireTwin.StartAnimation(170,170,twinSpeed/2,0, true);
			fireTwin.MoveFromTo(lastFirePosition, lastFirePosition+new Vector2(52,0), twinSpeed/2, 0, false, true, 2);
			twinsCanMove = false;
			fireCollider.position += new Vector3(52,0,0);
			lastFirePosition += new Vector2(52,0);
			break;
		case 28:
			fireTwin.StartAnimation(171,171,twinSpeed/2,0, true);
			fireTwin.MoveFromTo(lastFirePosition, lastFirePosition+new Vector2(-52,0), twinSpeed/2, 0, false, true, 2);
			twinsCanMove = false;
			fireCollider.position += new Vector3(-52,0,0);
			lastFirePosition += new Vector2(-52,0);
			break;
		case 30:
			twinsCanMove = false;
			fireCollider.position += new Vector3(0,-36,0);
			fireTwin.StartAnimation(169,169,twinSpeed/2,0, true);
			fireTwin.MoveFromTo(lastFirePosition, lastFirePosition-new Vector2(0,36), twinSpeed/2, 0, false, true, 2);
			fireTwin.ChangeLayer(fireTwin.layer2d+5);
			lastFirePosition += new Vector2(0,-36);
			break;
		case 26://afterslide
			fireTwin.IDLEAnimation(185,193,4);
			fireDizzyIDLE = true;
			break;
		case 33://pushedslideup
			fireTwin.StopAnimation();
			twinsCanMove = false;
			fireCollider.position += new Vector3(0,36,0);
			lastMoveFire = goUp;
			if(fireNextFloor > sliderUp-1 && fireNextFloor < sliderRight+1){
				fireTwin.TimedMoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(0,36), twinSpeed/2, 0, false, true,0,animationValue);
				fireTwin.StartTimedAnimation(287,289,twinSpeed/2,0,true,animationValue);
			}
			else{
				fireTwin.TimedMoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(0,36), twinSpeed/3, 0, false, true,2,animationValue);
				fireTwin.StartTimedAnimation(287,289,twinSpeed,0,true,animationValue);
			}
			NextFireTwinLayer((int)(fireTwin.layer2d-5));
			lastFirePosition += new Vector2(0,36);
			break;
		case 31://pushedslideright
			fireTwin.StopAnimation();
			twinsCanMove = false;
			fireCollider.position += new Vector3(52,0,0);
			lastMoveFire = goRight;
			if(fireNextFloor > sliderUp-1 && fireNextFloor < sliderRight+1){
				fireTwin.TimedMoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(52,0), twinSpeed/2, 0, false, true,0,animationValue);
				fireTwin.StartTimedAnimation(284,286,twinSpeed/2,0,true,animationValue);
			}
			else{
				fireTwin.TimedMoveFromTo(fireTwin.position2d, lastFirePosition+new Vector2(52,0), twinSpeed/3, 0, false, true,2,animationValue);
				fireTwin.StartTimedAnimation(284,286,twinSpeed,0,true,animationValue);
			}
			lastFirePosition += new Vector2(52,0);
			break;
		case 32://pushedslideleft
			fireTwin.StopAnimation();
			twinsCanMove = false;
			fireCollider.position += new Vector3(-52,0,0);
			lastMoveFire = goLeft;
			if(fireNextFloor > sliderUp-1 && fireNextFloor < sliderRight+1){
				fireTwin.TimedMoveFromTo(fireTwin.position2d, lastFirePosition-new Vector2(52,0), twinSpeed/2, 0, false, true,0,animationValue);
				fireTwin.StartTimedAnimation(284,286,twinSpeed/2,0,true,animationValue);
			}
			else{
				fireTwin.TimedMoveFromTo(fireTwin.position2d, lastFirePosition-new Vector2(52,0), twinSpeed/3, 0, false, true,2,animationValue);
				fireTwin.StartTimedAnimation(284,286,twinSpeed,0,true,animationValue);
			}
			lastFirePosition += new Vector2(-52,0);
			break;
		case 34://pushedslidedown
			fireTwin.StopAnimation();
			twinsCanMove = false;
			fireCollider.position += new Vector3(0,-36,0);
			lastMoveFire = goDown;
			if(fireNextFloor > sliderUp-1 && fireNextFloor < sliderRight+1){
				fireTwin.TimedMoveFromTo(fireTwin.position2d, lastFirePosition-new Vector2(0,36), twinSpeed/2, 0, false, true,0,animationValue);
				fireTwin.StartTimedAnimation(287,289,twinSpeed/2,0,true,animationValue);
			}
			else{
				fireTwin.TimedMoveFromTo(fireTwin.position2d, lastFirePosition-new Vector2(0,36), twinSpeed/3, 0, false, true,2,animationValue);
				fireTwin.StartTimedAnimation(287,289,twinSpeed,0,true,animationValue);
			}
			fireTwin.ChangeLayer(fireTwin.layer2d+5);
			lastFirePosition += new Vector2(0,-36);
			break;
		case 35:
			fireTwin.StartAnimation(326,326,2.5f,0,true);
			fireTwin.MoveFromTo(fireTwin.position2d, fireTwin.position2d-new Vector2(0,480), 2.5f, 0, false, true);
			break;
		case 36:
			fireTwin.StartAnimation(325,320,1.6f,0,true);
			fireTwin.MoveFromTo(fireTwin.position2d, fireTwin.position2d-new Vector2(0,8), 0.30f, 0, true, true,2);
			break;
		// Fire transformation: emits particles, hides the child sprite, starts bobbing tweens on
		// twin, shadow and power sprite, scales the power sprite in over 2 s, reports an
		// achievement id and holds fireTransforming for 2 s.
		case 37:
		//use
			audio2d.PlaySound(9);
			fireTransforming = true;
			// The logical position is resynced to the sprite, since the powered move computes from
			// it.
			lastFirePosition = fireTwin.position2d;
			fireParticles1.transform.position = fireTwin.myTransform.position + new Vector3(0,0,.5f);
			fireParticles1.Emit();
			fireParticles2.Emit();
			firePowerSprite.Rotate2D(0);
			firePowerSprite.StopMoveFromTo();
			
			fireIgnoreTween = true;
			fireTwin.DisableChildSprite();
			fireShadow.ScaleFromTo(fireShadow.scale2d, new Vector2(fireShadow.scale2d.x/1.3f, fireShadow.scale2d.y/1.3f), 4, -1, true, true);
			fireTwin.MoveFromTo(fireTwin.position2d, fireTwin.position2d+new Vector2(0,5), 4, -1, true, true);
			fireTwin.StartAnimation(204,209,2,0,true);
			fireTwin.IDLEDefinedAnimation(firePowerEyes, 10);
			firePowerSprite.Position2D(fireTwin.position2d+new Vector2(1,0));
			firePowerSprite.ChangeLayer(fireTwin.layer2d-0.5f);
			firePowerSprite.MoveFromTo(firePowerSprite.position2d, firePowerSprite.position2d+new Vector2(0,7), 4, -1, true, true);
			fireTwin.MoveFromTo(fireTwin.position2d, fireTwin.position2d+new Vector2(0,3), 4, -1, true, true);
			firePowerSprite.myRenderer.enabled = true;
			firePowerSprite.ScaleFromTo(new Vector2(0,0),firePowerSprite.scale2d,2,0,false,true);
			firePowerSprite.IDLEDefinedAnimation(firePower,1.4f);
			myClient.CheckForAchievement("2864537440");
			timeCounter = 0;
			while(timeCounter < 2){
				yield return null;
				timeCounter += Time.deltaTime;
			}
			fireTransforming = false;
			break;
		case 38:
			// Outside game over the normal look returns and the shadow regrows only if fire has
			// floor; after game over fire is attached instead to a layer-25 object below it if the
			// ray finds one.
			if(!gameOver){
				firePowerSprite.myRenderer.enabled = false;
				fireTwin.StartAnimation(209,204,2,0,true);
				fireShadow.Position2D(fireTwin.position2d);
				fireTwin.EnableChildSprite();
				fireTwin.IDLEDefinedAnimation(fireIdle, 63);
				if(fireMoveArray[goToFloor] != nothing){
					fireShadow.Position2D(fireTwin.position2d);
					fireShadow.SetTile();
					fireShadow.ScaleFromTo(new Vector2(0,0), fireShadow.scale2d, 2,0,false,true);
				}
			}
			else if(Physics.Raycast (fireCollider.position, new Vector3(0,0,-1), out hitInfo, 100, 1 << 25)){
				fireTwin.myTransform.parent = hitInfo.transform;
				firePowerSprite.pivotPoint.parent = hitInfo.transform;
				fireShadow.myTransform.parent = hitInfo.transform;
			}
			break;
		case 39:
			if(!fireHasPower){
				fireTwin.StartAnimation(235,237,0.6f,0,true);
				fireTwin.IDLEAnimation(237,237,0.8f);
			}
			break;
		}
		animationValue = 0;
	}
	/// <summary>
	/// Fills all five slots for both twins, 0 to 4 inclusive; ice rays use the fireLayer mask and
	/// fire rays iceLayer.
	/// </summary>
	public virtual void DetectWorld(){
		for(counter = 0; counter <= 4; counter++){
			iceMoveArray[counter] = CheckDirection(iceCollider.position, counter, fireLayer);
			fireMoveArray[counter] = CheckDirection(fireCollider.position, counter, iceLayer);
		}
	}
	/// <summary>
	/// Same for one twin: 0 is ice, any other value fire.
	/// </summary>
	public virtual void DetectWorld(int twin){
		for(counter = 0; counter <= 4; counter++){
			if(twin == 0)iceMoveArray[counter] = CheckDirection(iceCollider.position, counter, fireLayer);
			else fireMoveArray[counter] = CheckDirection(fireCollider.position, counter, iceLayer);
		}
	}
	/// <summary>
	/// Unit ray direction for a code; 4 (goToFloor) is +z, unknown codes give zero.
	/// </summary>
	public virtual Vector3 TheVectorFor(int dir){
		switch(dir)
		{
			case 0:
				return new Vector3(1,0,0);
			case 1:
				return new Vector3(-1,0,0);
			case 2:
				return new Vector3(0,1,0);
			case 3:
				return new Vector3(0,-1,0);
			case 4:
				return new Vector3(0,0,1);
			default:
				return new Vector3(0,0,0);
		}
		
	}
	/// <summary>
	/// One cell's offset; goToFloor, empty and unknown codes give zero, so CheckNextFloor with dir
	/// empty tests the current cell.
	/// </summary>
	public virtual Vector3 TheSizedVectorFor(int dir){
		switch(dir)
		{
			case 0:
				return new Vector3(52,0,0);
			case 1:
				return new Vector3(-52,0,0);
			case 2:
				return new Vector3(0,36,0);
			case 3:
				return new Vector3(0,-36,0);
			default:
				return new Vector3(0,0,0);
		}
		
	}
	/// <summary>
	/// Drops a power at once without its animation: 0 ice, 1 fire, any other value nothing.
	/// </summary>
	public virtual void ForceLosePower(int i){
		if(i == 0){
			iceTwin.StopAnimation();
			iceTwin.IDLEDefinedAnimation(iceIdle, 80);
			iceTwin.StopMoveFromTo();
			iceTwin.SetAnimLayer(1);
			iceHasPower = false;
		}
		else if(i == 1){
			fireShadow.StopScaleFromTo();
			fireShadow.SetTile();
			fireShadow.Position2D(fireTwin.position2d);
			fireTwin.EnableChildSprite();
			firePowerSprite.myRenderer.enabled = false;
			fireTwin.IDLEDefinedAnimation(fireIdle, 63);
			fireTwin.StopAnimation();
			fireTwin.SetAnimLayer(1);
			fireHasPower = false;
		}
	}
	/// <summary>
	/// Classifies the cell one step from a collider by the first hit of a ray with the twin's mask:
	/// layer 8 is world to the sides but resolved by name for the floor, 12 is a box, 13 a pickable
	/// resolved by name, any other layer the other twin, and no hit is nothing.
	/// </summary>
	public virtual int CheckDirection(Vector3 twinPosition, int thisDirection, LayerMask twinLayer){
		// Only up and down use the 36-unit cell height; left, right and the floor ray all use 52.
		// raySize stays set afterwards for CheckNextFloor.
		if(thisDirection == goUp || thisDirection == goDown) raySize = 36;
		else raySize = 52;
		int _twinMove;
		if(Physics.Raycast (twinPosition, TheVectorFor(thisDirection), out hitInfo, raySize, twinLayer)){
			thisHitGO = hitInfo.transform.gameObject;
			if(thisHitGO.layer == 8){
				if(thisDirection != goToFloor)_twinMove = world;
				else _twinMove = (int)TypeOfCollider(thisHitGO.name, twinLayer);
			}
			else if(thisHitGO.layer == 12){
				_twinMove = boxx;
			}
			else if(thisHitGO.layer == 13){
				_twinMove = (int)TypeOfCollider(thisHitGO.name, twinLayer);
			}
			else {
				_twinMove = twin;
			}
		}
		else{
			_twinMove = nothing;
		}
		return _twinMove;
	}
	/// <summary>
	/// 99 asks the coroutine to handle both twins.
	/// </summary>
	public virtual void GetReadyToMove(){
		StartCoroutine(GetReadyToMove(99));
	}
	/// <summary>
	/// Reacts to each twin's floor after DetectWorld refreshes both: no floor starts a fall and
	/// game over, both finals a win (or a restart in replay), a breakable queues shakeIdle, a
	/// slider starts a slide. Then it starts GameOver or plays the queued auto moves. thisTwin 0 is
	/// ice, 1 fire, 99 both.
	/// </summary>
	public virtual IEnumerator GetReadyToMove(int thisTwin){
		if(thisTwin == 0 || thisTwin == 99){
			iceNextFloorChecked = false;
			iceSliding = false;
			iceTwinPower = null;}
		if(thisTwin == 1 || thisTwin == 99){
			fireNextFloorChecked = false;
			fireSliding = false;
			fireTwinPower = null;}
		DetectWorld();
		if(thisTwin == 0 || thisTwin == 99){
		int iceFloorType = iceMoveArray[goToFloor];
		if(iceFloorType == nothing){
				// Falls only once the move tween ended and not twice in a row; the boxes get ready
				// first.
				if(iceTwin.TweenMoveEnded() && lastAnimIce != fall){
					BoxesRoutine(true);
					StartCoroutine(IceAnim(fall));
					gameOver = true;
					// If fire still has floor it is parented to the layer-25 object under it and
					// plays sad 1 s later. These waits delay everything below: with fire standing,
					// 1 + 1.2 = 2.2 s pass before the fire checks and the GameOver call.
					if(fireMoveArray[goToFloor] != nothing && Physics.Raycast (fireCollider.position, new Vector3(0,0,-1), out hitInfo, 100, 1 << 25)){
						fireTwin.myTransform.parent = hitInfo.transform;
						if(!tutorial)firePowerSprite.pivotPoint.parent = hitInfo.transform;
						fireShadow.myTransform.parent = hitInfo.transform;
						timeCounter = 0;
						while(timeCounter < 1){
							yield return null;
							timeCounter += Time.deltaTime;
						}
						StartCoroutine(FireAnim(sad));
					}
					timeCounter = 0;
					while(timeCounter < 1.2f){
						yield return null;
						timeCounter += Time.deltaTime;
					}
					audio2d.PlaySound(18);//wow
				}
		}
		else if(iceFloorType == icefinal){
			// Wins only when the other twin also stands on its own final; both blocks see the same
			// pair, so both run.
			if(fireMoveArray[goToFloor] == firefinal){
				if(viewingSolution){
					undo.StartCoroutine(undo.RestartLevel());
					StopLoading();
					undo.EnablePause();
				}
				else{
				//final effect
				iceFinal.Anim();
				//ice
				StartCoroutine(IceAnim(win));
				fireShadow.ScaleFromTo(fireShadow.scale2d, new Vector2(0,0), twinSpeed, true);
				gameOver = true;
				playerWon = true;
				}
			}
		}
		else if(iceFloorType == breakable){
				// Only queued when nothing else is.
				if(iceAutoMove == empty)
				iceAutoMove = shakeIdle;
		}
		else if(iceFloorType == sliderUp){
				// IceSlide has no yield, so its body runs during this call and StartCoroutine gets
				// an empty enumerator; FireSlide is called directly.
				StartCoroutine(IceSlide(goUp));
		}
		else if(iceFloorType == sliderLeft){
				StartCoroutine(IceSlide(goLeft));
		}
		else if(iceFloorType == sliderRight){
				StartCoroutine(IceSlide(goRight));
		}
		else if(iceFloorType == sliderDown){
				StartCoroutine(IceSlide(goDown));
		}
		}
		if(thisTwin == 1 || thisTwin == 99){
		int fireFloorType = fireMoveArray[goToFloor];
		if(fireFloorType == nothing){
				// Fire also doesn't fall here while it holds its power.
				if(fireTwin.TweenMoveEnded() && lastAnimFire != fall && !fireHasPower){
					BoxesRoutine(true);
					StartCoroutine(FireAnim(fall));
					gameOver = true;
					if(iceMoveArray[goToFloor] != nothing && Physics.Raycast (iceCollider.position, new Vector3(0,0,-1), out hitInfo, 100, 1 << 25)){
						iceTwin.myTransform.parent = hitInfo.transform;
						iceShadow.myTransform.parent = hitInfo.transform;
						timeCounter = 0;
						while(timeCounter < 1){
							yield return null;
							timeCounter += Time.deltaTime;}
						StartCoroutine(IceAnim(sad));
					}
					timeCounter = 0;
					while(timeCounter < 2.5f){
						yield return null;
						timeCounter += Time.deltaTime;
					}
					audio2d.PlaySound(18);//wow
				}
		}
		else if(fireFloorType == firefinal){
			if(iceMoveArray[goToFloor] == icefinal){
				if(viewingSolution){
					undo.StartCoroutine(undo.RestartLevel());
					StopLoading();
					undo.EnablePause();
				}
				else{
				//final effect
				fireFinal.Anim();
				//fire
				StartCoroutine(FireAnim(win));
				iceShadow.ScaleFromTo(iceShadow.scale2d, new Vector2(0,0), twinSpeed, true);
				gameOver = true;
				}
			}
		}
		else if(fireFloorType == breakable){
			if(fireAutoMove == empty)
				fireAutoMove = shakeIdle;
		}
		else if(fireFloorType == sliderUp){
				FireSlide(goUp);
		}
		else if(fireFloorType == sliderLeft){
				FireSlide(goLeft);
		}
		else if(fireFloorType == sliderRight){
				FireSlide(goRight);
		}
		else if(fireFloorType == sliderDown){
				FireSlide(goDown);
		}
		}
		// gameOver is read after any waits above.
		if(gameOver)StartCoroutine(GameOver());
		else AutoMove(iceAutoMove,fireAutoMove);
	}
	/// <summary>
	/// Runs once per level; levelHasBeenReset, also set by Terminate, turns later calls into
	/// no-ops. Win: score (or empty scores if skipped) and level end, then after 7 s the clear
	/// screen, or 3 more seconds and the next level. Loss: level end and loading, 10 s, then the
	/// same level again. Editor mode: 5 s, then the editor scene.
	/// </summary>
	public virtual IEnumerator GameOver(){
		if(!levelHasBeenReset){
			if(tutorialArrows && tutorialArrowAnim != null)KillArrowTutorial();
			if(undoPause)KillUndoPauseTutorial();
			shouldUpdate = false;
			levelHasBeenReset = true;
			if(!tutorial){
				undo.DisablePause();
				undo.DisableUndo();
			}
			if(!editorMode){
				BoxesToFloor();
				if(playerWon){
					StopLoading();
					if(!levelWasSkipped)twingoscore.DefineLevelClear(moves);
					else twingoscore.EmptyScores();
					levelBuilder.StartCoroutine(levelBuilder.LevelEnd());
					if(!tutorial){
						Mivolor_GameGod.instance.HidePauseMenu();
						Mivolor_GameGod.instance.HideSolutionIcon();
					}
					timeCounter = 0;
					while(timeCounter < 7){
							yield return null;
							timeCounter += Time.deltaTime;
						}
					if(!levelWasSkipped && !tutorial)Mivolor_LevelClear.instance.StartCoroutine(Mivolor_LevelClear.instance.Go());
					else{
						timeCounter = 0;
						while(timeCounter < 3){
							yield return null;
							timeCounter += Time.deltaTime;
						}
						if(!tutorial)levelBuilder.StartCoroutine(levelBuilder.ChangeLevel(myClient.levelOpen+1));
					}
				}
				else{
					Mivolor_GameGod.instance.HideSolutionIcon();
					levelBuilder.StartCoroutine(levelBuilder.LevelEnd());
					if(!tutorial)StartLoading();
					timeCounter = 0;
					while(timeCounter < 10){
							yield return null;
							timeCounter += Time.deltaTime;
						}
					StopLoading();
					if(!tutorial)levelBuilder.StartCoroutine(levelBuilder.ChangeLevel(myClient.levelOpen));
				}
			}else{
				timeCounter = 0;
				while(timeCounter < 5){
							yield return null;
							timeCounter += Time.deltaTime;
						}
				myClient.NextScene("Mivolor_LevelEditor");
				
			}
		}
	}
	/// <summary>
	/// Pushes the skip view 1000 units on local x.
	/// </summary>
	public virtual void HideSkipView(){
		skipGameObject.animation.Stop();
		Vector3 tempPosition = skipTransform.localPosition;
		tempPosition.x = skipTransform.localPosition.x+1000;
		skipTransform.localPosition = tempPosition;
	}
	/// <summary>
	/// Replay variant: skips the viewingSolution and skip checks, undo.GetAll, the didUpdateUndo
	/// reset, the move log and achievements, and never caches a refused move. The bool is not read.
	/// </summary>
	public virtual void TwinMove(int move, bool v){
		if(shouldUpdate)
		if(twinsCanMove && !gameOver){
			undoIcePosition = iceTwin.position2d;
			undoIceCollider = iceCollider.position;
			undoIceLayer = (int)iceTwin.layer2d;
			if(tutorialArrows && move == goRight)KillArrowTutorial();
				IceMove(move);
				// Fire's slot is re-read after IceMove because IceAnim has already shifted the ice
				// collider, which may free or fill the cell fire wants.
				fireMoveArray[move] = CheckDirection(fireCollider.position, move, iceLayer);//fixed;
				StartCoroutine(FireMove(move));
				if(iceDizzyIDLE){
					StartCoroutine(IceAnim(defineIdle));
					iceDizzyIDLE = false;
				}
				if(fireDizzyIDLE){
					StartCoroutine(FireAnim(defineIdle));
					fireDizzyIDLE = false;
				}
				twinsCanMove = false;
				lastMoveIce = move;
				lastMoveFire = move;
				// MidMove's floor look-ahead runs between two GhostsFlip calls.
				GhostsFlip();
				MidMove();
				GhostsFlip();
		}
	}
	/// <summary>
	/// Retries a cached move only when, for each twin, a 32-unit ray along +z starting 32 units
	/// ahead in the move direction hits the mask that twin uses, or the neighbour is world;
	/// otherwise the cache is cleared. Nothing moves while either twin slides.
	/// </summary>
	public virtual void TwinMoveCache(int move){
		bool btCache;
		if(Physics.Raycast (iceCollider.position+TheVectorFor(move)*32, new Vector3(0,0,1), out hitInfo, 32, (int)fireLayer) || CheckDirection (iceCollider.position, move, fireLayer) == world){
			btCache = true;
		}
		else{
			btCache = false;
		}
		if(btCache){
			if(Physics.Raycast (fireCollider.position+TheVectorFor(move)*32, new Vector3(0,0,1), out hitInfo, 32, (int)iceLayer) || CheckDirection (fireCollider.position, move, iceLayer) == world){
				btCache = true;
			}
			else{
				btCache = false;
			}
		}
		if(btCache){
			if(!fireSliding && !iceSliding)TwinMove(move);
		}
		else{
			moveCache = empty;
		}
	}
	/// <summary>
	/// Player entry point: moves only while updates run, input is open, the game isn't over and no
	/// replay or skip is pending; otherwise the move is cached unless mac is set.
	/// </summary>
	public virtual void TwinMove(int move){
		if(shouldUpdate)if(twinsCanMove && !gameOver && !viewingSolution && !skipLevel && !viewSolution){
			// Captures undo state before anything moves.
			if(!tutorial)undo.GetAll();
			didUpdateUndo = false;
			undoIcePosition = iceTwin.position2d;
			undoIceCollider = iceCollider.position;
			undoIceLayer = (int)iceTwin.layer2d;
			if(tutorialArrows && move == goRight)KillArrowTutorial();
			//MAC
			if(mac)s += move+",";
				IceMove(move);
				fireMoveArray[move] = CheckDirection(fireCollider.position, move, iceLayer);//fixed;
				StartCoroutine(FireMove(move));
				if(iceDizzyIDLE){
					StartCoroutine(IceAnim(defineIdle));
					iceDizzyIDLE = false;
				}
				if(fireDizzyIDLE){
					StartCoroutine(FireAnim(defineIdle));
					fireDizzyIDLE = false;
				}
				twinsCanMove = false;
				lastMoveIce = move;
				lastMoveFire = move;
				GhostsFlip();
				MidMove();
				GhostsFlip();
				// Achievement ids are reported when both twins met the same pickable kind this
				// move.
				if(fireMoveArray[move] == power && iceMoveArray[move] == power)myClient.CheckForAchievement("2864560512");
				else if(fireMoveArray[move] == star && iceMoveArray[move] == star)myClient.CheckForAchievement("2864562583");
		}else if(!mac)AddMoveToCache(move);
	}
	/// <summary>
	/// Lets the arrow loop finish once and queues its closing clip.
	/// </summary>
	public virtual void KillArrowTutorial(){
		tutorialArrowAnim.animation.PlayQueued("arrowTutorial2",QueueMode.CompleteOthers);
		tutorialArrowAnim.animation["arrowTutorial"].wrapMode = WrapMode.Once;
		tutorialArrows = false;
	}
	public virtual void KillUndoPauseTutorial(){
		if(!tutorial){
		undoPauseAnim.animation.Stop();
		undoPauseAnim.SetActiveRecursively(false);
		}
	}
	/// <summary>
	/// dir empty gives a zero offset, so each twin's floor is tested under its already moved
	/// collider.
	/// </summary>
	public virtual void MidMove(){
		CheckNextFloor(iceShadow, empty, iceCollider, fireLayer);
		CheckNextFloor(fireShadow, empty, fireCollider, iceLayer);
	}
	/// <summary>
	/// Looks at the floor one cell from a collider and updates that twin's slide state. The mask
	/// names the twin from the other side: iceLayer means fire, fireLayer means ice. It runs once
	/// per twin until the checked flag is cleared, and always returns false.
	/// </summary>
	public virtual bool CheckNextFloor(SN_2dSprite thisShadow, int dir, Transform collid, LayerMask layerM){
		if(layerM.value == iceLayer.value){
			if(fireNextFloorChecked)return false;
			else fireNextFloorChecked = true;
		}
		else if(layerM.value == fireLayer.value){
			if(iceNextFloorChecked)return false;
			else iceNextFloorChecked = true;
		}
		// Only layer 8 counts, and the ray length is raySize as left by the last CheckDirection:
		// 36 after an up or down check, 52 otherwise.
		if(Physics.Raycast (collid.position+TheSizedVectorFor(dir), TheVectorFor(goToFloor), out hitInfo, raySize, 1<<8)){
			thisHitGO = hitInfo.transform.gameObject;
			if(layerM.value == fireLayer.value){
				iceNextFloor = (int)TypeOfCollider(thisHitGO.name, fireLayer);
			}
			else{
				fireNextFloor = (int)TypeOfCollider(thisHitGO.name, iceLayer);
			}
			// A slider starts sliding, passing 1 as the second sound argument only on entry; oil
			// animates and starts sliding too.
			switch(thisHitGO.name)
			{
				case "sliderUp":
				if(layerM.value == iceLayer.value){
					if(fireSliding){audio2d.PlaySound(11);}
					else {audio2d.PlaySound(11,1);fireSliding = true;}}
				else if(layerM.value == fireLayer.value){
					if(iceSliding){audio2d.PlaySound(11);}
					else {audio2d.PlaySound(11,1);iceSliding = true;}}
				break;
				case "sliderDown":
				if(layerM.value == iceLayer.value){
					if(fireSliding){audio2d.PlaySound(11);}
					else {audio2d.PlaySound(11,1);fireSliding = true;}}
				else if(layerM.value == fireLayer.value){
					if(iceSliding){audio2d.PlaySound(11);}
					else {audio2d.PlaySound(11,1);iceSliding = true;}}
				break;
				case "sliderLeft":
				if(layerM.value == iceLayer.value){
					if(fireSliding){audio2d.PlaySound(11);}
					else {audio2d.PlaySound(11,1);fireSliding = true;}}
				else if(layerM.value == fireLayer.value){
					if(iceSliding){audio2d.PlaySound(11);}
					else {audio2d.PlaySound(11,1);iceSliding = true;}}
				break;
				case "sliderRight":
				if(layerM.value == iceLayer.value){
					if(fireSliding){audio2d.PlaySound(11);}
					else {audio2d.PlaySound(11,1);fireSliding = true;}}
				else if(layerM.value == fireLayer.value){
					if(iceSliding){audio2d.PlaySound(11);}
					else {audio2d.PlaySound(11,1);iceSliding = true;}}
				break;
				case "Oil":
				if(layerM.value == iceLayer.value){AnimateOil(hitInfo.collider, lastMoveFire);}
				else if(layerM.value == fireLayer.value){AnimateOil(hitInfo.collider, lastMoveIce);}
				audio2d.PlaySound(12);//Twin_Slipping
				if(layerM.value == iceLayer.value)fireSliding = true;
				else if(layerM.value == fireLayer.value)iceSliding = true;
				break;
				case "Breakable":
				break;
				// Any other floor ends an active slide: queue the last-slide code dir+27 and
				// afterSlide, or just clear the pushed flag if the twin was being pushed.
				default:
				if(layerM.value == iceLayer.value){
					if(fireSliding){
						if(!fireBeingPushed){
						fireAutoMove = dir+(lastSlideUp-goUp);
						lastFireSlide = true;
						fireSliding = false;
						StartCoroutine(FireAnim(afterSlide));}
						else fireBeingPushed = false;}
				}
				else if(layerM.value == fireLayer.value && iceSliding){
						if(!iceBeingPushed){
						iceAutoMove = dir+(lastSlideUp-goUp);
						lastIceSlide = true;
						iceSliding = false;
						StartCoroutine(IceAnim(afterSlide));}
						else iceBeingPushed = false;}
				break;
			}
		}
		else{
			// No floor ahead: mark twinFell (not for fire using its power) and shrink the shadow
			// away.
			if(layerM.value == iceLayer.value){
				if(!fireUsingPower)twinFell = true;
			}
			else{twinFell = true;}
			thisShadow.ScaleFromTo(thisShadow.scale2d, new Vector2(0,0), twinSpeed, true);
		}
		return false;
	}
	/// <summary>
	/// Same as CheckNextFloor but plays no sounds and passes its own mask to TypeOfCollider.
	/// </summary>
	public virtual bool CheckNextFloor2(SN_2dSprite thisShadow, int dir, Transform collid, LayerMask layerM){
		if(layerM.value == iceLayer.value){
			if(fireNextFloorChecked)return false;
			else fireNextFloorChecked = true;
		}
		else if(layerM.value == fireLayer.value){
			if(iceNextFloorChecked)return false;
			else iceNextFloorChecked = true;
		}
		if(Physics.Raycast (collid.position+TheSizedVectorFor(dir), TheVectorFor(goToFloor), out hitInfo, raySize, 1<<8)){
			thisHitGO = hitInfo.transform.gameObject;
			if(layerM.value == fireLayer.value){
				iceNextFloor = (int)TypeOfCollider(thisHitGO.name, layerM);
			}
			else{
				fireNextFloor = (int)TypeOfCollider(thisHitGO.name, layerM);
			}
			switch(thisHitGO.name)
			{
				case "sliderUp":
				if(layerM.value == iceLayer.value){
					fireSliding = true;}
				else if(layerM.value == fireLayer.value){
					iceSliding = true;}
				break;
				case "sliderDown":
				if(layerM.value == iceLayer.value){
					fireSliding = true;}
				else if(layerM.value == fireLayer.value){
					iceSliding = true;}
				break;
				case "sliderLeft":
				if(layerM.value == iceLayer.value){
					fireSliding = true;}
				else if(layerM.value == fireLayer.value){
					iceSliding = true;}
				break;
				case "sliderRight":
				if(layerM.value == iceLayer.value){
					fireSliding = true;}
				else if(layerM.value == fireLayer.value){
					iceSliding = true;}
				break;
				case "Oil":
				if(layerM.value == iceLayer.value){
					fireSliding = true;
					AnimateOil(hitInfo.collider, lastMoveFire);}
				else if(layerM.value == fireLayer.value){
					iceSliding = true;
					AnimateOil(hitInfo.collider, lastMoveIce);}
				break;
				case "Breakable":
				break;
				default:
				if(layerM.value == iceLayer.value){
					if(fireSliding){
						if(!fireBeingPushed){
						fireAutoMove = dir+(lastSlideUp-goUp);
						lastFireSlide = true;
						fireSliding = false;
						StartCoroutine(FireAnim(afterSlide));}
						else fireBeingPushed = false;}
				}
				else if(layerM.value == fireLayer.value && iceSliding){
						if(!iceBeingPushed){
						iceAutoMove = dir+(lastSlideUp-goUp);
						lastIceSlide = true;
						iceSliding = false;
						StartCoroutine(IceAnim(afterSlide));}
						else iceBeingPushed = false;}
				break;
			}
		}
		else{
			if(layerM.value == iceLayer.value){
				if(!fireUsingPower)twinFell = true;
			}
			else{twinFell = true;}
			thisShadow.ScaleFromTo(thisShadow.scale2d, new Vector2(0,0), twinSpeed, true);
		}
		return false;
	}
	/// <summary>
	/// Plays the queued moves, then clears both slots either way.
	/// </summary>
	public virtual void AutoMove(int moveIce, int moveFire){
		if(moveIce != empty)
			StartCoroutine(IceAnim(moveIce));
		if(moveFire != empty)
		StartCoroutine(FireAnim(moveFire));
		iceAutoMove = empty;
		fireAutoMove = empty;
	}
	/// <summary>
	/// Maps a collider name to a cell code; unknown names give 0, nothing.
	/// </summary>
	public virtual float TypeOfCollider(string typeOf, LayerMask twinLayer){
		switch(typeOf)
		{
			case "World":
				return world;
			case "IceFinal":
				return icefinal;
			case "FireFinal":
				return firefinal;
			case "Breakable":
				return breakable;
			case "IceFloor":
				return icefloor;
			case "FireFloor":
				return firefloor;
			case "sliderUp":
				return sliderUp;
			case "sliderDown":
				return sliderDown;
			case "sliderLeft":
				return sliderLeft;
			// Oil acts as a slider in the direction the twin last moved; the mask again names the
			// other twin, so iceLayer reads lastMoveFire.
			case "Oil":
				//all directions
				if(twinLayer.value == iceLayer.value){
					if(lastMoveFire == goLeft)thisInt = sliderLeft;
					if(lastMoveFire == goRight)thisInt = sliderRight;
					if(lastMoveFire == goUp)thisInt = sliderUp;
					if(lastMoveFire == goDown)thisInt = sliderDown;
				}
				else{
					if(lastMoveIce == goLeft)thisInt = sliderLeft;
					if(lastMoveIce == goRight)thisInt = sliderRight;
					if(lastMoveIce == goUp)thisInt = sliderUp;
					if(lastMoveIce == goDown)thisInt = sliderDown;
				}
				return thisInt;
			case "sliderRight":
				return sliderRight;
			case "Star":
				return star;
			case "Power":
				return power;
			default:
				return 0;
		}
	}
	/// <summary>
	/// Finds every breakable in the scene and initiates each one.
	/// </summary>
	public virtual void CheckForBreakables(){
		breakables = (Mivolor_Breakable[]) FindObjectsOfType(typeof(Mivolor_Breakable));
		counter = 0;
		for(; counter < breakables.Length; counter++){
			breakables[counter].Initiate();
		}
	}
	public virtual void CheckForOil(){
		oil = (Mivolor_Oil[]) FindObjectsOfType(typeof(Mivolor_Oil));
	}
	/// <summary>
	/// Stops at the first oil whose IsItYou accepts the collider and direction; it uses
	/// otherCounter so callers' counter loops stay intact.
	/// </summary>
	public virtual void AnimateOil(Collider c, int i){
		bool ty = false;
		otherCounter = 0;
		for(; otherCounter < oil.Length && !ty; otherCounter++){
			ty =  oil[otherCounter].IsItYou(c, i);
		}
	}
	public virtual void CheckForGhosts(){
		ghosts = (Mivolor_Ghost[]) FindObjectsOfType(typeof(Mivolor_Ghost));
		counter = 0;
		for(; counter < ghosts.Length; counter++){
			ghosts[counter].Initiate();
		}
	}
	public virtual void CheckForBoxes(){
		boxes = (Mivolor_Box[]) FindObjectsOfType(typeof(Mivolor_Box));
	}
	/// <summary>
	/// Parallel arrays: starColliders[i] and powerColliders[i] belong to stars[i] and powers[i],
	/// which PickablePick relies on.
	/// </summary>
	public virtual void CheckForPickables(){
		stars = (Mivolor_Star[]) FindObjectsOfType(typeof(Mivolor_Star));
		starColliders = new Transform[stars.Length];
		counter = 0;
		for(; counter < stars.Length; counter++){
			starColliders[counter] = stars[counter].myCollider;
		}
		powers = (Mivolor_Power[]) FindObjectsOfType(typeof(Mivolor_Power));
		powerColliders = new Transform[powers.Length];
		counter = 0;
		for(; counter < powers.Length; counter++){
			powerColliders[counter] = powers[counter].myCollider;
		}
	}
	public virtual void BoxesRoutine(){
		counter = 0;
		for(; counter < boxes.Length; counter++){
			boxes[counter].BoxRoutine();
		}
	}
	/// <summary>
	/// Asks every box to get ready to move; the bool only selects this overload.
	/// </summary>
	public virtual void BoxesRoutine(bool v){
		counter = 0;
		for(; counter < boxes.Length; counter++){
			boxes[counter].GetReadyToMove();
		}
	}
	public virtual void BoxesToFloor(){
		counter = 0;
		for(; counter < boxes.Length; counter++){
			boxes[counter].BoxToFloor();
		}
	}
	/// <summary>
	/// Linear search by instance id. The loop's counter++ runs once more after the match, hence
	/// counter-1: a match at index 2 leaves counter at 3. No match gives null.
	/// </summary>
	public virtual Mivolor_Box FindBox(int thisID){
		bool th = true;
		counter = 0;
		bool ty = false;
		for(; counter < boxes.Length && ty == false; counter++){
			ty =  boxes[counter].AreYou(thisID);
		}
		if(ty == th){
			return boxes[counter-1];
		}
		else{
			return null;
		}
	}
	/// <summary>
	/// True when no box lies within one cell; otherwise the box decides.
	/// </summary>
	public virtual bool MoveBox(Vector3 twinPosition, int move){
		bool cc;
		if(Physics.Raycast (twinPosition, TheVectorFor(move), out hitInfo, 52, 1 << 12)){
			thisBox = FindBox(hitInfo.transform.gameObject.GetInstanceID());
			cc = thisBox.CanYouMove(move);
		}
		else cc = true;
		return cc;
	}
	/// <summary>
	/// Expects a box within one cell in that direction.
	/// </summary>
	public virtual bool SlideBox(Vector3 twinPosition, int move, int thisVelocity){
		Physics.Raycast (twinPosition, TheVectorFor(move), out hitInfo, 52, 1 << 12);
		thisBox = FindBox(hitInfo.transform.gameObject.GetInstanceID());
		return thisBox.CanYouSlide(move, thisVelocity);
	}
	public virtual bool MoveBox2BecauseUnitySucks(Vector3 twinPosition, int move){
		Physics.Raycast (twinPosition, TheVectorFor(move), out hitInfo, 52, 1 << 12);
		thisBox = FindBox(hitInfo.transform.gameObject.GetInstanceID());
		return thisBox.CanYouBOXMove(move);
	}
	public virtual void BoxesGetReadyToMove(){
		counter = 0;
		for(; counter < boxes.Length; counter++){
			boxes[counter].GetReadyToMove();
		}
	}
	/// <summary>
	/// Boxed comparison: only an int 0 selects ice; any other value, including null, empties fire's
	/// slots.
	/// </summary>
	public virtual void CleanMoveArray(System.Object i){
		if(System.Object.Equals(i, 0)){
			counter = 0;
			for(; counter < iceMoveArray.Length; counter++){
				iceMoveArray[counter] = empty;
			}
		}
		else{
			counter = 0;
			for(; counter < fireMoveArray.Length; counter++){
				fireMoveArray[counter] = empty;
			}
		}
	}
	/// <summary>
	/// Stops at the first moving box; with no boxes it reports stopped.
	/// </summary>
	public virtual bool CheckIfBoxesAreStopped(){
		counter = 0;
		bool yey = true;
		for(; counter < boxes.Length && yey; counter++){
			yey =  boxes[counter].BoxIsNotMoving(1);
			if(!yey){yey = false;}
		}
		return yey;
	}
	/// <summary>
	/// Called before a twin animates, from IceMove, FireMove and the first powered step. Ice uses
	/// the snapshot taken in TwinMove, since its collider may already have moved; fire's current
	/// position is still pre-move, or lastFirePosition when powered.
	/// </summary>
	public virtual void SendTwinUndo(){
		if(!tutorial){
			
		undo.IceTwinInfo(undoIcePosition, undoIceCollider, undoIceLayer, iceHasPower);
		if(!fireHasPower){
			undo.FireTwinInfo(fireTwin.position2d, fireCollider.position, (int)fireTwin.layer2d, fireHasPower);
		}
		else{
			undo.FireTwinInfo(lastFirePosition, fireCollider.position, (int)fireTwin.layer2d, fireHasPower);
		}
		undo.Switch();
		GhostsRoundArt();
		shouldEnableUndo = true;
		didUpdateUndo = true;
		// Counts one move per round.
		if(canIncreaseMoves){moves += 1;canIncreaseMoves = false;}
		}
	}
	public virtual void SendGameStart(){
		if(!tutorial){
		undo.IceTwinInfoStart(iceTwin.position2d, iceCollider.position, (int)iceTwin.layer2d);
		undo.FireTwinInfoStart(fireTwin.position2d, fireCollider.position, (int)fireTwin.layer2d);
		undo.GetAllStart();
		}
	}
	/// <summary>
	/// Finds the star or power that a one-cell ray on layer 13 hits and starts its pick coroutine
	/// with thisTime. For a power, the picking twin is found by comparing the passed position with
	/// each collider. Always returns false.
	/// </summary>
	public virtual bool PickablePick(Vector3 twinPosition, int move, int typeOf, float thisTime){
		if(typeOf == star){
			Physics.Raycast (twinPosition, TheVectorFor(move), out hitInfo, 52, 1 << 13);
			thisTransform = hitInfo.transform;
			counter = 0;
			for(; counter < stars.Length; counter++){
				if(thisTransform == starColliders[counter]){
					starInstance = stars[counter];
					// Setting counter to 200 ends the search at the first match.
					counter = 200;
				}
			}
			starInstance.StartCoroutine(starInstance.Picked(0,thisTime));
		}
		else if(typeOf == power){
			Physics.Raycast (twinPosition, TheVectorFor(move), out hitInfo, 52, 1 << 13);
			thisTransform = hitInfo.transform;
			counter = 0;
			for(; counter < powers.Length; counter++){
				if(thisTransform == powerColliders[counter]){
					powerInstance = powers[counter];
					counter = 200;
				}
			}
			powerInstance.StartCoroutine(powerInstance.Picked(0,thisTime));
			if(twinPosition == fireCollider.position){
				firePickedPower = true;
			}
			else if(twinPosition == iceCollider.position){
				icePickedPower = true;
			}
		}
		return false;
	}
	/// <summary>
	/// Decides ice's move from its slot: empty moves, the other twin moves if CanYouMove says fire
	/// can step, a box moves if MoveBox allows, a pickable moves and picks; refused cases bump with
	/// move+10 (twin or box) or move+6 (anything else).
	/// </summary>
	public virtual void IceMove(int move){
		// The final else pairs with this if: while ice holds its power any move only plays
		// losePower.
		if(!iceHasPower)
		if(iceMoveArray[move] == nothing){
			SendTwinUndo();
			StartCoroutine(IceAnim(move));
		}
		else if(iceMoveArray[move] == twin){
			if(CanYouMove(1,move)){
				SendTwinUndo();
				StartCoroutine(IceAnim(move));
			}
			else{
				StartCoroutine(IceAnim(move+10));
			}
		}
		else if(iceMoveArray[move] == boxx){
			if(MoveBox(iceCollider.position, move)){
				SendTwinUndo();
				StartCoroutine(IceAnim(move));
			}
			else{
				StartCoroutine(IceAnim(move+10));
			}
		}
		else if(iceMoveArray[move] == star || iceMoveArray[move] == power){
			SendTwinUndo();
			PickablePick(iceCollider.position, move, iceMoveArray[move], twinSpeed);
			StartCoroutine(IceAnim(move));
		}
		else{
			StartCoroutine(IceAnim(move+6));
		}
		else StartCoroutine(IceAnim(losePower));
	}
	/// <summary>
	/// Moves powered fire two cells for one input. Each step handles an empty cell, a movable box
	/// or a pickable and skips anything else, shrinks the shadow when no floor lies under the new
	/// cell, waits twinSpeed/2.3 only on the first step, and re-reads the slot. Then it waits
	/// twinSpeed, loses the power, waits 2 s, applies the pending layer and reopens pause; with
	/// twinSpeed 0.5 that is about 0.22 + 0.5 + 2 s.
	/// </summary>
	public virtual IEnumerator FirePowerMove(int move){
		firePowerCounter = 0;
		undo.DisablePause();
		fireUsingPower = true;
		fireIgnoreTween = false;
		audio2d.PlaySound(13);
		while(firePowerCounter < 2){
			if(fireMoveArray[move] == nothing){
				if(firePowerCounter == 0)SendTwinUndo();
				StartCoroutine(FireAnim(move));
				
			}
			else if(fireMoveArray[move] == twin){}
			else if(fireMoveArray[move] == boxx){
				if(MoveBox(fireCollider.position, move)){
					if(firePowerCounter == 0)SendTwinUndo();
					StartCoroutine(FireAnim(move));
				}
			}
			else if(fireMoveArray[move] == star || fireMoveArray[move] == power){
				if(firePowerCounter == 0)SendTwinUndo();
				PickablePick(fireCollider.position, move, fireMoveArray[move], twinSpeed);
				StartCoroutine(FireAnim(move));
			}
			fireMoveArray[goToFloor] = CheckDirection (fireCollider.position, goToFloor, iceLayer);
			if(fireMoveArray[goToFloor] == nothing)
			fireShadow.ScaleFromTo(fireShadow.scale2d, new Vector2(0,0), 2, 0, false, true);
			timeCounter = 0;
			while(!(firePowerCounter >= 1) && timeCounter < twinSpeed/2.3f){
				timeCounter += Time.deltaTime;
				yield return null;
			}
			firePowerSprite.ChangeLayer(fireTwin.layer2d-0.5f);
			firePowerCounter += 1;
			fireMoveArray[move] = CheckDirection (fireCollider.position, move, iceLayer);
			timeCounter = 0;
		}
		timeCounter = 0;
		while(timeCounter < twinSpeed){
			timeCounter += Time.deltaTime;
			yield return null;
		}
		
		roundChecked = false;
		fireMoveArray[goToFloor] = CheckDirection (fireCollider.position, goToFloor, iceLayer);
		StartCoroutine(FireAnim(losePower));
		timeCounter = 0;
		while(timeCounter < 2){
			yield return null;
			timeCounter += Time.deltaTime;
		}
		fireShadow.StopMoveFromTo();
		fireTwin.StopMoveFromTo();
		UpdateLayers(1);
		undo.EnablePause();
		fireHasPower = false;
		fireUsingPower = false;
		lastFirePosition = fireTwin.position2d;
	}
	/// <summary>
	/// Fire's counterpart of IceMove; power goes through FirePowerMove. It has no yield, so the
	/// body runs during the call and StartCoroutine gets an empty enumerator.
	/// </summary>
	public virtual IEnumerator FireMove(int move){
		if(fireHasPower){
			StartCoroutine(FirePowerMove(move));
		}
		else if(fireMoveArray[move] == nothing){
			SendTwinUndo();
			StartCoroutine(FireAnim(move));
		}
		else if(fireMoveArray[move] == twin){
			if(CanYouMove(0, move)){
				SendTwinUndo();
				StartCoroutine(FireAnim(move));
			}
			else{StartCoroutine(FireAnim(move+10));}
		}
		else if(fireMoveArray[move] == boxx){
			if(MoveBox(fireCollider.position, move)){
				SendTwinUndo();
				StartCoroutine(FireAnim(move));
			}
			else{
				StartCoroutine(FireAnim(move+10));
			}
		}
		else if(fireMoveArray[move] == star || fireMoveArray[move] == power){
			SendTwinUndo();
			PickablePick(fireCollider.position, move, fireMoveArray[move], twinSpeed);
			StartCoroutine(FireAnim(move));
		}
		else{
			StartCoroutine(FireAnim(move+6));
		}
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	/// <summary>
	/// Starts or continues one fire slide step, only once the sprite reached its logical position.
	/// An empty cell queues the slide code move+18; the other twin or a box ahead decides by being
	/// pushed; a pickable is picked; anything else queues the against-slide code, e.g. sliding
	/// right into a wall gives 1+22 = 23, which rocks fire 7 units on x.
	/// </summary>
	public virtual void FireSlide(int move){
		if(fireTwin.position2d == lastFirePosition){
			fireSliding = true;
			CheckNextFloor(fireShadow, move, fireCollider, iceLayer);
			lastMoveFire = move;
			if(fireMoveArray[move] == nothing){
				if(!lastFireSlide && fireAutoMove == empty)fireAutoMove = move+18;
			}
			else if(fireMoveArray[move] == twin){
				if(CanYouIceSlide(move, 1))
				fireAutoMove = move+18;
				else {fireAutoMove = OppositeDirectionOf(move)+22;fireSliding = false;}
			}
			else if(fireMoveArray[move] == boxx){
				if(SlideBox(fireCollider.position, move, 1))
				fireAutoMove = move+18;
				else {fireAutoMove = OppositeDirectionOf(move)+22;fireSliding = false;}
			}
			else if(fireMoveArray[move] == star || fireMoveArray[move] == power)
				PickablePick(fireCollider.position, move, fireMoveArray[move], twinSpeed/2);
			else{
				if(fireAutoMove == empty)
				fireAutoMove = OppositeDirectionOf(move)+22;
				fireSliding = false;
			}
		}
	}
	/// <summary>
	/// Ice version of FireSlide, without the tween check; fire is marked sliding as well when its
	/// own floor is a slider.
	/// </summary>
	public virtual IEnumerator IceSlide(int move){
		if(fireMoveArray[goToFloor] > sliderUp-1 && fireMoveArray[goToFloor] < sliderRight+1)fireSliding = true;
		iceSliding = true;
		lastMoveIce = move;
		CheckNextFloor(iceShadow, move, iceCollider, fireLayer);
		if(iceMoveArray[move] == nothing){
			if(!lastIceSlide && iceAutoMove == empty)iceAutoMove = move+18;
		}
		else if(iceMoveArray[move] == twin){
			if(CanYouFireSlide(move, 1)) iceAutoMove = move+18;
			else {iceAutoMove = OppositeDirectionOf(move)+22;iceSliding = false;}
		}
		else if(iceMoveArray[move] == boxx){
			if(SlideBox(iceCollider.position, move, 1))
			iceAutoMove = move+18;
			else {iceAutoMove = OppositeDirectionOf(move)+22;iceSliding = false;}
		}
		else if(iceMoveArray[move] == star || iceMoveArray[move] == power)
			PickablePick(iceCollider.position, move, iceMoveArray[move], twinSpeed/2);
		else{
			iceAutoMove = OppositeDirectionOf(move)+22;
			iceSliding = false;
		}
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}
	/// <summary>
	/// Can twin i (0 ice, 1 fire) step in dir, going by its already filled slot? World refuses, a
	/// box asks the box, everything else agrees; powered ice always refuses.
	/// </summary>
	public virtual bool CanYouMove(int i, int dir){
		canImove = false;
		if(i == 0){
			if(iceHasPower)canImove = false;
			else if(iceMoveArray[dir] == nothing){canImove = true;
			}
			else if(iceMoveArray[dir] == boxx){canImove = MoveBox2BecauseUnitySucks(iceCollider.position, dir);
			}
			else if(iceMoveArray[dir] == world){canImove = false;}
			else {canImove = true;}
		}
		if(i == 1){
			if(fireMoveArray[dir] == nothing){canImove = true;}
			else if(fireMoveArray[dir] == boxx){canImove = MoveBox2BecauseUnitySucks(fireCollider.position, dir);}
			else if(fireMoveArray[dir] == world){canImove = false;}
			else canImove = true;
		}
		return canImove;
	}
	/// <summary>
	/// Fire slid into ice: can ice be pushed along? Ice already sliding is just marked pushed.
	/// Otherwise the slot is re-read and, where ice can move and nothing is queued, afterSlide then
	/// the pushed code dir+31 start, timed by animationValue = twinSpeed/3*thisVelocity, e.g.
	/// 0.6/3*1 = 0.2.
	/// </summary>
	public virtual bool CanYouIceSlide(int dir, int thisVelocity){
		// Passed to SlideBox as an int, so boxes receive 2.
		float pushVelocity = 2.6f;
		iceNextFloorChecked = false;
		canImove = false;
		if(iceSliding){canImove = true;iceBeingPushed = true;}
		else{
		iceMoveArray[dir] = CheckDirection (iceCollider.position, dir, fireLayer);//fixed
		if(iceMoveArray[dir] == nothing){
			if(iceAutoMove == empty){
			CheckNextFloor(iceShadow, dir, iceCollider, fireLayer);
			// afterSlide runs first because IceAnim resets animationValue to 0 when it finishes;
			// the value is set after it for the pushed case.
			StartCoroutine(IceAnim(afterSlide));
			animationValue = twinSpeed/3*thisVelocity;
			StartCoroutine(IceAnim(dir+(pushedSlideUp-goUp)));}
			canImove =  true;
			}
		else if(iceMoveArray[dir] == boxx){
			//moveBox
			canImove = SlideBox(iceCollider.position, dir, (int)pushVelocity);
			if(canImove && iceAutoMove == empty){
				CheckNextFloor(iceShadow, dir, iceCollider, fireLayer);
				StartCoroutine(IceAnim(afterSlide));
				animationValue = twinSpeed/3*thisVelocity;
				StartCoroutine(IceAnim(dir+(pushedSlideUp-goUp)));
			}
		}
		else if(iceMoveArray[dir] == twin){
			//fireToMove;
			canImove = CanYouFireSlide(dir, (int)lastIceSlideVelocity);
			//ifMoved
			if(canImove && iceAutoMove == empty){
				// A twin ahead is asked in turn through CanYouFireSlide with ice's current slide
				// divisor before ice itself is pushed.
				CheckNextFloor(iceShadow, dir, iceCollider, fireLayer);
				StartCoroutine(IceAnim(afterSlide));
				animationValue = twinSpeed/3*thisVelocity;
				StartCoroutine(IceAnim(dir+(pushedSlideUp-goUp)));
			}
		}
		else if(iceMoveArray[dir] == star || iceMoveArray[dir] == power){
			//StartAnimation
			if(iceAutoMove == empty){
				StartCoroutine(IceAnim(afterSlide));
				animationValue = twinSpeed/3*thisVelocity;
				PickablePick(iceCollider.position, dir, iceMoveArray[dir], animationValue);
				StartCoroutine(IceAnim(dir+(pushedSlideUp-goUp)));
			}
			canImove = true;
		}
		else if(iceMoveArray[dir] == world){canImove = false;}
		else canImove = true;}
		return canImove;
	}
	/// <summary>
	/// Fire counterpart of CanYouIceSlide, with two differences: an empty cell only accepts when
	/// fire has floor under it, and a box is tested with MoveBox rather than SlideBox.
	/// </summary>
	public virtual bool CanYouFireSlide(int dir, int thisVelocity){
		canImove = false;
		if(fireSliding){canImove = true;fireBeingPushed = true;}
		else{
		fireNextFloorChecked = false;
		fireMoveArray[dir] = CheckDirection (fireCollider.position, dir, iceLayer);
		if(fireMoveArray[dir] == nothing){
			if(fireMoveArray[goToFloor] != nothing){
				if(fireAutoMove == empty){
				CheckNextFloor(fireShadow, dir, fireCollider, iceLayer);
				StartCoroutine(FireAnim(afterSlide));
				animationValue = twinSpeed/3*thisVelocity;
				StartCoroutine(FireAnim(dir+(pushedSlideUp-goUp)));}
				canImove =  true;
			}
		}
		else if(fireMoveArray[dir] == boxx){
			canImove = MoveBox(fireCollider.position, dir);
			if(canImove && fireAutoMove == empty){
				CheckNextFloor(fireShadow, dir, fireCollider, iceLayer);
				StartCoroutine(FireAnim(afterSlide));
				animationValue = twinSpeed/3*thisVelocity;
				StartCoroutine(FireAnim(dir+(pushedSlideUp-goUp)));
			}
		}
		else if(fireMoveArray[dir] == twin){
			canImove = CanYouIceSlide(dir, (int)lastFireSlideVelocity);
			if(canImove && fireAutoMove == empty){
				CheckNextFloor(fireShadow, dir, fireCollider, iceLayer);
				StartCoroutine(FireAnim(afterSlide));
				animationValue = twinSpeed/3*thisVelocity;
				StartCoroutine(FireAnim(dir+(pushedSlideUp-goUp)));
			}
		}
		else if(fireMoveArray[dir] == world){canImove = false;}
		else if(fireMoveArray[dir] == star || fireMoveArray[dir] == power){
			//StartAnimation
			if(fireAutoMove == empty){
				StartCoroutine(FireAnim(afterSlide));
				animationValue = twinSpeed/3*thisVelocity;
				PickablePick(fireCollider.position, dir, fireMoveArray[dir], animationValue);
				StartCoroutine(FireAnim(dir+(pushedSlideUp-goUp)));
			}
			canImove = true;
		}
		else canImove = true;}
		return canImove;
	}
	/// <summary>
	/// Opposite of directions 0-3; any other code gives 0.
	/// </summary>
	public virtual int OppositeDirectionOf(int move){
		switch(move)
		{
			case 2:
				return 3;
			case 3:
				return 2;
			case 1:
				return 0;
			case 0:
				return 1;
			default:
				return 0;
		}
	}
}
