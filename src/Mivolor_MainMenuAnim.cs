/*
 * Runs the main menu scene's three screens (main menu, a cover-flow world picker and a
 * level-selection screen) by playing legacy Animation clips forward or backward, with menuState
 * recording which screen is active. Awake freezes time and sets up the camera, sky color and star
 * counter. Start registers the play button and then either plays the twins' intro or jumps
 * straight to level selection through MenuGoTo. Update polls the mouse only when fingersAvailable
 * is set and the client reports mac, and routes clicks through raycasts to HandleGUI and
 * HandlePhase and on to the ButtonActions coroutine, which plays the screen transitions that Back
 * reverses. The fields timeCounter, counter and thisButton are shared across several methods and
 * coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Mivolor_MainMenuAnim : MonoBehaviour
{
	/// <summary>
	/// Supplies per-world data (CFLevels, CFavailable, CFStarless) and the cover scrolling state
	/// that DetectMouseCF and Back write to.
	/// </summary>
	public CoverFlow coverFlowS;
	/// <summary>
	/// Screen codes compared against menuState; 0 matches none of them and marks a transition in
	/// progress.
	/// </summary>
	private int mainMenu = 1;
	private int coverFlow = 2;
	private int levelSelection = 3;

	[NonSerialized]
	public static Mivolor_MainMenuAnim instance;

	public Transform fingerCollider;

	public GameObject camAnim;
	public GameObject floorAnim;
	public GameObject yellowSprint;
	public GameObject logo;
	public GameObject flasher1;
	public GameObject flasher2;
	public GameObject clouds;
	public GameObject sky;
	public AudioSource audioSource;
	public GameObject starSlot;
	public Mivolor_Client myClient;

	public GameObject musicSFX;
	public MeshRenderer noMusic;
	public MeshRenderer noSFX;
	public Mivolor_LevelSelection levelSelectionMenu;

	public GameObject iceTwin;
	public GameObject fireTwin;
	/// <summary>
	/// Starts at 0, so TwinsRoutine does not run until TwinsEntrance, Back or MenuGoTo sets a
	/// screen.
	/// </summary>
	private int menuState;
	/// <summary>
	/// Action codes stored in SN_2dSpriteButton.buttonIndex and dispatched by ButtonActions.
	/// </summary>
	private int play = 1;
	private int scores = 2;
	private int store = 3;
	private int coverFlowBut = 4;
	private int levelArrow = 5;
	private int music = 6;
	private int sfx = 7;
	private int facebook = 8;
	private int twitter = 9;

	public GameObject backBut;
	private float timerCounter;

	public Renderer flash1;
	public Renderer flash2;
	public Material flashMaterial;

	public AudioSource themeMusic;
	public Transform playButFrame;

	public GameObject mainMenuAnim;
	public GameObject coverFlowAnim;
	public GameObject levelSelAnim;
	private bool didSwipeCoverflow;

	private float timePassedIce;
	private float timePassedFire;
	private float thisDeltaTime;
	private bool introOver;
	private bool fingersAvailable;
	private bool isMac;
	private RaycastHit hit;
	private Ray ray;
	/// <summary>
	/// Holds nothing (0) or gui (1) from the last press; the phase codes start, end and stay are
	/// passed to HandlePhase.
	/// </summary>
	private int currentMode;
	private int nothing;
	private int gui = 1;
	private int start = 1;
	private int end = 2;
	private int stay = 3;
	private int moved = 4;
	/// <summary>
	/// A float used as the loop index in AddButton and HandleGUI; setting it to 1000 ends the loop
	/// early.
	/// </summary>
	private float counter;
	private Camera cam;
	/// <summary>
	/// Parallel arrays: slot k of myButtonColliders is the collider of the button in slot k of
	/// myButtons.
	/// </summary>
	private Transform[] myButtonColliders;
	private SN_2dSpriteButton[] myButtons;
	/// <summary>
	/// The button whose action ButtonActions is running; the play branch shrinks it.
	/// </summary>
	private SN_2dSpriteButton thisButton;
	/// <summary>
	/// Set on press so that a release fires only if it lands on the same button.
	/// </summary>
	private SN_2dSpriteButton lastButton;
	private bool crystalUIopen;
	private int editorButton = 1;
	public SN_2dFont starNumber;
	private float timeCounter;
	/// <summary>
	/// A 1-based world number; arrays are indexed with worldToOpen - 1, so world 2 reads slot 1.
	/// </summary>
	private int worldToOpen;
	public Transform backHolder;
	/// <summary>
	/// A shared material, so setting its color changes every renderer that uses it.
	/// </summary>
	private Material skyColor;
	/// <summary>
	/// Slots 0 to 2 match themes 1 to 3, as in ForceWorldColor.
	/// </summary>
	public Color[] worldColors;
	private float colorLerp;
	private Color thisColor;
	public Renderer skyRenderer;

	public virtual void Awake()
	{
		cam = Camera.main;
		myClient = Mivolor_Client.instance;
		// isMac is the only gate that lets Update poll the mouse.
		if (myClient.mac) isMac = true;
		skyColor = skyRenderer.sharedMaterial;
		skyColor.color = worldColors[0];
		// On iPad the orthographic size becomes 180 and the back holder moves down 20 units.
		if (myClient.iPad)
		{
			cam.orthographicSize = 180;
			Vector3 backPosition = backHolder.position;
			backPosition.y = backPosition.y - 20;
			backHolder.position = backPosition;
		}
		myClient.viewingSolution = false;

		// The star counter font is placed at the star slot's x and y plus fixed offsets, and shows
		// CalculateTotalStars(4) followed by an asterisk.
		starNumber = SN_2dEngine.instance.CreateFontText(new Vector2(starSlot.transform.position.x, starSlot.transform.position.y) + new Vector2(240, 160) + new Vector2(2, 13), 0, myClient.CalculateTotalStars(4) + "*", 200f, "center", 0f, 7);
		starNumber.ScalePercent(0.9f, 0.9f);
		starNumber.myTransform.parent = starSlot.transform;
		// The slot stays invisible at scale zero until ShowStarSlot plays its clip.
		starSlot.transform.localScale = new Vector3(0, 0, 0);

		// Muted music keeps playing at volume 0, so the music toggle only needs to restore volume
		// 1.
		if (!myClient.music)
		{
			themeMusic.volume = 0;
			noMusic.enabled = true;
		}
		if (!myClient.sfx) noSFX.enabled = true;
		// A nonzero menuGoTo means the scene was re-entered, so the intro is skipped; Start reads
		// the same value before it resets it.
		if (myClient.menuGoTo != 0) StartCoroutine(SkipAnimation());

		worldToOpen = myClient.currentTheme;

		myButtonColliders = new Transform[10];
		myButtons = new SN_2dSpriteButton[10];
		fingersAvailable = false;

		// Time stays frozen until SkipAnimation or TwinsEntrance restores myClient.worldTime;
		// while the scale is 0, Time.deltaTime is 0 too.
		Time.timeScale = 0;

		iceTwin.animation["iceTwinExit"].speed = 2;
		// Starting at 30 makes the first fire idle variant play after 70 more seconds on the main
		// menu instead of 100.
		timePassedFire = 30;
	}

	public virtual void ShowStarSlot()
	{
		// Rewinds "starslot" and plays it forward at double speed.
		starSlot.animation.Stop();
		starSlot.animation["starslot"].time = 0;
		starSlot.animation["starslot"].speed = 2;
		starSlot.animation.Play();
	}

	public virtual void HideStarSlot()
	{
		// reparent
		starNumber.myTransform.parent = starSlot.transform;

		// animation
		starSlot.animation.Stop();
		// Starting at the clip's end with speed -2 plays it backward, undoing ShowStarSlot.
		starSlot.animation["starslot"].time = starSlot.animation["starslot"].length;
		starSlot.animation["starslot"].speed = -2;
		starSlot.animation.Play();
	}

	public virtual IEnumerator Start()
	{
		// instance is assigned only here, after Awake has run.
		instance = this;
		myClient.crystal.menuMusic = themeMusic;
		if (myClient.menuGoTo == 0)
		{
			// The offers pull tab appears only on a fresh entry; Back shows it again.
			myClient.crystal.ActivatePullTabUi(CrystalUnityBasic.ActivatePullTabUiType.ShowOffers_MainMenu, "bottom", true);
		}
		else
		{
			myClient.appJustOpened = false; // telling crystal stuff that the app didnt just open
		}

		// Playing for one frame and then stopping at time 0 leaves the button at the clip's start
		// pose.
		backBut.animation.Play("back");

		yield return null;
		backBut.animation["back"].time = 0;
		backBut.animation.Stop("back"); // only control with script

		// The intro runs only on a fresh entry; MenuGoTo acts only for 1, and the reset makes
		// later entries default to the intro.
		if (myClient.menuGoTo == 0) StartCoroutine(TwinsEntrance());
		StartCoroutine(MenuGoTo(myClient.menuGoTo));
		myClient.menuGoTo = 0;

		// The play button sits at the frame's position plus offsets and is parented to the frame
		// so it moves with it; needsOnlyOneClick makes it fire on press.
		thisButton = SN_2dEngine.instance.CreateSpriteButton(new Vector2(playButFrame.position.x, playButFrame.position.y) + new Vector2(240, 160) + new Vector2(4, 8), 0, "PlayBut", 99f, 1f);
		thisButton.myTransform.parent = playButFrame;
		AddButton(thisButton, thisButton.buttonCollider.transform);
		thisButton.buttonIndex = play;
		thisButton.needsOnlyOneClick = true;
	}

	public virtual IEnumerator MenuGoTo(int i)
	{
		// Value 1 opens level selection for worldToOpen without the cover flow; any other value
		// does nothing.
		if (i == 1)
		{
			fingersAvailable = false;
			menuState = levelSelection;
			levelSelectionMenu.Populate(worldToOpen);
			// ChangeLevels is called once when levelOpen exceeds 15 (for example 16).
			if (myClient.levelOpen > 15) levelSelectionMenu.ChangeLevels();
			ForceWorldColor();

			yield return null;
			levelSelAnim.animation["levelselection"].speed = 1;
			levelSelAnim.animation.Play("levelselection");
		}
	}

	/// <summary>
	/// Plays only when sfx is on, and resets pitch and volume on each call.
	/// </summary>
	public virtual void PlaySound()
	{
		if (myClient.sfx)
		{
			audioSource.pitch = 1;
			audioSource.volume = 0.6f;
			audioSource.Play();
		}
	}

	public virtual void ForceWorldColor()
	{
		int i = myClient.currentTheme;

		// Theme 2 gives worldColors[1]; any value outside 1 to 3 falls back to worldColors[0].
		if (i == 1)
			skyColor.color = worldColors[0];
		else if (i == 2)
			skyColor.color = worldColors[1];
		else if (i == 3)
			skyColor.color = worldColors[2];
		else
			skyColor.color = worldColors[0];
	}

	public virtual IEnumerator SetWorldColor(int i)
	{
		// Each step adds 0.025 per frame, so the fade takes 40 frames whatever the frame time.
		// Both overloads share colorLerp and thisColor.
		colorLerp = 0;
		thisColor = skyColor.color;
		while (colorLerp < 1)
		{
			skyColor.color = Color.Lerp(thisColor, worldColors[i - 1], colorLerp);
			colorLerp += 0.025f;
			yield return null;
		}
		// Sets the exact target after the loop, because the summed steps can stop short of or past
		// 1.
		skyColor.color = worldColors[i - 1];
	}

	public virtual IEnumerator SetWorldColor()
	{
		colorLerp = 0;
		thisColor = skyColor.color;
		while (colorLerp < 1)
		{
			// Fades back to the first world color when leaving level selection.
			skyColor.color = Color.Lerp(thisColor, worldColors[0], colorLerp);
			colorLerp += 0.025f;
			yield return null;
		}
		skyColor.color = worldColors[0];
	}

	public virtual IEnumerator SkipAnimation()
	{
		// Jumps each intro clip to its end so the scene shows its final layout at once.
		sky.animation["skymove"].time = sky.animation["skymove"].length;
		clouds.animation["cloudmove"].time = clouds.animation["cloudmove"].length;
		camAnim.animation["camera"].time = camAnim.animation["camera"].length;
		floorAnim.animation["floor"].time = floorAnim.animation["floor"].length;
		yellowSprint.animation["yellowsprint"].time = yellowSprint.animation["yellowsprint"].length;
		logo.animation.Stop();
		flash1.enabled = false;
		flash2.enabled = false;
		flasher1.animation.Stop();
		flasher2.animation.Stop();

		iceTwin.animation.Stop();
		fireTwin.animation.Stop();

		// Uses the same play-one-frame-then-stop trick as Start to hold these clips at their start
		// pose.
		mainMenuAnim.animation.Play("mainMenu");
		musicSFX.animation.Play("musicSFX");
		yield return null;
		mainMenuAnim.animation["mainMenu"].time = 0;
		mainMenuAnim.animation.Stop("mainMenu");
		musicSFX.animation["musicSFX"].time = 0;
		musicSFX.animation.Stop("musicSFX");
		Time.timeScale = myClient.worldTime;
		// The theme starts only if no external player was detected by OnApplicationPause.
		if (!myClient.iPodPlaying) themeMusic.Play();
	}

	public virtual IEnumerator TwinsEntrance()
	{
		iceTwin.animation.Play("iceTwinEntrance");
		iceTwin.animation.PlayQueued("iceTwinIdle");
		fireTwin.animation.Play("fireTwinEntrance");
		fireTwin.animation.PlayQueued("fireTwinIdle");
		// Unfreezes time. The waits below count scaled time, so at worldTime 1 the menu is ready
		// after 2.3 + 18 = 20.3 seconds.
		Time.timeScale = myClient.worldTime;

		timeCounter = 0;
		while (timeCounter < 2.3f)
		{
			yield return null;
			timeCounter += Time.deltaTime;
		}

		if (!myClient.iPodPlaying) themeMusic.Play();

		timeCounter = 0;
		while (timeCounter < 18)
		{
			yield return null;
			timeCounter += Time.deltaTime;
		}

		musicSFX.animation.Play("musicSFX");
		// Setting mainMenu here lets Update start TwinsRoutine and lets CheckForFingers enable
		// input.
		menuState = mainMenu;
	}

	public virtual void TwinsRoutine()
	{
		// After more than 150 seconds the ice twin crossfades into a triple-speed idle variant and
		// then queues its normal idle.
		if (timePassedIce > 150)
		{
			iceTwin.animation["iceTwinIdle3"].speed = 3;
			iceTwin.animation.CrossFade("iceTwinIdle3");
			iceTwin.animation.PlayQueued("iceTwinIdle");
			timePassedIce = 0;
		}
		if (timePassedFire > 100)
		{
			fireTwin.animation.CrossFade("fireTwinIdle2");
			fireTwin.animation.PlayQueued("fireTwinIdle");
			timePassedFire = 0;
		}
	}

	public virtual IEnumerator CheckForFingers()
	{
		// Enables input according to the current screen; any other state disables it.
		if (menuState == mainMenu)
		{
			fingersAvailable = true;
		}
		else if (menuState == coverFlow)
		{
			// animate back button
			backBut.animation["back"].speed = 1;
			backBut.animation["back"].time = 0;
			backBut.animation.Play("back");
			ShowStarSlot();
			// The counter is blank while the slot animates for 1 second, then shows the total
			// stars.
			starNumber.ChangeText("");
			timeCounter = 0;
			while (timeCounter < 1)
			{
				yield return null;
				timeCounter += Time.deltaTime;
			}
			fingersAvailable = true;
			starNumber.ChangeText(myClient.CalculateTotalStars(4) + "*");
			starNumber.ScalePercent(0.9f, 0.9f);
		}
		else if (menuState == levelSelection)
		{
			// animate back button
			backBut.animation.Stop();
			backBut.animation["back"].time = 0;
			backBut.animation["back"].speed = 1;
			backBut.animation.Play("back");

			if (!myClient.starless)
			{
				ShowStarSlot();
				starNumber.ChangeText("");
				timeCounter = 0;
				while (timeCounter < 1)
				{
					yield return null;
					timeCounter += Time.deltaTime;
				}
				fingersAvailable = true;
				// Shows earned over possible stars: the key for theme 2 is "2_stars_theme_2", and
				// 12 levels give "x/36*".
				starNumber.ChangeText("" + myClient.GetStatusInt("" + myClient.currentTheme + "_stars_theme_" + myClient.currentTheme) + "/" + (coverFlowS.CFLevels[worldToOpen - 1] * 3) + "*");
				starNumber.ScalePercent(0.9f, 0.9f);
			}
			else
			{
				timeCounter = 0;
				while (timeCounter < 1)
				{
					yield return null;
					timeCounter += Time.deltaTime;
				}
				fingersAvailable = true;
			}
		}
		else
		{
			fingersAvailable = false;
		}
	}

	public virtual void RemoveFingers()
	{
		fingersAvailable = false;
	}

	//
	// Update
	//
	public virtual void Update()
	{
		// The frame time is cached so that both twin timers advance by the same amount.
		thisDeltaTime = Time.deltaTime;
		if (fingersAvailable && isMac)
		{
			// The cover screen has its own handler because it also scrolls and picks covers.
			if (menuState == coverFlow)
				DetectMouseCF();
			else
				DetectMouse();
		}

		// Twin idle timers run only on the main menu; Back and TwinsAgain reset them.
		if (menuState == mainMenu)
		{
			TwinsRoutine();
			timePassedIce += thisDeltaTime;
			timePassedFire += thisDeltaTime;
		}
	}

	public virtual void AddButton(SN_2dSpriteButton but, Transform col)
	{
		// Fills the first empty slot; when all 10 slots are full, the button is not registered.
		for (counter = 0; counter < myButtons.Length; counter += 1)
		{
			if (myButtons[(int)counter] == null)
			{
				myButtons[(int)counter] = but;
				myButtonColliders[(int)counter] = col;
				counter = 1000;
			}
		}
	}

	//
	// Detect all mouse events
	//
	public virtual void DetectMouseCF()
	{
		if (Input.GetMouseButtonDown(0))
		{
			ray = cam.ScreenPointToRay(Input.mousePosition);
			// Checks in priority order: GUI colliders on layer 30, then layer 11, which swallows
			// the click, then covers on layer 12, and otherwise the press starts a scroll.
			if (Physics.Raycast(ray, out hit, 200, 1 << 30))
			{
				currentMode = gui;
				HandleGUI(hit.transform, start);
				fingerCollider.transform.position = hit.transform.position;
			}
			else if (Physics.Raycast(ray, out hit, 200, 1 << 11))
			{
			}
			else if (Physics.Raycast(ray, out hit, 200, 1 << 12))
			{
				// A cover click starts ButtonActions directly and does not go through HandlePhase.
				worldToOpen = coverFlowS.ReturnWorld(hit.transform);
				coverFlowS.CoverClick(hit.transform);
				StartCoroutine(ButtonActions(coverFlowBut));
			}
			else
			{
				currentMode = nothing;
				// The press point is recorded at depth 2 as the scroll origin, and slide distance
				// is reset.
				coverFlowS.fingerPos = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 2));
				coverFlowS.slideDist = new Vector2(0, 0);
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			ray = cam.ScreenPointToRay(Input.mousePosition);
			// A release fires end only if the pointer is still over a GUI collider.
			if (currentMode == gui)
			{
				if (Physics.Raycast(ray, out hit, 200, 1 << 30))
					HandleGUI(hit.transform, end);
			}
		}
		else if (Input.GetMouseButton(0))
		{
			if (currentMode == nothing)
				return;
			else if (currentMode == gui)
				HandleGUI(hit.transform, stay);
		}
	}

	//
	// Mouse click for non coverflow cases
	//
	public virtual void DetectMouse()
	{
		if (Input.GetMouseButtonDown(0))
		{
			ray = cam.ScreenPointToRay(Input.mousePosition);
			// Unlike the cover handler, this one casts to a range of 1000 and raycasts again on
			// every frame the button is held.
			if (Physics.Raycast(ray, out hit, 1000, 1 << 30))
			{
				currentMode = gui;
				HandleGUI(hit.transform, start);
				fingerCollider.transform.position = hit.transform.position;
			}
		}
		else if (Input.GetMouseButton(0))
		{
			ray = cam.ScreenPointToRay(Input.mousePosition);
			if (currentMode == gui)
			{
				if (Physics.Raycast(ray, out hit, 1000, 1 << 30))
					HandleGUI(hit.transform, stay);
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			ray = cam.ScreenPointToRay(Input.mousePosition);
			if (currentMode == gui)
			{
				if (Physics.Raycast(ray, out hit, 1000, 1 << 30))
					HandleGUI(hit.transform, end);
			}
		}
	}

	//
	// Decides which GUI are to do things
	//
	public virtual void HandleGUI(Transform thisButton, int thisPhase)
	{
		// A linear search; colliders that are not registered are ignored.
		for (counter = 0; counter < myButtonColliders.Length; counter += 1)
		{
			if (thisButton == myButtonColliders[(int)counter])
			{
				HandlePhase(myButtons[(int)counter], thisPhase);
				counter = 1000;
			}
		}
	}

	//
	// Handles where the mouse is in the action proccess
	//
	public virtual void HandlePhase(SN_2dSpriteButton argButton, int thisPhase)
	{
		if (thisPhase == start)
		{
			// On press, every button shows its click state; one-click buttons fire at once.
			lastButton = argButton;
			argButton.ClickButton();
			if (argButton.needsOnlyOneClick)
			{
				thisButton = argButton;
				StartCoroutine(ButtonActions(argButton.buttonIndex));
			}
		}
		else if (thisPhase == stay)
		{
			// Buttons that act on release are clicked again on each frame the press is held.
			if (!argButton.needsOnlyOneClick)
				argButton.ClickButton();
		}
		else if (thisPhase == end)
		{
			// Fires only when the release lands on the button that was pressed.
			if (lastButton == argButton && !argButton.needsOnlyOneClick)
			{
				thisButton = argButton;
				StartCoroutine(ButtonActions(thisButton.buttonIndex));
			}
		}
	}

	//
	// buttonActions
	//
	public virtual IEnumerator ButtonActions(int i)
	{
		if (i == play)
		{
			CheckForCrystalUI();
			PlaySound();
			// Shrinks the button to 80 percent over 0.5 seconds.
			thisButton.ScaleFromTo(thisButton.scale2d, new Vector2(thisButton.scale2d.x * 0.8f, thisButton.scale2d.y * 0.8f), 0.5f, 0, true, true);
			myClient.crystal.DeactivatePullTabUi();
			timeCounter = 0;
			while (timeCounter < 1)
			{
				yield return null;
				timeCounter += Time.deltaTime;
			}
			coverFlowS.ResetCovers();
			fingersAvailable = false;
			// menuState 0 blocks input and twin idles during the transition.
			menuState = 0;
			// Starting at the clip's end with speed -1 plays the main menu clips backward.
			musicSFX.animation["musicSFX"].speed = -1;
			musicSFX.animation["musicSFX"].time = musicSFX.animation["musicSFX"].length;
			mainMenuAnim.animation["mainMenu"].speed = -1;
			mainMenuAnim.animation["mainMenu"].time = mainMenuAnim.animation["mainMenu"].length;
			mainMenuAnim.animation.Play("mainMenu");
			musicSFX.animation.Play("musicSFX");
			coverFlowAnim.animation.Play("CoverFlow");
			// A near-zero speed holds the cover flow near its start while the twins exit over 4.5
			// seconds.
			coverFlowAnim.animation["CoverFlow"].speed = 0.0001f;

			TwinsExit();
			timeCounter = 0;
			while (timeCounter < 4.5f)
			{
				yield return null;
				timeCounter += Time.deltaTime;
			}
			coverFlowAnim.animation["CoverFlow"].speed = 1;
			menuState = coverFlow;
		}
		else if (i == scores)
		{
			PlaySound();
			myClient.NextScene("Mivolor_Credits");
		}
		else if (i == store)
		{
			PlaySound();
			Application.OpenURL("http://store.example/app/id0000000");
		}
		else if (i == coverFlowBut)
		{
			PlaySound();
			// currentTheme is set before availability is checked, so it changes even for worlds
			// that are not playable.
			myClient.currentTheme = worldToOpen;
			if (coverFlowS.CFavailable[worldToOpen - 1] == 1)
			{
				// its avaialbale
				if (worldToOpen - 1 == 3)
				{
					Application.OpenURL("http://store.example/app/id0000000");
				}
				else
				{
					fingersAvailable = false;
					if (coverFlowS.CFStarless[worldToOpen - 1])
						myClient.starless = true;
					else
						myClient.starless = false;

					StartCoroutine(SetWorldColor(worldToOpen));
					menuState = 0;
					backBut.animation["back"].time = backBut.animation["back"].length;
					backBut.animation["back"].speed = -1;
					backBut.animation.Play("back");
					HideStarSlot();
					timeCounter = 0;
					while (timeCounter < 0.8f)
					{
						yield return null;
						timeCounter += Time.deltaTime;
					}

					// Set after the 0.8-second wait, while the back button and star slot animate
					// out.
					myClient.numberOfLevels = coverFlowS.CFLevels[worldToOpen - 1];

					levelSelectionMenu.Populate(worldToOpen);
					timeCounter = 0;
					while (timeCounter < 0.2f)
					{
						yield return null;
						timeCounter += Time.deltaTime;
					}

					coverFlowAnim.animation["CoverFlow"].time = coverFlowAnim.animation["CoverFlow"].length;
					coverFlowAnim.animation["CoverFlow"].speed = -1;
					coverFlowAnim.animation.Play("CoverFlow");

					timeCounter = 0;
					while (timeCounter < 3.5f)
					{
						yield return null;
						timeCounter += Time.deltaTime;
					}

					// One extra frame passes after the 3.5-second reverse before level selection
					// plays.
					yield return null;
					levelSelAnim.animation["levelselection"].speed = 1;
					levelSelAnim.animation.Play("levelselection");
					menuState = levelSelection;
				}
			}
			else if (coverFlowS.CFavailable[worldToOpen - 1] == 2)
			{
				timeCounter = 0;
				while (timeCounter < 3.5f)
				{
					yield return null;
					timeCounter += Time.deltaTime;
				}

				myClient.crystal.ActivateUi(CrystalUnityBasic.ActivateUiType.SpecialOffers);
			}
		}
		else if (i == levelArrow)
		{
			PlaySound();
			levelSelectionMenu.ChangeLevels();
		}
		else if (i == music)
		{
			PlaySound();
			// The state of the noMusic icon is the toggle, and it mirrors myClient.music.
			if (noMusic.enabled)
			{
				noMusic.enabled = false;
				themeMusic.volume = 1;
				myClient.music = true;
			}
			else
			{
				noMusic.enabled = true;
				themeMusic.volume = 0;
				myClient.music = false;
			}
		}
		else if (i == sfx)
		{
			if (noSFX.enabled)
			{
				noSFX.enabled = false;
				myClient.sfx = true;
				// The sound plays after sfx is enabled, so turning it on is audible; turning it
				// off plays nothing.
				PlaySound();
			}
			else
			{
				noSFX.enabled = true;
				myClient.sfx = false;
			}
		}
		else if (i == facebook)
		{
			// The social links open after a 1-second wait and play no sound.
			timeCounter = 0;
			while (timeCounter < 1)
			{
				yield return null;
				timeCounter += Time.deltaTime;
			}
			Application.OpenURL("http://social.example/game-page");
		}
		else if (i == twitter)
		{
			timeCounter = 0;
			while (timeCounter < 1)
			{
				yield return null;
				timeCounter += Time.deltaTime;
			}
			Application.OpenURL("https://microblog.example/game-page");
		}
	}

	public virtual IEnumerator Back()
	{
		if (menuState == coverFlow)
		{
			PlaySound();
			// The twin timers restart so idle variants do not fire as soon as the main menu
			// returns.
			timePassedIce = 0;
			timePassedFire = 0;
			fingersAvailable = false;
			menuState = 0;
			backBut.animation["back"].speed = -1;
			backBut.animation["back"].time = backBut.animation["back"].length;

			backBut.animation.Play("back");
			HideStarSlot();
			myClient.crystal.ActivatePullTabUi(CrystalUnityBasic.ActivatePullTabUiType.ShowOffers_MainMenu, "bottom", true);
			timeCounter = 0;
			while (timeCounter < 1)
			{
				yield return null;
				timeCounter += Time.deltaTime;
			}
			// Clears cover drag and momentum so the covers do not keep sliding after the screen
			// closes.
			coverFlowS.fingersOn = false;
			coverFlowS.adjustDist = 0;
			coverFlowS.momentumVelocity = 0;
			coverFlowAnim.animation["CoverFlow"].speed = -1;
			coverFlowAnim.animation["CoverFlow"].time = coverFlowAnim.animation["CoverFlow"].length;
			coverFlowAnim.animation.Play("CoverFlow");
			timeCounter = 0;
			while (timeCounter < 3.5f)
			{
				yield return null;
				timeCounter += Time.deltaTime;
			}

			mainMenuAnim.animation["mainMenu"].speed = 1;
			musicSFX.animation["musicSFX"].speed = 1;
			// The main menu clip resumes from 16 seconds rather than replaying from its start.
			mainMenuAnim.animation["mainMenu"].time = 16;
			mainMenuAnim.animation.Play("mainMenu");
			musicSFX.animation.Play("musicSFX");
			StartCoroutine(TwinsAgain());

			menuState = mainMenu;
		}
		else if (menuState == levelSelection)
		{
			PlaySound();
			StartCoroutine(SetWorldColor());
			fingersAvailable = false;
			menuState = 0;
			levelSelAnim.animation["levelselection"].time = levelSelAnim.animation["levelselection"].length;
			levelSelAnim.animation["levelselection"].speed = -1;
			levelSelAnim.animation.Play("levelselection");

			backBut.animation["back"].speed = -1;
			backBut.animation["back"].time = backBut.animation["back"].length;
			backBut.animation.Play("back");
			// The star slot is hidden only if CheckForFingers showed it, that is, for worlds that
			// are not starless.
			if (!myClient.starless) HideStarSlot();
			coverFlowAnim.animation.Play("CoverFlow");
			// Uses the same near-zero hold as the play transition, then releases the cover flow
			// after 4.5 seconds.
			coverFlowAnim.animation["CoverFlow"].speed = 0.0001f;

			timeCounter = 0;
			while (timeCounter < 4.5f)
			{
				yield return null;
				timeCounter += Time.deltaTime;
			}
			coverFlowAnim.animation["CoverFlow"].speed = 1;
			menuState = coverFlow;
		}
	}

	//
	// due to crystal things calling for iOS and splunk, I need to know when im pausing and unpausing
	// the app
	//
	public virtual IEnumerator OnApplicationPause(bool f)
	{
		// Waits 1 second of scaled time before checking.
		timerCounter = 0;
		while (timerCounter < 1)
		{
			yield return null;
			timerCounter += Time.deltaTime;
		}
		// test if user is using ipod player
		if (!f && myClient.music)
		{
			// On resume with music on, a stored 1 stops the theme and marks iPodPlaying, and a
			// stored 0 restarts it; any other value leaves things as they are.
			if (PlayerPrefs.GetInt("MusicPlaying") == 1)
			{
				themeMusic.Stop();
				myClient.iPodPlaying = true;
			}
			else if (PlayerPrefs.GetInt("MusicPlaying") == 0)
			{
				if (!themeMusic.isPlaying) themeMusic.Play();
				myClient.iPodPlaying = false;
			}
		}
	}

	public virtual IEnumerator TwinsAgain()
	{
		timePassedIce = 0;
		timePassedFire = 0;
		// Plays the exit clips backward at 3.5 times speed so the twins walk back in, then queues
		// their idles one frame later.
		iceTwin.animation["iceTwinExit"].speed = -3.5f;
		iceTwin.animation["iceTwinExit"].time = iceTwin.animation["iceTwinExit"].length;
		iceTwin.animation.Play("iceTwinExit");
		fireTwin.animation["fireTwinExit"].speed = -3.5f;
		fireTwin.animation["fireTwinExit"].time = fireTwin.animation["fireTwinExit"].length;
		fireTwin.animation.Play("fireTwinExit");
		yield return null;
		iceTwin.animation.PlayQueued("iceTwinIdle");
		fireTwin.animation.PlayQueued("fireTwinIdle");
	}

	public virtual void TwinsExit()
	{
		// Uses the same 3.5 speed that TwinsAgain reverses, replacing the speed of 2 set in Awake.
		iceTwin.animation["iceTwinExit"].speed = 3.5f;
		iceTwin.animation.CrossFade("iceTwinExit");
		fireTwin.animation["fireTwinExit"].speed = 3.5f;
		fireTwin.animation.CrossFade("fireTwinExit");
	}

	public virtual void CheckForCrystalUI()
	{
		// Closes the crystal UI and clears the flag only when the flag is set.
		if (crystalUIopen)
		{
			myClient.crystal.DeactivateUi();
			crystalUIopen = false;
		}
	}
}
