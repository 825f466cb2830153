/*
 * Runs the level-clear panel. SetScore stores the result, star flags and bonus, and must run
 * before the other methods. Go reveals the panel after a one-second wait and plays its animation.
 * The GoToScore coroutines then count a four-digit display up in stages: moves, then stars, then
 * time bonus. Each stage resumes from the shared printedScore and raises movesScore toward a new
 * target. The Check methods light stars and markers with sounds. Hide closes any pull tab, posts
 * scores and one-off events, and deactivates everything.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Mivolor_LevelClear : MonoBehaviour
{
	public  MeshRenderer[] filledStars;
	public  TextMesh nMoves;
	public static Mivolor_LevelClear instance;
	public  bool star1;
	public  bool star2;
	public  bool star3;
	public  int movesScore;
	public  int starsScore;
	public  GameObject[] myChildren;
	private  SN_2dAudio audio2d;
	public  AudioSource music;
	public  int printedScore;
	public  Transform scoreHolder;
	private  float scoreLerp;
	private  float musicLerp;
	private  float thisFloat;
	private  int thisInt;
	private  string scoreString;
	public  MeshRenderer bestSolution;
	public  MeshRenderer bonus;
	public  MeshRenderer shine1;
	public  MeshRenderer shine2;
	public  MeshRenderer shine3;
	public  MeshRenderer shine4;
	private  int bonusScore;
	private  GameObject myGO;
	private  Transform myTransform;
	private  SN_2dSprite scoreN1;
	private  SN_2dSprite scoreN2;
	private  SN_2dSprite scoreN3;
	private  SN_2dSprite scoreN4;
	private  bool newScore;
	private  float timeCounter;
	public  ParticleEmitter solutionParticles;
	public  GameObject solutionParticle;
	private  bool wasBestSolution;
	private  bool wasTimeBonus;
	public  float musicVolume;
	public  MeshRenderer newScoreItem;
	private  Mivolor_Client myClient;
	private  bool pullTabOpen;
	private  int myCounter;
	/// <summary>
	/// Needs Mivolor_Client.instance to exist already. The original music volume is saved here so
	/// MusicFadeIn can restore it. The panel is shifted 700 units right, and Start shifts it back
	/// once the digit sprites are parented to it, so they move back with it.
	/// </summary>
	public 	virtual  void Awake()
	{
		myClient = Mivolor_Client.instance;
		music = myClient.worldMusic;
		if ( music != null )
		{
			musicVolume = music.volume;
		}
		instance = this;
		myGO = gameObject;
		myTransform = transform;
		Vector3 position = myTransform.position;
		position.x = myTransform.position.x + 700;
		myTransform.position = position;
	}
	
	public 	virtual  void Start()
	{
		audio2d = SN_2dAudio.instance;
		// The four digits sit at x offsets -33, -11, 11 and 33, so left to right they are scoreN3,
		// scoreN1, scoreN2, scoreN4. This matches the string indexes 0 to 3 used in the GoToScore
		// loops.
		scoreN1 = SN_2dEngine.instance.CreateSprite( new Vector2( -11,-1 ) + new Vector2( 240 , 160 ) + new Vector2( scoreHolder.position.x, scoreHolder.position.y ),2,"score00",100-scoreHolder.position.z+1,false);
		scoreN1.myTransform.parent = myTransform;
		scoreN2 = SN_2dEngine.instance.CreateSprite( new Vector2( 11,-1 ) + new Vector2( 240 , 160 ) + new Vector2( scoreHolder.position.x, scoreHolder.position.y ),2,"score00",100-scoreHolder.position.z+1,false);
		scoreN2.myTransform.parent = myTransform;
		scoreN3 = SN_2dEngine.instance.CreateSprite( new Vector2( -33,-1 ) + new Vector2( 240 , 160 ) + new Vector2( scoreHolder.position.x, scoreHolder.position.y ),2,"score00",100-scoreHolder.position.z+1,false);
		scoreN3.myTransform.parent = myTransform;
		scoreN4 = SN_2dEngine.instance.CreateSprite( new Vector2( 33,-1 ) + new Vector2( 240 , 160 ) + new Vector2( scoreHolder.position.x, scoreHolder.position.y ),2,"score00",100-scoreHolder.position.z+1,false);
		scoreN4.myTransform.parent = myTransform;
		Vector3 position = myTransform.position;
		position.x = myTransform.position.x - 700;
		myTransform.position = position;
		// Leaves the panel hidden until Go is called. Activate needs the sprites created above.
		HideAwake();
	}
	
	public 	virtual  void CheckIfBestSolution()
	{
		// Reads movesScore as it is now. GoToScoreStars and GoToScoreBonus increase it, so the
		// result depends on when this is called.
		if ( movesScore == 3000 && starsScore == 3000 )
		{
			audio2d.PlaySound ( 17 );
			bestSolution.enabled = true;
			solutionParticle.active = true;
			solutionParticles.emit = true;
		}
	}
	
	public 	virtual  void IsBestSolutionActive()
	{
	}
	
	public 	virtual  void CheckIfBonus()
	{
		// Go turns the shines on unconditionally, and this turns them off again when there is no
		// time bonus.
		if ( bonusScore > 0 )
		{
			audio2d.PlaySound ( 16 );
			bonus.enabled = true;
			shine1.enabled = true;
			shine2.enabled = true;
			shine3.enabled = true;
			shine4.enabled = true;
		}
		else
		{
			bonus.enabled = false;
			shine1.enabled = false;
			shine2.enabled = false;
			shine3.enabled = false;
			shine4.enabled = false;
		}
	}
	
	public 	virtual  void Activate( bool t )
	{
		myCounter = 0;
		for( ; myCounter < myChildren.Length; myCounter++ )
		{
			myChildren[myCounter].active = t;
		}
		scoreN1.myGameObject.active = t;
		scoreN2.myGameObject.active = t;
		scoreN3.myGameObject.active = t;
		scoreN4.myGameObject.active = t;
	}
	
	/// <summary>
	/// Resets the markers and shows all four digits as zero. It then waits about one second of
	/// frame time before showing the panel.
	/// </summary>
	public 	virtual  IEnumerator Go()
	{
		solutionParticle.active = false;
		solutionParticles.emit = false;
		shine1.enabled = true;
		shine2.enabled = true;
		shine3.enabled = true;
		shine4.enabled = true;
		bestSolution.enabled = false;
		scoreN3.SetTile ( "score00" );
		scoreN1.SetTile ( "score00" );
		scoreN2.SetTile ( "score00" );
		scoreN4.SetTile ( "score00" );
		printedScore = 0;
		Mivolor_DarkLayer.instance.Reveal();
		timeCounter = 0;
		while ( timeCounter < 1)
		{
			yield return null;
			timeCounter+=Time.deltaTime;
		}
		Activate ( true );
		myGO.animation.Play ( "levelClear" );
		audio2d.PlaySound ( 4 );
		// Music is muted only when sfx is on. MusicFadeIn checks for a volume of exactly 0 before
		// fading back.
		if ( myClient.sfx )
		{
			music.volume = 0;
		}
	}
	
	public 	virtual  void HideAwake()
	{
		solutionParticle.active = false;
		solutionParticles.emit = false;
		myGO.animation.Stop();
		Mivolor_DarkLayer.instance.Hide();
		Activate ( false );
	}
	
	public 	virtual  void Hide()
	{
		StartCoroutine(Hide(false));
	}
	
	/// <summary>
	/// An open pull tab is closed first, with a one-second wait. The event flags are cleared after
	/// posting, so a later Hide does not post them again. Passing true leaves the dark layer
	/// visible.
	/// </summary>
	public 	virtual  IEnumerator Hide( bool e )
	{
		if ( pullTabOpen )
		{
			myClient.crystal.DeactivatePullTabUi();
			timeCounter = 0;
			while ( timeCounter < 1)
			{
				yield return null;
				timeCounter+=Time.deltaTime;
			}
			pullTabOpen = false;
		}
		if ( Mivolor_Score.instance != null )
		{
			Mivolor_Score.instance.PostScores();
		}
		if ( wasBestSolution )
		{
			myClient.PostEvent(1);
			wasBestSolution = false;
		}
		if ( wasTimeBonus )
		{
			myClient.PostEvent(2);
			wasTimeBonus = false;
		}
		solutionParticle.active = false;
		solutionParticles.emit = false;
		myGO.animation.Stop();
		if ( !e )
		{
			Mivolor_DarkLayer.instance.Hide();
		}
		Activate ( false );
	}
	
	public 	virtual  void SeeIfNewScore()
	{
		if ( newScore )
		{
			newScoreItem.enabled = true;
			audio2d.PlaySound(17);
		}
	}
	
	public 	virtual  IEnumerator MusicFadeIn()
	{
		if ( myClient.sfx )
		{
			if ( music.volume == 0 )
			{
				musicLerp = 0;
				// musicLerp grows by 0.1 per second, so the fade lasts about ten seconds. The
				// final line sets the exact saved volume.
				while ( musicLerp < 1)
				{
					music.volume = SNFloatLerp(0 , musicVolume , musicLerp);
					musicLerp+=Time.deltaTime*0.1f;
					yield return null;
				}
				music.volume = musicVolume;
			}
		}
	}
	
	public 	virtual  void SetScore( int moves, int scoreValue, int stars, bool newscore, int timeBonus )
	{
		wasBestSolution = false;
		wasTimeBonus = false;
		newScore = newscore;
		filledStars[0].enabled = false;
		filledStars[1].enabled = false;
		filledStars[2].enabled = false;
		newScoreItem.enabled = false;
		star1 = false;
		star2 = false;
		star3 = false;
		// Each star flag needs a count above its index: stars = 2 sets star1 and star2. starsScore
		// is 1000 per star, so 2 stars gives 2000.
		nMoves.text = string.Empty + moves;
		if ( stars > 0 )
		{
			star1 = true;
		}
		if ( stars > 1 )
		{
			star2 = true;
		}
		if ( stars > 2 )
		{
			star3 = true;
		}
		movesScore = scoreValue;
		starsScore = stars * 1000;
		if ( stars == 3 )
		{
			myClient.got3Stars = true;
		}
		else
		{
			myClient.got3Stars = false;
		}
		// In starless mode the stars come from scoreValue instead. 3000 lights all three, 2000 to
		// 2999 lights two, 1 to 1999 lights one, and 0 lights none.
		if ( myClient.starless )
		{
			star1 = false;
			star2 = false;
			star3 = false;
			starsScore = scoreValue;
			if ( scoreValue == 3000 )
			{
				star3 = true;
			}
			if ( scoreValue >= 2000 )
			{
				star2 = true;
			}
			if ( scoreValue > 0 )
			{
				star1 = true;
			}
		}
		bonusScore = timeBonus;
		// The PlayerPrefs key is per theme and level, and is written only when missing. So
		// wasBestSolution, and the event posted by Hide, happen only on the first best solution
		// for that level. The time bonus works the same way.
		if ( movesScore == 3000 && starsScore == 3000 && !PlayerPrefs.HasKey ( "BestSolutionOn_" + myClient.currentTheme + "_" + myClient.levelOpen ) )
		{
			PlayerPrefs.SetInt ( "BestSolutionOn_" + myClient.currentTheme + "_" + myClient.levelOpen , 1 );
			wasBestSolution = true;
		}
		if ( timeBonus > 0 && !PlayerPrefs.HasKey ( "TimeBonusOn_" + myClient.currentTheme + "_" + myClient.levelOpen ) )
		{
			PlayerPrefs.SetInt ( "TimeBonusOn_" + myClient.currentTheme + "_" + myClient.levelOpen , timeBonus );
			wasTimeBonus = true;
		}
		if ( newScore )
		{
			myClient.CheckForAchievement ( "2864532403" );
		}
	}
	
	public 	virtual  IEnumerator GoToScoreMoves()
	{
		scoreLerp = 0;
		thisInt = 0;
		printedScore = 0;
		// scoreLerp grows by 0.2 per second, so the count takes about five seconds. SNLerp returns
		// the target once scoreLerp passes 1, which ends the loop. If movesScore is 0 or less, the
		// loop does not run.
		while ( printedScore < movesScore)
		{
			printedScore = SNLerp( thisInt , movesScore , scoreLerp );
			audio2d.PlaySound(15);
			scoreLerp+=Time.deltaTime*0.2f;
			scoreString = string.Empty + printedScore;
			// Pads to four characters: 57 becomes "0057". Each character picks a tile, so '5'
			// gives "score05".
			if ( printedScore < 1000 )
			{
				scoreString = "0" + scoreString;
			}
			if ( printedScore < 100 )
			{
				scoreString = "0" + scoreString;
			}
			if ( printedScore < 10 )
			{
				scoreString = "0" + scoreString;
			}
			scoreN3.SetTile ( "score0" + scoreString[0] );
			scoreN1.SetTile ( "score0" + scoreString[1] );
			scoreN2.SetTile ( "score0" + scoreString[2] );
			scoreN4.SetTile ( "score0" + scoreString[3] );
			yield return null;
		}
	}
	
	public 	virtual  IEnumerator GoToScoreStars()
	{
		// In starless mode starsScore already equals scoreValue, and this stage is skipped.
		if ( !myClient.starless )
		{
			scoreLerp = 0;
			thisInt = printedScore;
			// Counts on from the digits already shown. For example, 2500 moves plus 3 stars (3000)
			// targets 5500.
			movesScore+= starsScore;
			while ( printedScore < movesScore)
			{
				printedScore = SNLerp( thisInt , movesScore , scoreLerp );
				audio2d.PlaySound(15);
				scoreLerp+=Time.deltaTime*0.2f;
				scoreString = string.Empty + printedScore;
				if ( printedScore < 1000 )
				{
					scoreString = "0" + scoreString;
				}
				if ( printedScore < 100 )
				{
					scoreString = "0" + scoreString;
				}
				if ( printedScore < 10 )
				{
					scoreString = "0" + scoreString;
				}
				scoreN3.SetTile ( "score0" + scoreString[0] );
				scoreN1.SetTile ( "score0" + scoreString[1] );
				scoreN2.SetTile ( "score0" + scoreString[2] );
				scoreN4.SetTile ( "score0" + scoreString[3] );
				yield return null;
			}
		}
	}
	
	public 	virtual  IEnumerator GoToScoreBonus()
	{
		scoreLerp = 0;
		thisInt = printedScore;
		// With no bonus the target equals printedScore, so the loop ends at once, provided the
		// earlier stage finished.
		movesScore+= bonusScore;
		while ( printedScore < movesScore)
		{
			printedScore = SNLerp( thisInt , movesScore , scoreLerp );
			audio2d.PlaySound(15);
			scoreLerp+=Time.deltaTime*0.2f;
			scoreString = string.Empty + printedScore;
			if ( printedScore < 1000 )
			{
				scoreString = "0" + scoreString;
			}
			if ( printedScore < 100 )
			{
				scoreString = "0" + scoreString;
			}
			if ( printedScore < 10 )
			{
				scoreString = "0" + scoreString;
			}
			scoreN3.SetTile ( "score0" + scoreString[0] );
			scoreN1.SetTile ( "score0" + scoreString[1] );
			scoreN2.SetTile ( "score0" + scoreString[2] );
			scoreN4.SetTile ( "score0" + scoreString[3] );
			yield return null;
		}
	}
	
	public 	virtual  void ShowPullTab()
	{
		// Marks the tab open so Hide closes it before the panel goes away.
		pullTabOpen = true;
		myClient.crystal.ActivatePullTabUi ( CrystalUnityBasic.ActivatePullTabUiType.LEVEL_COMPLETE , "bottom" );
	}
	
	public 	virtual  void CheckStar1()
	{
		if ( star1 )
		{
			filledStars[0].enabled = true;
			audio2d.PlaySound(5);
		}
	}
	
	public 	virtual  void CheckStar2()
	{
		if ( star2 )
		{
			// The second star lights renderer index 2 and the third lights index 1. The array
			// order follows that layout.
			filledStars[2].enabled = true;
			audio2d.PlaySound(5);
		}
	}
	
	public 	virtual  void CheckStar3()
	{
		if ( star3 )
		{
			filledStars[1].enabled = true;
			audio2d.PlaySound(5);
		}
	}
	
	/// <summary>
	/// Clamps howMuch to 0..1 and truncates toward zero. From 1000 to 4000 at 0.5 gives 2500, at
	/// 1.2 gives 4000, and at -0.1 gives 1000.
	/// </summary>
	public 	virtual  int SNLerp( int  from ,  int  to ,  float  howMuch )
	{
		if ( howMuch >= 0 )
		{
			if ( howMuch <= 1 )
			{
				return (int)( ( to - from )*howMuch + from );
			}
			else
			{
				return to;
			}
		}
		else
		{
			return from;
		}
	}
	
	public 	virtual  float SNFloatLerp( float  from ,  float  to ,  float  howMuch )
	{
		if ( howMuch >= 0 )
		{
			if ( howMuch <= 1 )
			{
				return ( to - from )*howMuch + from;
			}
			else
			{
				return to;
			}
		}
		else
		{
			return from;
		}
	}
	
	public 	virtual  void Main()
	{
	}
	
}
