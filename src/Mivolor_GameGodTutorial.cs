/*
 * Runs a tutorial of three timed scenes around the twin-moving game. Awake sizes the camera for
 * iPad, freezes time and picks which hint renderers show; Start links the twin controller, loads
 * level data through GameGodInit and restores time one frame later. StoryBoard plays a scene,
 * waits and then sets fingersAvailable. StoryActions, reached by a click while no level runs or by
 * the final left swipe of scene 2, moves on to the next scene. Update drives the twin controller
 * every frame and, in the editor, turns the mouse and arrow keys into button presses and swipes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mivolor_GameGodTutorial : MonoBehaviour
{	

	public static Mivolor_GameGodTutorial instance;
	
	public Mivolor_LevelBuilder levelBuilder;
	
	public float fingersFixedZ;
	
	/// <summary>
	/// thisThumb is hidden again in every LateUpdate, so it can only show between an Update and the
	/// end of that frame.
	/// </summary>
	public int thisLevel;
	
	public Transform fingerCollider;
		
	public GameObject scene1;
	public GameObject scene2;
	public GameObject scene3;
	public GameObject scene4;
	public GameObject scene5;
	
	public MeshRenderer twins;
	public MeshRenderer TAP1_1;
	public MeshRenderer TAP2_1;
	public MeshRenderer TAP1_2;
	public MeshRenderer TAP2_2;
	public MeshRenderer Thumb1;
	public MeshRenderer Thumb2;
	
	public MeshRenderer thisThumb;
			
	private Vector3 finger1;
	private Vector2 finger1DeltaPosition;
	/// <summary>
	/// Holds gui (1) once a press has hit a button collider; the hold and release checks in
	/// DetectMouse act only in that mode.
	/// </summary>
	private int currentMode;
	private RaycastHit hit;
	private Ray ray;
	private int controls;
	private int swipe;
	private int tilt = 1;
	private int analog = 2;
	private int number;
	
	public Transform pauseMenu;
	public GameObject pauseAnim;
	public bool gamePaused;
	
	private Vector2 thisSlide;
	
	private int gui;
	private int nothing;
	private int other;
	private int start;
	private int stay;
	private int end;
	private int goRight;
	private int goLeft;
	private int goUp;
	private int goDown;
	private int goDir;
	private int lastgoDir;
	private int counter;
	/// <summary>
	/// The tilt and timing fields below also hold SendTiltMove's state; timeCounter is shared by
	/// every coroutine here, and each one resets it to 0 before its wait.
	/// </summary>
	private float tiltTimer = 3;
	
	private int currentStory;
	
	//töp secret stuff
	private bool myTruth;
	
	private float tiltCount;
	
	private SN_2dSprite playButtonFrame;
	private SN_2dSpriteButton playButton;
 	
	private SN_2dSprite thisSprite;
	
 	private SN_2dSprite[] gameSprites;

 	 	
 	private bool sameTouchPhase;
 		 		
 	private bool editorMode;
		
 	private LayerMask guiLayer;
	
	private Camera cam;	
		
	private float absX;
	private float absY;
	
	private bool canTilt;
	
	private float timeCounter;
	private float timeCount;
	
	private float tiltTime = 0.5f;
	
	private float minTilt = 0.03f;
	

	private Vector2 tiltVector;
	
	private Vector2 tempLastVect;
	
	private bool swipeHappening;
	private bool swipeReady;
	private float swipeTimeInit;
	private Vector2 swipePosInit;
	private float swipeTimeEnd;
	private Vector2 swipePosEnd;
	
	/// <summary>
	/// A finger swipe counts only when its length exceeds minSwipeDist (squared comparison, so
	/// above 49 in squared units) and its velocity is below minSwipeVel.
	/// </summary>
	private float minSwipeDist = 7f;
	private float minSwipeVel = 2f;
	
	private Vector2 swipeDirection;
	
	private Mivolor_TwinController twinController;
	

	/// <summary>
	/// Button codes; ButtonActions switches on the buttonIndex of the pressed button, and only code
	/// 9 (viewSol) has an action.
	/// </summary>
	private int undo=1;
	private int pauseBut=2;
	private int resume=3;
	private int restart=4;
	private int menu=5;
	private int retryLC=6;
	private int nextLC=7;
	private int skipLevel=8;
	private int viewSol=9;
	
	private Transform[] myButtonColliders;
	private SN_2dSpriteButton[] myButtons;
	
	
	private SN_2dSpriteButton lastButton;
	private SN_2dSpriteButton currentButton;
	
	private bool isMac;
	
	/// <summary>
	/// Gate for all player input: StoryBoard sets it after each scene's wait, StoryActions clears
	/// it before advancing, and Update reads keys and mouse only while it is true.
	/// </summary>
	private bool fingersAvailable;
	
	private bool gameRunning;
	
	/// <summary>
	/// Step of scene 2's guided moves: 1 up, 2 right, 3 down, 4 left; SendFingerSwipe accepts only
	/// the matching direction and then advances it.
	/// </summary>
	private int currentScene2part;
	
	private Vector3 lastTilt;
	

	public virtual void Awake ()
	{	
		
		// On iPad the orthographic size and the camera's z are both set to 192, the z with a
		// negative sign.
		if (Mivolor_Client.instance.iPad )
		{
			Camera.main.orthographicSize = 192;
			
			Vector3 camZ = Camera.main.transform.position;
			camZ.z = -192;
			
			Camera.main.transform.position = camZ;
		}
		
		
	
		
		gamePaused = true;
		
		instance = this;
		
		int state = Mivolor_Client.instance.menuState;
		

	myButtonColliders = new Transform[10];
	myButtons = new SN_2dSpriteButton[10];


		
		// Time is frozen until Start restores Mivolor_Client.instance.worldTime after one frame;
		// StoryBoard waits on scaled deltaTime, so they do not advance while frozen.
		Time.timeScale=0f;
		
						
		
		
		twins.enabled = false;
		
		
		
		// The iPad and non-iPad variants of the thumb and tap hints are mutually exclusive: one
		// set is enabled and the other disabled.
		if (Mivolor_Client.instance.iPad)
		{
			Thumb1.enabled = false;
			Thumb2.enabled = true;
			
			TAP1_1.enabled = false;
			TAP2_1.enabled = true;
			
			TAP1_2.enabled = false;
			TAP2_2.enabled = true;
			
			
			thisThumb = Thumb1;
			
		}
		
		else
		{
			
			Thumb2.enabled = false;
			Thumb1.enabled = true;
			
			TAP1_1.enabled = true;
			TAP2_1.enabled = false;
			
			TAP1_2.enabled = true;
			TAP2_2.enabled = false;
			
			thisThumb = Thumb2;
		}
		
		
	}



	public virtual IEnumerator Start ()
	{
		cam = Camera.main;
		
		#region twinSetup
		twinController = Mivolor_TwinController.instance;
		

		#endregion
		
		// isMac is true in the editor on either macOS or Windows, which turns on mouse and
		// arrow-key input in Update.
		if (Application.platform == RuntimePlatform.OSXEditor ||	Application.platform == RuntimePlatform.WindowsEditor)
			isMac = true;
		
		useGUILayout = false;
		
		#region guiLayer possibly don't need
		
		guiLayer = -2147483648; //this is for the hit detection possibly don't need
								//unless we use mouse on pc
		#endregion
		
		editorMode = Mivolor_Client.instance.editorMode;
		Mivolor_TwinController.instance.editorMode = editorMode;
		
		
		
		// These codes must match the literals used elsewhere: HandlePhase switches on 0, 1 and 2
		// for start, stay and end, and TwinMove receives 0 to 3 for right, left, up and down.
		nothing=0;
		gui=1;
		other=2;
		
		start = 0;
		stay = 1;
		end = 2;
		
		goRight = 0;
		goLeft = 1;
		goUp = 2;
		goDown = 3;
		
		lastButton = null;
 	
		// Loads the level and starts scene 1 before the yield, so both happen while time is still
		// frozen.
		GameGodInit();
		
		yield return null;
		
		Time.timeScale = Mivolor_Client.instance.worldTime;
		
	
		
	}
	
	
	/// <summary>
	/// Each case waits on timeCounter accumulating scaled deltaTime and only then sets
	/// fingersAvailable, so input is ignored for 10, 18 (3 plus 15) and 7 seconds in scenes 1, 2
	/// and 3.
	/// </summary>
	public virtual IEnumerator StoryBoard(int i)
	{
		
		
		currentStory = i;
		
		
		switch(i)
		{
			
			case 1: scene1.SetActiveRecursively(true);
								// Playing at 0.5 speed stretches scene 1's clip to twice its
								// length.
								scene1.animation["tutorialscene1"].speed = 0.5f;
								scene1.animation.Play();
								
								timeCounter = 0; while(timeCounter < 10) {yield return null; timeCounter += Time.deltaTime;}
								
								fingersAvailable = true;
								
								
								break;
			
			
			// gameRunning true makes clicks go to button raycasts instead of advancing the story,
			// so scene 2 ends only through the guided left swipe.
			case 2: gameRunning = true;
				levelBuilder.StartCoroutine(levelBuilder.CreateLevel());
				
				
				
				currentScene2part = 1;
				
				
				timeCounter = 0; while(timeCounter < 3) {yield return null; timeCounter += Time.deltaTime;}
				
				scene2.SetActiveRecursively(true);
				scene2.animation.Play("tutorialscene2");
				// The looping up-hint is queued to start after the intro clip finishes;
				// SendFingerSwipe replaces it with the next direction's hint.
				scene2.animation["tutorialscene2up"].wrapMode = WrapMode.Loop;
				scene2.animation.PlayQueued("tutorialscene2up");
				
				
				timeCounter = 0; while(timeCounter < 15) {yield return null; timeCounter += Time.deltaTime;}
				
				fingersAvailable = true;
				
				break;
			
			// Leaving the level: twins hidden and gameRunning cleared, so clicks once again reach
			// StoryActions after the 7-second wait.
			case 3: twins.enabled = false;
				gameRunning = false;
				scene3.SetActiveRecursively(true);
				
				scene3.animation["tutorialscene3"].speed = 4;
				scene3.animation.Play("tutorialscene3");
				
				timeCounter = 0; while(timeCounter < 7) {yield return null; timeCounter += Time.deltaTime;}
				
				
				Mivolor_Client.instance.CheckForAchievement("2737119107");
				
				fingersAvailable = true;
				
				break;
			
			
			
			
			
		}
		
		
	
	}
	
	
	/// <summary>
	/// Advances the story one step from the current scene, and only when fingersAvailable; it
	/// clears the flag first so a second click or swipe in the same window is ignored.
	/// </summary>
	public virtual IEnumerator StoryActions()
	{
		
		switch(currentStory)
		{
			
			case 1: if(fingersAvailable)
							{
								fingersAvailable = false;
								scene1.SetActiveRecursively(false);
								StartCoroutine(StoryBoard(2));
							}
							break;
				
			
			
			
			case 2: if(fingersAvailable)
								{
									fingersAvailable = false;
									// The 3-second wait lets the last twin move play out before
									// scene 2 and its level are torn down.
									timeCounter = 0; while(timeCounter < 3) {yield return null; timeCounter += Time.deltaTime;}
									
									scene2.SetActiveRecursively(false);
									
									levelBuilder.StartCoroutine(levelBuilder.DestroyLevel(2));
									
									StartCoroutine(StoryBoard(3));
								}
				
				break;
			
			case 3: if (fingersAvailable)
								{
									fingersAvailable = false;
								
									// After scene 3 the tutorial hands over to normal play in pack
									// 0 at level 1.
									Mivolor_Client.instance.ChangePack(0);
									Mivolor_Client.instance.levelOpen = 1;
									Mivolor_Client.instance.InGame();
								}
									break;
			
			
			
			
		}
		
		
	}
	
	
	public virtual void GameGodInit()
	{	
		
		// Copies tiles, walls and specials into the level builder before scene 1 starts, so they
		// are in place when StoryBoard case 2 calls CreateLevel.
		Mivolor_Client.instance.LevelFromXML(Mivolor_Client.instance.levelOpen);
												//dependent on data protoble
												//even if no more lines will not work because it is an actual tutorial
																	
				
				
				levelBuilder.thisTiles = Mivolor_Client.instance.thisTiles;	
				levelBuilder.thisWalls = Mivolor_Client.instance.thisWalls;
				levelBuilder.thisSpecials = Mivolor_Client.instance.thisSpecials;
														
		
			
		
		StartCoroutine(StoryBoard(1));
		
		
				
	}
	
	
	
	
	public virtual void LateUpdate ()
	{
		
		if (thisThumb.enabled)	thisThumb.enabled = false;
		
	}
	
	
	public virtual void Update ()
	{
		#region PC (or new pad) controls
		// A new RunUpdate coroutine is started on the twin controller every frame.
		twinController.StartCoroutine(twinController.RunUpdate());
		
		
		
		if(isMac && fingersAvailable)
		{
		
				DetectMouse();
				
				
				// Arrow keys send a 10-unit swipe with velocity 0, which passes both thresholds;
				// only one direction is taken per frame, in the order right, left, up, down.
				if (Input.GetKey(KeyCode.RightArrow)) SendFingerSwipe (new Vector2(10,0),0);
				else if (Input.GetKey(KeyCode.LeftArrow)) SendFingerSwipe (new Vector2(-10,0),0);
				else if (Input.GetKey(KeyCode.UpArrow)) SendFingerSwipe (new Vector2(0,10),0);
				else if(Input.GetKey(KeyCode.DownArrow)) SendFingerSwipe (new Vector2(0,-10),0);
		
		}
		
		#endregion
		
	}
		
	
	public virtual void SendFingerSwipe (Vector2 move, float vel)
	{//v_vel_fingerSwipe.2.2.11
		myTruth = false;
		
		// Example: (5,5) has a squared length of 50, above 49, and normalizes to (0.707,0.707);
		// neither axis wins with the other below 0.3, so diagonals fall through all four branches
		// and nothing moves.
		if(vel < minSwipeVel && move.sqrMagnitude > minSwipeDist * minSwipeDist)
		{
		
			move.Normalize();
		
			absX = Mathf.Abs(move.x);
			absY = Mathf.Abs(move.y);
			
		//#F swipe in right
			if (absX > absY && absY < 0.3f && move.x > 0)
			{
				// In scene 2 a direction is accepted only at its step and while twinsCanMove;
				// other scenes move the twins freely.
				if(currentStory == 2)
				{
					if(currentScene2part == 2 && Mivolor_TwinController.instance.twinsCanMove)
					{
						Mivolor_TwinController.instance.TwinMove(goRight);
						myTruth = true;
						
						scene2.animation["tutorialscene2Down"].wrapMode = WrapMode.Loop;
						scene2.animation.Play("tutorialscene2Down");
						currentScene2part ++;
					}
				}
				
				else 
				{
					Mivolor_TwinController.instance.TwinMove(goRight);
					myTruth = true;
				}
				
			}
		
		//#F swipe in left
			else if (absX > absY && absY < 0.3f && move.x <= 0)
			{
				if(currentStory == 2)
				{
					if(currentScene2part == 4 && Mivolor_TwinController.instance.twinsCanMove)
					{
						Mivolor_TwinController.instance.TwinMove(goLeft);
						myTruth = true;
						
						
						// The left swipe is the last step; it does not advance currentScene2part
						// but ends the scene through StoryActions.
						StartCoroutine(StoryActions());
					}
				}
				
				else
				{
					Mivolor_TwinController.instance.TwinMove(goLeft);
					myTruth = true;
				}
				
			}
		
		
		//#F swipe in up
		
			else if (absY > absX && absX < 0.3f && move.y > 0)
			{
				if(currentStory == 2)
				{
					if(currentScene2part == 1 && Mivolor_TwinController.instance.twinsCanMove)
					{
						Mivolor_TwinController.instance.TwinMove(goUp);
						myTruth = true;
						
						scene2.animation["tutorialscene2Right"].wrapMode = WrapMode.Loop;
						scene2.animation.Play("tutorialscene2Right");
						
						// The twins become visible with the first accepted move of scene 2.
						twins.enabled = true;
						
						currentScene2part ++;
					}
				}
				
				else
				{
					Mivolor_TwinController.instance.TwinMove(goUp);
					myTruth = true;
				}
				
			}
			
			
			
		//#F swipe in down
			else if (absY > absX && absX < 0.3f && move.y <= 0)
			{
				if(currentStory == 2)
				{
					if(currentScene2part == 3 && Mivolor_TwinController.instance.twinsCanMove)
					{
						Mivolor_TwinController.instance.TwinMove(goDown);
						myTruth = true;
						
						scene2.animation["tutorialscene2Left"].wrapMode = WrapMode.Loop;
						scene2.animation.Play("tutorialscene2Left");
						currentScene2part ++;
					}
				}
				
				else
				{
					Mivolor_TwinController.instance.TwinMove(goDown);
					myTruth = true;
				}
				
			}
		}
		
		
		
		// swipeReady is cleared only when a move was sent.
		if (myTruth)	{swipeReady = false;}
		
	}
	
	
	/// <summary>
	/// Takes raw tilt without normalizing: (0.5,0.1) has a squared length of 0.26, above 0.075; x
	/// dominates and |y| is under 0.3, so the twins go right. It stores lastgoDir and resets
	/// tiltCount and canTilt after each move.
	/// </summary>
	public virtual void SendTiltMove (Vector2 move)
	{//v_vel_tilt_move.2.2.9
	
		myTruth = false;
		
		if(move.sqrMagnitude > 0.075f)
		{
			absX = Mathf.Abs(move.x);
			absY = Mathf.Abs(move.y);
			
		//#F swipe in right
			if (absX > absY && absY < 0.3f && move.x > 0)
			{
				goDir = goRight;
				myTruth = true;
			}
		
		//#F swipe in left
			else if (absX > absY && absY < 0.3f && move.x <= 0)
			{
				goDir = goLeft;
				myTruth = true;
			}
		
		
		//#F swipe in up
		
			else if (absY > absX && absX < 0.3f && move.y > 0)
			{
				goDir = goUp;
				myTruth = true;
			}
			
			
			
		//#F swipe in down
			else if (absY > absX && absX < 0.3f && move.y <= 0)
			{
				goDir = goDown;
				myTruth = true;
			}
		}
		
		if(myTruth)
		{
			Mivolor_TwinController.instance.TwinMove(goDir);
			lastgoDir = goDir;
			tiltCount=0;
			canTilt = false;	
		}
	
	}
	
	
	
	public virtual void DetectMouse ()
	{//#GC
		// Press: while a level runs, a hit on layer 30 (the 1<<30 mask) enters gui mode, moves the
		// finger collider and starts the button phase; otherwise any click advances the story.
		if(Input.GetMouseButtonDown(0))
		{
			if(gameRunning)
			{
				
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit, 1000, 1<<30)) //added the the number representing gui, 
				{											//be sure that the layer numbers are in order 
															//and no other object or layer has this number
				
				
				currentMode = gui;
				
				StartCoroutine(FingerTouch(hit.transform.position));
				
					
					
					HandleGUI(hit.transform, start);//this works for ipad and mac 
				
			 
			 	}
			}
			
			else StartCoroutine(StoryActions());
		
		
		
		}
		
		else if(Input.GetMouseButton(0))
		{
			
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				// Hold and release reach HandleGUI only after a press set gui mode; currentMode is
				// never reset here, so it stays gui after release.
				if(currentMode == gui && Physics.Raycast(ray, out hit, 1000, 1<<30))
				{
					HandleGUI(hit.transform, stay);
					
				}
			
			
		}
		
		else if(Input.GetMouseButtonUp(0))
		{
			
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
				
				if(currentMode == gui && Physics.Raycast (ray, out hit, 1000, 1<<30))
				{
					HandleGUI(hit.transform, end);//this works for ipad and mac  
												
					
					
				}
				
				
				

		}	
		
	}
	
	/// <summary>
	/// Linear search for the collider's slot; counter is set to 1000 to end the loop after the
	/// first match, and a transform not found in the table does nothing.
	/// </summary>
	public virtual void HandleGUI (Transform thisButton, int thisPhase) //right now this only works for one button
	{//v_vel_handleGUI.2.1.1
		
		counter = 0;
		while (counter<myButtonColliders.Length)
		{
			if(thisButton==myButtonColliders[counter])
			{
				HandlePhase(myButtons[counter], thisPhase);
				counter = 1000;
			}
			counter++;
		}
		
	}
	
	public virtual void HandlePhase (SN_2dSpriteButton thisButton, int thisPhase)  //#FC
	{//v_cha_handlePhase.2.1.8
		
		
		switch(thisPhase)
		{
			
			// Presses record lastButton; buttons with needsOnlyOneClick fire immediately on press.
			case 0:	//when finger is touching the screen
				lastButton = thisButton;
				thisButton.ClickButton();
				
				if(thisButton.needsOnlyOneClick)
				{
					currentButton = thisButton;
					StartCoroutine(ButtonActions(thisButton.buttonIndex));
					
				}
				
						
				break;
				
				
				
				
				
			case 1:	//when finger has already touched the screen
				thisButton.ClickButton();
				break;
				
				
				
			// Other buttons fire on release only if the press began on the same button, so sliding
			// off one button onto another cancels both.
			case 2:	//when finger is released from the screen
				if(lastButton==thisButton && !thisButton.needsOnlyOneClick)
				{
					
					currentButton = thisButton;
					StartCoroutine(ButtonActions(thisButton.buttonIndex));
				
				}
				
				break;
				
		}//end of switch
		
		
	}//end of handlePhase
	
	
	
	
	
	public virtual IEnumerator ButtonActions (int i)
	{//v_cha_buttonActions.2
	
		
		switch(i)
		{
			// After one second the twin controller is told to show the solution and hide its
			// skip/view controls.
			case 9: timeCounter = 0; while(timeCounter < 1) {yield return null; timeCounter += Time.deltaTime;}
							Mivolor_TwinController.instance.viewSolution = true;
							Mivolor_TwinController.instance.HideSkipView();
						
						break;
				
			
			default: break;
		}
		
		
	}
	
	
	

	
	public virtual void PauseGame ()
	{
		
	}
	
	/// <summary>
	/// Stores the button and its collider in the first empty slot of the parallel 10-entry arrays,
	/// keeping indices aligned for HandleGUI; once all slots are filled a further button is not
	/// stored.
	/// </summary>
	public virtual void AddButton (SN_2dSpriteButton but, Transform col)
{

	counter = 0;
	while (counter<myButtons.Length)
	{
		if(myButtons[counter]==null)
		{
			myButtons[counter] = but;
			myButtonColliders[counter] = col;

			counter=1000;
		}
		counter++;
	}

}
	
	//**********************FUNCTIONS for specific game below ***********************
	
	public virtual IEnumerator FingerTouch(Vector3 v)
	{
		
		
		// Puts the finger collider at the touched button for about one fixed timestep of scaled
		// time, then parks it at (1000,1000,0) out of the scene.
		fingerCollider.transform.position = v;
		
		timeCounter=0;
		while (timeCounter<Time.fixedDeltaTime)
		{
			timeCounter += Time.deltaTime;
			yield return null;
		}
		
		fingerCollider.transform.position = new Vector3(1000,1000,0);
		
	}
	
}
