/*
 * Runs one puzzle level: it sets up the level's on-screen pieces, hands the level data to the
 * level builder, and turns mouse input into button actions and movement commands. Awake freezes
 * time and builds digit sprites for the solution countdown and the level number. Start wires in
 * the twin controller and tutorial, assigns the direction and phase constants, calls GameGodInit,
 * and restores the time scale one frame later. Each frame, Update may reveal the solution icon,
 * restarts the twin controller's update coroutine and, on Mac, polls the mouse. Mouse hits are
 * matched to buttons registered through AddButton and dispatched to ButtonActions; swipe and tilt
 * vectors are reduced to one of four directions for TwinMove.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using System.Collections;
using System;
using System.Collections.Generic;

[Serializable]
public class Mivolor_GameGod : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so other scripts can reach the current level's controller through it.
	/// </summary>
	[NonSerialized]
	public static Mivolor_GameGod instance;
	
	public Mivolor_Client client;
	public Mivolor_LevelBuilder levelBuilder; 	
	public float fingersFixedZ = 0;
	public int thisLevel = 0;
	
	public Transform fingerCollider;
	
	/// <summary>
	/// Shown by ShowRatingPopup and used as the parent and anchor for the TwinsRate clone.
	/// </summary>
	public GameObject ratepopup;
	/// <summary>
	/// Created fresh in each ShowRatingPopup and destroyed by HideRatingPopup.
	/// </summary>
	private GameObject twinsRate;

	private bool oldDevice= false;
	
	private Vector3 finger1= new Vector3();
	
	private Vector2 finger1DeltaPosition= new Vector2();
	
	private int currentMode = 0;
	
	private RaycastHit hit= new RaycastHit();
	
	private Ray ray= new Ray();
	
	private int controls = 0;
	private int swipe= 0;
	private int tilt= 1;
	private int analog= 2;
	
	private float tiltTimer = 3;
	
	private int number= 0;
	
	public Transform pauseMenu;
	public GameObject pauseAnim;
	public bool gamePaused;
	
	private Vector2 thisSlide;

	/// <summary>
	/// All three start at zero; Start gives them the distinct values 0, 1 and 2, so they are only
	/// meaningful after Start.
	/// </summary>
	private int gui= 0;
	private int nothing= 0;
	private int other= 0;
	
	/// <summary>
	/// Start sets these to 0, 1 and 2, which matches the case labels HandlePhase switches on.
	/// </summary>
	private int start= 0;
	private int stay= 0;
	private int end= 0;
	
	/// <summary>
	/// Start sets these to 0 to 3; they are the direction codes passed to twinController.TwinMove.
	/// </summary>
	private int goRight = 0;
	private int goLeft = 0;
	private int goUp = 0;
	private int goDown = 0;
	private int goDir = 0;
	private int lastgoDir = 0;
	
	private int counter = 0;
	
	private bool myTruth= false;

	private float tiltCount = 0;
	private float tiltTime = 0.5f;
	private float minTilt = 0.03f;
	
	private SN_2dSprite playButtonFrame;
	private SN_2dSpriteButton playButton;
	
	private SN_2dSprite thisSprite;
	
	private SN_2dSprite[] gameSprites;
	
	private bool sameTouchPhase;
	
	private bool editorMode= false;
	
	private LayerMask guiLayer;
	
	Camera cam;
	
	float absX, absY;
	
	bool canTilt= false;
	
	float timeCounter= 0;
	float timerCounter= 0; 
	
	private Vector2 tiltVector;
	
	private Vector2 tempLastVect;
	
	private bool rateBool;
	
	private bool swipeHappening;
	private bool swipeReady;
	private float swipeTimeInit;
	private Vector2 swipePosInit;
	private float swipeTimeEnd;
	private Vector2 swipePosEnd;
	/// <summary>
	/// SendFingerSwipe compares the squared move length with this value squared (49), which avoids
	/// a square root.
	/// </summary>
	private float minSwipeDist = 7f;
	/// <summary>
	/// Compared with the time argument of SendFingerSwipe, which Swipe fills with seconds since
	/// swipeTimeInit, so swipes lasting 2 seconds or longer are ignored.
	/// </summary>
	private float minSwipeVel = 2f;
	private Vector2 swipeDirection;
	private float timeCount;
	
	public virtual void Awake() {
		levelSpriteTransform = levelSprite.transform;
		client= Mivolor_Client.instance;
		oldDevice= client.oldDevice;
		
		// The flag is set true first so that HidePauseMenu's guard passes, the pause animation
		// object is deactivated, and the flag ends up false.
		gamePaused= true;
		instance= this;
		
		HidePauseMenu();
		
		// AddButton fills the first empty slot, so an eleventh button is dropped without notice.
		myButtonColliders= new Transform[ 10 ];
		myButtons= new SN_2dSpriteButton[ 10 ];
		
		// For Timer Popup
		Time.timeScale= 0f;
		// The x offsets are -35, 35, -70 and 70, so from left to right the digits are n3, n1, n2,
		// n4. UpdateTimer writes the four countdown characters in that order.
		n1= SN_2dEngine.instance.CreateSprite( new Vector2( solTimerPos.position.x, solTimerPos.position.y ) + new Vector2( 240f, 160f ) + new Vector2( -35f, 1f ), 2, "time0", 100 - solTimerPos.position.z, false );
		n1.myTransform.parent= timerPopUp.transform;
		n2= SN_2dEngine.instance.CreateSprite( new Vector2( solTimerPos.position.x, solTimerPos.position.y ) + new Vector2( 240f, 160f ) + new Vector2( 35f, 1f ), 2, "time0", 100 - solTimerPos.position.z, false );
		n2.myTransform.parent= timerPopUp.transform;
		n3= SN_2dEngine.instance.CreateSprite( new Vector2( solTimerPos.position.x, solTimerPos.position.y ) + new Vector2( 240f, 160f ) + new Vector2( -70f, 1f ), 2, "time0", 100 - solTimerPos.position.z, false );
		n3.myTransform.parent= timerPopUp.transform;
		n4= SN_2dEngine.instance.CreateSprite( new Vector2( solTimerPos.position.x, solTimerPos.position.y ) + new Vector2( 240f, 160f ) + new Vector2( 70f, 1f ), 2, "time0", 100 - solTimerPos.position.z, false );
		n4.myTransform.parent= timerPopUp.transform;
		timerPopupStartPos= timerPopUp.transform.position;
		// The popup is hidden only after the four digit sprites are parented to it, so they are
		// deactivated along with it.
		HideTimerPopUp();
		
		/// For Level Indicator
		if (client.iPad) {
			Vector3 adjustPos= levelAdjustTransform.position;
			adjustPos.y += -170f;
			levelAdjustTransform.position= adjustPos;
			Vector3 iconPos= solutionIcon.transform.position;
			iconPos.y += -30f;
			solutionIcon.transform.position= iconPos;
			iconPos= solutionIcon.transform.position;
			iconPos.x += -10f;
			solutionIcon.transform.position= iconPos;
		} else {
			// Adjust for placement
			Vector3 adjustPos= levelAdjustTransform.position;
			adjustPos.y += -140f;
			levelAdjustTransform.position= adjustPos;
		}
		
		// Tens digit at +55 and units digit at +73. Both are parented to levelSprite so they
		// follow its "levelHolder" animation.
		leveln1= SN_2dEngine.instance.CreateSprite( new Vector2( levelSpriteTransform.position.x,
																levelSpriteTransform.position.y ) + new Vector2( 240f, 160f ) +
																new Vector2( 55f, 0f ), 2, "LevelNum_0", 100 - levelSpriteTransform.position.z, false );
		leveln1.myTransform.parent= levelSpriteTransform;
		leveln2= SN_2dEngine.instance.CreateSprite( new Vector2( levelSpriteTransform.position.x, 
																levelSpriteTransform.position.y ) + new Vector2( 240f, 160f ) + 
																new Vector2( 73f, 0 ), 2, "LevelNum_0", 100 - levelSpriteTransform.position.z, false );
		leveln2.myTransform.parent= levelSpriteTransform;
	}
	
	/// <summary>
	/// Returning IEnumerator makes Unity run this message as a coroutine. After about a second of
	/// scaled time, on resume (f false) with music enabled, the "MusicPlaying" preference picks the
	/// action. A value of 1 stops the world music and marks the external player as playing. A value
	/// of 0 restarts world music if it is silent. Any other value changes nothing.
	/// </summary>
	public virtual IEnumerator OnApplicationPause( bool f ) {
		timerCounter= 0;
		while( timerCounter < 1f ) {
			yield return null;
			timerCounter+= Time.deltaTime;
		}
		
		if( !f && client.music ) {
			if( PlayerPrefs.GetInt( "MusicPlaying" ) == 1 ) {
				client.worldMusic.Stop();
				client.iPodPlaying= true;
			} else if( PlayerPrefs.GetInt( "MusicPlaying" ) == 0 ) {
				if( !client.worldMusic.isPlaying )
					client.worldMusic.Play();
				client.iPodPlaying= false;	
			}
		}
	}
	
	/// <summary>
	/// Below 10 the tens tile is forced to 0; otherwise the first two characters of the decimal
	/// string are used. For example, 27 gives "LevelNum_2" and "LevelNum_7". Numbers of 100 or more
	/// show only their first two digits.
	/// </summary>
	public virtual void ShowLevel( int i ) {
		if( i < 10 )
		{
			leveln1.SetTile( "LevelNum_0" );
			leveln2.SetTile( "LevelNum_" + i );
		} else {
			thisString= string.Empty + i;
			leveln1.SetTile( "LevelNum_" + thisString[ 0 ] );
			leveln2.SetTile( "LevelNum_" + thisString[ 1 ] );
		}
		levelSprite.animation.Play( "levelHolder" );
	}
	
	public virtual void HideLevel() {
	}
	
	/// <summary>
	/// Awake left Time.timeScale at 0. After GameGodInit, one frame is yielded before
	/// client.worldTime is restored.
	/// </summary>
	public virtual IEnumerator Start() {
		cam= Camera.main;
		twinController= Mivolor_TwinController.instance;
		Mivolor_Tutorial.instance.Initiate();
		
		if( client.mac )
			isMac= true;
		
		useGUILayout = false;
		guiLayer = -2147483648;
		editorMode= client.editorMode;
		// World music is skipped in editor mode or when the external player is flagged as playing.
		if( !editorMode && !client.iPodPlaying )
			client.worldMusic.Play();
		
		twinController.editorMode= editorMode;
		
		nothing = 0;
		gui= 1;
		other= 2;
		
		start= 0;
		stay= 1;
		end= 2;
		
		goRight= 0;
		goLeft= 1;
		goUp= 2;
		goDown= 3;
		
		lastButton= null;
		
		GameGodInit();
		yield return null;
		Time.timeScale = client.worldTime;
						
	}
	
	/// <summary>
	/// The gamePaused guard makes repeat calls harmless. This overload also reveals the dark layer.
	/// </summary>
	public virtual void ShowPauseMenu() {
		if( !gamePaused ) {
			pauseAnim.SetActiveRecursively( true );
			pauseAnim.animation.Play();
			gamePaused= true;
			Mivolor_DarkLayer.instance.Reveal();
		}
	}
	
	/// <summary>
	/// Leaves the dark layer untouched. The timer-popup OK button uses it to return to the pause
	/// menu while the layer is still showing.
	/// </summary>
	public virtual void ShowPauseMenu( bool c ) {
		if( !gamePaused ) {
			pauseAnim.SetActiveRecursively( true );
			pauseAnim.animation.Play();
			gamePaused= true;
		}
	}

	public virtual void HidePauseMenu() {
		if( gamePaused ) {
			pauseAnim.SetActiveRecursively( false );
			gamePaused= false;
			Mivolor_DarkLayer.instance.Hide();
		}
	}
	
	/// <summary>
	/// Leaves the dark layer showing. viewSol uses it when swapping the pause menu for the
	/// countdown popup.
	/// </summary>
	public virtual void HidePauseMenu( bool c ) {
		if( gamePaused ) {
			pauseAnim.SetActiveRecursively( false );
			gamePaused= false;
		}
	}
	
	/// <summary>
	/// Loads the open level through the client, then chooses the level strings. Play and test modes
	/// use client.thisTiles and related fields and pass the solution to the twin controller. Editor
	/// mode uses the temp strings. Finally it starts CreateLevel on the builder, so the coroutine
	/// runs on that object.
	/// </summary>
	public virtual void GameGodInit() {
		client.LevelFromXML( client.levelOpen );
		
		if( !editorMode ) {
			if( client.testMode ) {
				levelBuilder.gameGod= this;
				levelBuilder.thisTiles= client.thisTiles;
				levelBuilder.thisWalls= client.thisWalls;
				levelBuilder.thisSpecials= client.thisSpecials;
				twinController.thisSolution= client.thisSolution;
				
				solutionAvailable= false;
				HideSolutionIcon();
			} else {
				levelBuilder.thisTiles= client.thisTiles;
				levelBuilder.thisWalls= client.thisWalls;
				levelBuilder.thisSpecials= client.thisSpecials;
				
				levelBuilder.gameGod= this;
				twinController.thisSolution= client.thisSolution;	
				// Level 2 of theme 1 sets tutException, which lets Update and viewSol offer the
				// solution without the 600-second wait.
				if( client.levelOpen == 2 && client.currentTheme == 1 )
					tutException = true;
				else
					tutException = false;
				
				HideSolutionIcon();
			}
		} else {
			levelBuilder.gameGod= this;	
			// Logs the editor level's strings inside key/dict markup, with a fixed theme of 0 and
			// 20 moves.
			print( "<key>LEVEL1</key>\n<dict>\n<key>Tiles</key>\n<string>" + client.tempTiles + "</string>\n<key>Walls</key>\n<string>" + client.tempWalls + "</string>\n<key>Specials</key>\n<string>" + client.tempSpecials + "</string>\n<key>Theme</key>\n<integer>0</integer>\n<key>nMoves</key>\n<integer>20</integer>\n</dict>" );
			levelBuilder.thisTiles= client.tempTiles;
			levelBuilder.thisWalls= client.tempWalls;
			levelBuilder.thisSpecials= client.tempSpecials;
		}
		
		levelBuilder.StartCoroutine_Auto(levelBuilder.CreateLevel( ));
	}
	
	public virtual void ResetAccel() {

	}
	
	public virtual void ShowSolutionIcon() {
		solutionAvailable= true;
		solutionIcon.active= true;
		solutionIcon.animation.Play();
	}
	
	public virtual void HideSolutionIcon() {
		solutionIcon.active= false;
		solutionAvailable= false;
	}
	
	public virtual void HideSolutionIcon2() {
		solutionIcon.active= false;
	}
	
	public virtual void Update() {
		// frameCounter counts 0 to 30 before the check fires and resets, so the check runs once
		// every 31 frames.
		if( frameCounter == 30 ) {
			if( !solutionAvailable && twinController.shouldUpdate && !twinController.viewingSolution ) {
				// The icon appears once 600 real seconds have passed since the twin controller's
				// solTimerBegin, or at once for tutorial levels or the tutException case.
				if( Time.realtimeSinceStartup - twinController.solTimerBegin >= timeToSolution || levelBuilder.hasTutorial || tutException ) {
					ShowSolutionIcon();
				}
			}
			frameCounter= 0;
		} else
			frameCounter++;
		
		// A new RunUpdate coroutine is started on the twin controller on every frame.
		twinController.StartCoroutine_Auto(twinController.RunUpdate());
		
		if( isMac ) 
			DetectMouse();
	}
	
	/// <summary>
	/// On the first call it only records the direction relative to swipePosInit and sets
	/// swipeHappening. Later calls send the offset and elapsed time, but only when swipeTimeInit is
	/// non-zero.
	/// </summary>
	public virtual void Swipe ( Vector2 pos ){
		if( !swipeHappening ) {
			swipeHappening = true;
			swipeDirection = pos - swipePosInit;
		} else {
			if( swipeTimeInit != 0 )
				SendFingerSwipe( ( pos - swipePosInit ), ( Time.time - swipeTimeInit ) );
		}
	}
	
	/// <summary>
	/// The dominant axis must be more than twice the other. For example, (8,2) has a squared length
	/// of 68, which is above 49, and 2*2 is less than 8, so it moves right. (8,5) fails because 10
	/// is not less than 8. An exact diagonal moves nowhere. A successful move clears swipeReady.
	/// </summary>
	public virtual void SendFingerSwipe ( Vector2 move, float vel ) {
		myTruth = false;
		if ( vel < minSwipeVel && move.sqrMagnitude > (minSwipeDist * minSwipeDist)) {
			absX= Mathf.Abs(move.x);
			absY= Mathf.Abs(move.y);
			if ( absX > absY ) {
				if( absY*2 < absX ) {
					if( move.x > 0 ) {
						twinController.TwinMove(goRight);
						myTruth = true;
					} else {
						twinController.TwinMove(goLeft);
						myTruth = true;
					}
				}
			}else if ( absY > absX ) {
				if( absX*2 < absY ) {
					if ( move.y > 0 ) {
						twinController.TwinMove(goUp);
						myTruth = true;
					} else {
						twinController.TwinMove(goDown);
						myTruth = true;
					}
				}
			}
		}
		
		if( myTruth ) swipeReady = false;
	}
	
	/// <summary>
	/// Same direction test as the timed overload, with no duration limit.
	/// </summary>
	public virtual void SendFingerSwipe ( Vector2 move ) {
		myTruth = false;
		if ( move.sqrMagnitude > (minSwipeDist * minSwipeDist)) {
			absX= Mathf.Abs(move.x);
			absY= Mathf.Abs(move.y);
			if ( absX > absY ) {
				if( absY*2 < absX ) {
					if( move.x > 0 ) {
						twinController.TwinMove(goRight);
						myTruth = true;
					} else {
						twinController.TwinMove(goLeft);
						myTruth = true;
					}
				}
			}else if ( absY > absX ) {
				if( absX*2 < absY ) {
					if ( move.y > 0 ) {
						twinController.TwinMove(goUp);
						myTruth = true;
					} else {
						twinController.TwinMove(goDown);
						myTruth = true;
					}
				}
			}
		}
		
		if( myTruth ) swipeReady = false;
	}
	
	/// <summary>
	/// Unlike swipes, tilt uses a fixed cutoff rather than a ratio: the squared length must exceed
	/// 0.075 and the minor axis must be under 0.3. For example, (0.4, 0.1) moves right, while (0.4,
	/// 0.35) passes the length test but fails the axis test and does nothing.
	/// </summary>
	public virtual void SendTiltMove ( Vector2 move ) {
		myTruth = false;
		
		if ( move.sqrMagnitude > ( 0.075f ) ) {
			absX= Mathf.Abs(move.x);
			absY= Mathf.Abs(move.y);
			
			if ( absX > absY ) {
				if( absY < ( 0.3f ) ) {
					if( move.x > 0 ) {
						goDir= goRight;
						myTruth = true;
					} else {
						goDir= goLeft;
						myTruth = true;
					}
				}
			}else if ( absY > absX ) {
				if( absX < ( 0.3f ) ) {
					if ( move.y > 0 ) {
						goDir= goUp;
						myTruth = true;
					} else {
						goDir= goDown;
						myTruth = true;
					}
				}
			}
		}
		
		// After a move, tiltCount resets, canTilt is cleared and the direction is stored in
		// lastgoDir.
		if( myTruth ) {
			twinController.TwinMove( goDir );
			lastgoDir= goDir;
			tiltCount= 0;
			canTilt= false;
		}
	}
	
	public virtual void DetectMouse( ) {
		// The press ray reaches 200 units and the hold and release rays reach 1000, all against
		// the same layer mask. Hold and release act only when currentMode is gui, which a press
		// hit sets.
		if( Input.GetMouseButtonDown( 0 ) ) {	
			ray= Camera.main.ScreenPointToRay( Input.mousePosition );
			if( Physics.Raycast( ray, out hit, 200f, 1073741824 ) ) {
				currentMode= gui;
				// Briefly moves the finger collider onto the touched object so that physics
				// contacts can occur.
				StartCoroutine_Auto( FingerTouch( hit.transform.position ) );
				
				HandleGUI( hit.transform, start );
			}
		} else if( Input.GetMouseButton( 0 ) ) {	
			ray= Camera.main.ScreenPointToRay( Input.mousePosition );
			
			if( currentMode == gui ) {
				if( Physics.Raycast( ray, out hit, 1000f,  1073741824 ) ) {
					HandleGUI( hit.transform, stay );
				}
			}
		} else if( Input.GetMouseButtonUp( 0 ) ) {
			ray= Camera.main.ScreenPointToRay( Input.mousePosition );
			if( currentMode == gui ) {
				if( Physics.Raycast( ray, out hit, 1000f,  1073741824 ) ) {
					HandleGUI( hit.transform, end );
				}
			}
		}
	}

	/// <summary>
	/// Linear search of the registered colliders. Setting counter to 1000 ends the loop after the
	/// first match. An unregistered transform does nothing.
	/// </summary>
	public virtual void HandleGUI( Transform thisButton, int thisPhase ) {
		counter= 0;
		while( counter < myButtonColliders.Length ) {		
			if( thisButton == myButtonColliders[ counter ] ) {
				HandlePhase( myButtons[ counter ], thisPhase );
				counter= 1000;	
			}
			counter++;
		}
	}
	
	/// <summary>
	/// Start records lastButton and fires one-click buttons at once. Stay re-clicks each frame. End
	/// fires other buttons only if the release lands on the same button that was pressed, so
	/// releasing elsewhere cancels.
	/// </summary>
	public virtual void HandlePhase( SN_2dSpriteButton thisButton, int thisPhase ) {
		switch( thisPhase ) {
			case 0:
				lastButton= thisButton;
				thisButton.ClickButton();
				if( thisButton.needsOnlyOneClick ) {
					currentButton= thisButton;
					StartCoroutine_Auto( ButtonActions( thisButton.buttonIndex ) );
				}
			break;
			case 1:
				thisButton.ClickButton();
			break;
			case 2:
				if( lastButton == thisButton && !thisButton.needsOnlyOneClick ) {
					currentButton= thisButton;
					StartCoroutine_Auto( ButtonActions( thisButton.buttonIndex ) );
				}
			break;
		}
	}
	
	/// <summary>
	/// These match SN_2dSpriteButton.buttonIndex values that ButtonActions compares against.
	/// </summary>
	private int undo = 1;
	private int pauseBut = 2;
	private int resume = 3;
	private int restart = 4;
	private int menu = 5;
	private int retryLC = 6;
	private int nextLC = 7;
	private int skipLevel = 8;
	private int viewSol= 9;
	private int timerPopupOK = 10;
	
	// Rate Popup
	private int rateApp = 11;
	private int rateLater = 12;
	private int rateNever = 13;
	
	private Mivolor_TwinController twinController;
	private Transform[] myButtonColliders;
	private SN_2dSpriteButton[] myButtons;
	private SN_2dSpriteButton lastButton;
	private SN_2dSpriteButton currentButton;
	
	/// <summary>
	/// Most branches first wait one second of scaled time before acting. Undo, pause and the three
	/// rating buttons act at once.
	/// </summary>
	public virtual IEnumerator ButtonActions( int i ) {
		if( i == undo ) {
			Mivolor_Undo.instance.StartCoroutine_Auto( Mivolor_Undo.instance.UndoMove( ) );
		} else if( i == pauseBut ) {
			ShowPauseMenu();
			SN_2dAudio.instance.PlaySound(19);
			Mivolor_Score.instance.PauseTimer();
		} else if( i == resume ) {
			timeCounter= 0;
			while( timeCounter < 1.0f ) {
				yield return null;
				timeCounter+= Time.deltaTime;
			}
			HidePauseMenu();
			ResetAccel();
			Mivolor_Score.instance.RestartTimer();
		} else if( i == restart ) {
			timeCounter= 0;
			while( timeCounter < 1.0f ) {
				yield return null;
				timeCounter+= Time.deltaTime;
			}
			Mivolor_Undo.instance.StartCoroutine_Auto( Mivolor_Undo.instance.RestartLevel( ) );
			HidePauseMenu();
		} else if( i == menu ) {
			if(  Mivolor_Client.instance.editorMode  ){
				Mivolor_Client.instance.currentTheme = 3;
				Mivolor_Client.instance.InGame();
			} else {
				// Shrinks the button to 80% over half a second while the one-second wait runs,
				// then returns to the main menu with menuGoTo set to 1.
				currentButton.ScaleFromTo( currentButton.scale2d, new Vector2( currentButton.scale2d.x * .8f, currentButton.scale2d.y * .8f ), .5f, 0, true, true );
			
				timeCounter= 0;
				while( timeCounter < 1.0f ) {
					yield return null;
					timeCounter+= Time.deltaTime;
				}
				client.menuGoTo= 1;
				client.DestroyWorldBG();
				client.NextScene( "Mivolor_MainMenu" );
			}
		} else if( i == retryLC ) {
			timeCounter= 0;
			while( timeCounter < 1.0f ) {
				yield return null;
				timeCounter+= Time.deltaTime;
			}
			levelBuilder.StartCoroutine_Auto( levelBuilder.ChangeLevel( client.levelOpen ) );
			
			Mivolor_LevelClear.instance.StartCoroutine_Auto( Mivolor_LevelClear.instance.MusicFadeIn() );
			Mivolor_LevelClear.instance.Hide();
		} else if( i == nextLC ) {
			timeCounter= 0;
			while( timeCounter < 1.0f ) {
				yield return null;
				timeCounter+= Time.deltaTime;
			}
			
			Mivolor_LevelClear.instance.StartCoroutine_Auto( Mivolor_LevelClear.instance.MusicFadeIn() );
			// When a rating prompt is due, the next level is loaded only after one of the three
			// rating buttons is pressed; each of them advances to levelOpen + 1.
			rateBool= client.CheckIfShouldAskRating();
			Mivolor_LevelClear.instance.StartCoroutine_Auto( Mivolor_LevelClear.instance.Hide( rateBool ) );

			if( rateBool )
				ShowRatingPopup();
			else
				levelBuilder.StartCoroutine_Auto( levelBuilder.ChangeLevel( client.levelOpen + 1 ) );
		} else if( i == skipLevel ) {
			timeCounter= 0;
			while( timeCounter < 1.0f ) {
				yield return null;
				timeCounter+= Time.deltaTime;
			}
			twinController.skipLevel= true;
			HidePauseMenu();
			twinController.HideSkipView();
		} else if( i == viewSol ) {
			timeCounter= 0;
			while( timeCounter < 1.0f ) {
				yield return null;
				timeCounter+= Time.deltaTime;
			}
			
			// Same elapsed-time test as in Update. If the time is not yet up, the pause menu gives
			// way to the countdown popup instead.
			thisTime= Time.realtimeSinceStartup - twinController.solTimerBegin;
			if( thisTime >= timeToSolution || levelBuilder.hasTutorial || tutException ){
				HidePauseMenu();
				twinController.viewSolution= true;
				twinController.HideSkipView();
			} else {
				HidePauseMenu( true );
				StartCoroutine_Auto( ShowTimerPopUp() );
				StartCoroutine_Auto( UpdateTimer() );
			}
		} else if( i == timerPopupOK ) {
			timeCounter= 0;
			while( timeCounter < 1.0f ) {
				yield return null;
				timeCounter+= Time.deltaTime;
			}
			ShowPauseMenu( true );
			HideTimerPopUp();
		
		// Rate Popup
		} else if( i == rateApp ) {
			// Both rateApp and rateNever store NeverRate as 1; rateLater does not.
			PlayerPrefs.SetInt( "NeverRate", 1 );
			HideRatingPopup();
			levelBuilder.StartCoroutine_Auto( levelBuilder.ChangeLevel( client.levelOpen + 1 ) );
			Application.OpenURL( "http://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=APP_STORE_ID&pageNumber=0&sortOrdering=1&type=Purple+Software&mt=8" );
		} else if( i == rateLater ) {
			HideRatingPopup();
			levelBuilder.StartCoroutine_Auto( levelBuilder.ChangeLevel( client.levelOpen + 1 ) );
		} else if( i == rateNever ) {
			PlayerPrefs.SetInt( "NeverRate", 1 );
			HideRatingPopup();
			levelBuilder.StartCoroutine_Auto( levelBuilder.ChangeLevel( client.levelOpen + 1 ) );
		}
	}
	
	public virtual void PauseGame () {
		
	}
	
	/// <summary>
	/// Stores the button and its collider at the same index, which is how HandleGUI maps a raycast
	/// hit back to a button. When all 10 slots are full, the call does nothing.
	/// </summary>
	public virtual void AddButton (SN_2dSpriteButton but, Transform col) {
		counter= 0;
		while( counter < myButtons.Length ) {
			if( myButtons[ counter ] == null ) {
				myButtons[ counter ]= but;
				myButtonColliders[ counter ]= col;
				counter= 1000;
			}
			counter++;
		}
	}
	
	/// <summary>
	/// Keeps the collider in place for at least one fixed timestep so that a physics step can see
	/// it, then parks it at (1000, 1000, 0).
	/// </summary>
	public virtual IEnumerator FingerTouch ( Vector3 v ) {
		fingerCollider.transform.position= v;
		// Make sure the object has enough time to go off
		float touchCounter= 0;
		while( touchCounter < Time.fixedDeltaTime ) {
			touchCounter+= Time.deltaTime;
			yield return null;
		}
		
		fingerCollider.transform.position= new Vector3( 1000, 1000, 0 );
	}
	
	// Timer Popup
	public Transform solTimerPos;
	public GameObject timerPopUp;
	private SN_2dSprite n1;
	private SN_2dSprite n2;
	private SN_2dSprite n3;
	private SN_2dSprite n4;
	
	/// <summary>
	/// 600 seconds is a ten-minute wait before the solution is offered.
	/// </summary>
	private float timeToSolution = 600f;// Time in seconds
	private bool timerPopupOpen= false;
	private Vector3 timerPopupStartPos= new Vector3();
	
	private float thisTime= 0f;
	private float otherTime= 0f;
	private int timerSeconds= 0;
	private int timerMinutes= 0;
	private string thisString;
	
	private bool solutionAvailable= false;
	
	public GameObject levelSprite;
	private Transform levelSpriteTransform;
	public Transform levelAdjustTransform;
	private SN_2dSprite leveln1;
	private SN_2dSprite leveln2;
	private bool tutException;
	public GameObject solutionIcon;
	public MeshRenderer solutionIconRenderer;
	public int frameCounter;
	
	/// <summary>
	/// Setting timerPopupOpen here, before the first yield, means it is already true when viewSol
	/// starts UpdateTimer in the same call, so the countdown loop runs.
	/// </summary>
	public virtual IEnumerator ShowTimerPopUp() {
		timerPopUp.SetActiveRecursively( true );
		timerPopUp.animation.Play( "popup" );
		timerPopupOpen= true;
		yield return null;
	}
	
	public virtual void HideTimerPopUp() {
		timerPopUp.animation.Stop();
		timerPopUp.SetActiveRecursively( false );
		timerPopupOpen= false;
		
	}
	
	/// <summary>
	/// Used when the countdown expires: besides hiding the popup, it clears the dark layer and
	/// starts solution viewing.
	/// </summary>
	public virtual void HideTimerPopUp( bool c ) {
		timerPopUp.animation.Stop();
		timerPopUp.SetActiveRecursively( false );
		timerPopupOpen= false;
		Mivolor_DarkLayer.instance.Hide();
		twinController.viewSolution= true;
	}
	
	/// <summary>
	/// Runs every frame while the popup is open. For example, 125.5 seconds left gives 2.09
	/// minutes, so minutes = 2 and seconds = (int)(0.09 × 60) = 5. The string becomes "0205", with
	/// n3='0', n1='2', n2='0', n4='5'. When both values reach zero or below, the popup closes,
	/// which clears the flag and ends the loop.
	/// </summary>
	public virtual IEnumerator UpdateTimer() {
		while( timerPopupOpen ) {
			thisTime= Time.realtimeSinceStartup - twinController.solTimerBegin;
			thisTime= timeToSolution - thisTime;
			
			otherTime= thisTime / 60;
			timerMinutes= (int) otherTime;
			otherTime-= timerMinutes;
			timerSeconds= (int)( otherTime * 60 );
			// CODE FOR SHOWING SOLUTION
			if( timerMinutes <= 0 && timerSeconds <= 0 ) {
				HideTimerPopUp( true );
				solutionAvailable= true;
			} else {			
				// Minutes
				if( timerMinutes < 10 )
					thisString= 0 + string.Empty + timerMinutes;
				else
					thisString= string.Empty + timerMinutes;
				// Seconds
				if( timerSeconds < 10 )
					thisString+= 0 + string.Empty + timerSeconds;
				else
					thisString+= string.Empty + timerSeconds;
					
				n3.SetTile( "time" + thisString[ 0 ] );
				n1.SetTile( "time" + thisString[ 1 ] );
				n2.SetTile( "time" + thisString[ 2 ] );
				n4.SetTile( "time" + thisString[ 3 ] );
			}
			yield return null;
		}
	}
	
	/// RATING POPUP
	public virtual void ShowRatingPopup() {
		ratepopup.SetActiveRecursively( true );
		// Loads the TwinsRate prefab from Resources, aligns it with the popup's x and 80 units
		// above its y, then sets local z to -157 after parenting.
		twinsRate = (GameObject)GameObject.Instantiate(Resources.Load("TwinsRate", typeof(GameObject)));
		
		Vector3 ratePos= twinsRate.transform.position;
		ratePos.x= ratepopup.transform.position.x;
		twinsRate.transform.position= ratePos;
		ratePos= twinsRate.transform.position;
		ratePos.y= ratepopup.transform.position.y + 80;
		twinsRate.transform.position= ratePos;
		twinsRate.transform.parent= ratepopup.transform;
		Vector3 rateLocalPos= twinsRate.transform.localPosition;
		rateLocalPos.z= -157;
		twinsRate.transform.localPosition= rateLocalPos;
		
		ratepopup.animation.Play();
	}
	
	public virtual void HideRatingPopup() {
		// The clone is destroyed on every hide, so each ShowRatingPopup creates a fresh one.
		GameObject.Destroy(twinsRate);
		ratepopup.SetActiveRecursively( false );
		Mivolor_DarkLayer.instance.Hide();
	}
	
	/// <summary>
	/// Set in Start from client.mac; Update polls the mouse only when this is true.
	/// </summary>
	private bool isMac= false;
	
	private Vector3 lastTilt= new Vector3( );
}
