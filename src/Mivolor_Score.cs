/*
 * Tracks stars and score for the current level and shows up to three HUD stars. It turns elapsed
 * time and move counts into a score and persists the best values per level and per theme through
 * Mivolor_Client's status store. Power components reach it through the static instance set in
 * Awake, calling StarPicked and StarLost. DefineLevelClear then combines time, moves and stars,
 * and PostScores sends leaderboard and achievement progress.
 */
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class Mivolor_Score : MonoBehaviour
{
	[System.NonSerialized]
	public static Mivolor_Score instance ;
	private float counter ;
	public int starsPicked ;
	private SN_2dSprite[] hudStars;
	private SN_2dSprite thisSprite;
	private Vector2 starSize ;
	private int levelMoves ;
	private int timeBonus ;
	private int scoreValue ;
	private int lastScoreValue ;
	private float startTime ;
	private float timeSum ;
	private bool thisBool ;
	private int screenHeight ;
	public bool tutorial ;
	public Mivolor_Score() {}
	public virtual void Awake ()
	{
		// The HUD row sits 20 units below this height: y is 332 on iPad and 300 otherwise.
		if (Mivolor_Client.instance.iPad)
		{
			screenHeight = 352;
		}
		else
		{
			screenHeight = 320;
		}
		Mivolor_Score.instance = this;
	}
	
	public virtual void Start ()
	{
		if (!tutorial)
		{
			// Builds three slots at x 210, 240 and 270, each an underlay sprite plus a star sprite
			// parented to the main camera. Slot 1 is made first so starSize is read before its
			// star is scaled to zero. Only the last underlay stays referenced.
			hudStars = new SN_2dSprite[3];
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(240, screenHeight - 20), 2, 8, 98, false);
			hudStars[1] = SN_2dEngine.instance.CreateSprite(new Vector2(240, screenHeight - 20), 2, 9, 99, false);
			hudStars[1].myTransform.parent = Camera.main.transform;
			starSize = hudStars[1].scale2d;
			hudStars[1].Scale2D(0, 0);
			thisSprite.myTransform.parent = Camera.main.transform;
			if (Mivolor_Client.instance.starless)
			{
				thisSprite.Hide2D();
				hudStars[1].Hide2D();
			}
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(270, screenHeight - 20), 2, 8, 98, false);
			hudStars[2] = SN_2dEngine.instance.CreateSprite(new Vector2(270, screenHeight - 20), 2, 9, 99, false);
			hudStars[2].myTransform.parent = Camera.main.transform;
			hudStars[2].Scale2D(0, 0);
			thisSprite.myTransform.parent = Camera.main.transform;
			if (Mivolor_Client.instance.starless)
			{
				thisSprite.Hide2D();
				hudStars[2].Hide2D();
			}
			thisSprite = SN_2dEngine.instance.CreateSprite(new Vector2(210, screenHeight - 20), 2, 8, 98, false);
			hudStars[0] = SN_2dEngine.instance.CreateSprite(new Vector2(210, screenHeight - 20), 2, 9, 99, false);
			hudStars[0].myTransform.parent = Camera.main.transform;
			hudStars[0].Scale2D(0, 0);
			thisSprite.myTransform.parent = Camera.main.transform;
			if (Mivolor_Client.instance.starless)
			{
				thisSprite.Hide2D();
				hudStars[0].Hide2D();
			}
		}
	}
	
	public virtual void ResetIt ()
	{
		if (!tutorial)
		{
			starsPicked = 0;
			// The float counter is cast to int to index each of the three slots.
			for (counter = 0; counter < hudStars.Length; counter += 1) 	{
				hudStars[(int) counter].ScaleFromTo(hudStars[(int) counter].scale2d, new Vector2(0, 0), 0.5f, 0, false, true);
			}
		}
	}
	
	public virtual void SetInitialTime ()
	{
		timeBonus = 0;
		timeSum = 0;
		startTime = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// PauseTimer and RestartTimer should alternate: each pause adds the current span to timeSum,
	/// and each restart opens a new span.
	/// </summary>
	public virtual void PauseTimer ()
	{
		timeSum += Time.realtimeSinceStartup - startTime;
	}
	
	public virtual void RestartTimer ()
	{
		startTime = Time.realtimeSinceStartup;
	}
	
	public virtual void StarPicked ()
	{
		// Slots fill in index order, so the first star grows at x 210. A fourth pick, or any pick
		// in tutorial, is ignored.
		if ((starsPicked < 3) && (!tutorial))
		{
			hudStars[starsPicked].ScaleFromTo(new Vector2(0, 0), starSize, 0.5f, 0, false, true);
			starsPicked++;
		}
	}
	
	public virtual void StarLost ()
	{
		// Shrinks the most recently filled slot; going from 2 to 1 empties hudStars[1].
		starsPicked--;
		hudStars[starsPicked].ScaleFromTo(starSize, new Vector2(0, 0), 0.5f, 0, false, true);
	}
	
	public virtual void EmptyScores ()
	{
		// Saving zero stars can change no per-level star count, so in practice this call can only
		// raise last_level_pack.
		starsPicked = 0;
		SaveScore(Mivolor_Client.instance.levelOpen);
	}
	
	public virtual void DefineLevelClear (int i)
	{
		// startTime is reused to hold total play seconds. At 20 s the bonus is 1500 − 1200 = 300,
		// and from 25 s on it is 0.
		startTime = Time.realtimeSinceStartup - startTime + timeSum;
		timeBonus = (int) (1500 - (startTime * 60));
		if (timeBonus < 0)
		{
			timeBonus = 0;
		}
		if (i == 0)
		{
			i = levelMoves;
		}
		// If i exceeds levelMoves, 200 is taken off per unit of difference, with a floor of 500.
		// For levelMoves 10 and i 14 the score is 3000 − 800 = 2200.
		if (levelMoves < i)
		{
			scoreValue = 3000 - ((i - levelMoves) * 200);
			if (scoreValue < 500)
			{
				scoreValue = 500;
			}
		}
		else
		{
			scoreValue = 3000;
		}
		if (!tutorial)
		{
			// In starless mode stars come from the score: 3000 gives 3, 2200 gives 2, and below
			// 2000 gives 1.
			if (Mivolor_Client.instance.starless)
			{
				if (scoreValue == 3000)
				{
					starsPicked = 3;
				}
				else if (scoreValue >= 2000)
				{
					starsPicked = 2;
				}
				else if (scoreValue < 2000)
				{
					starsPicked = 1;
				}
			}
			// Arguments are evaluated left to right, so SetScore receives the base scoreValue.
			// SaveScoreValue then adds the star and time bonuses to the field.
			Mivolor_LevelClear.instance.SetScore(i, scoreValue, starsPicked, SaveScoreValue(), timeBonus);
			SaveScore(Mivolor_Client.instance.levelOpen);
		}
	}
	
	public virtual void CurrentNumberOfMoves (int i)
	{
		levelMoves = i;
	}
	
	public virtual bool SaveScoreValue ()
	{
		// Saved total is base + 1000 per star + time bonus: 2200 + 2000 + 300 = 4500. It returns
		// true only when this beats an earlier nonzero best.
		scoreValue += (starsPicked * 1000) + timeBonus;
		lastScoreValue = Mivolor_Client.instance.GetStatusInt(Mivolor_Client.instance.currentTheme + "_score_level_" + Mivolor_Client.instance.levelOpen);
		if (lastScoreValue < scoreValue)
		{
			Mivolor_Client.instance.SaveStatus(Mivolor_Client.instance.currentTheme + "_score_level_" + Mivolor_Client.instance.levelOpen, string.Empty + scoreValue);
			int temptScore = Mivolor_Client.instance.GetStatusInt(Mivolor_Client.instance.currentTheme + "_score_theme_" + Mivolor_Client.instance.currentTheme);
			// The theme total swaps the old level best for the new one: a theme total of 9000 with
			// an old best of 4000 and a new best of 4500 becomes 9500.
			Mivolor_Client.instance.SaveStatus(Mivolor_Client.instance.currentTheme + "_score_theme_" + Mivolor_Client.instance.currentTheme, string.Empty + ((temptScore - lastScoreValue) + scoreValue));
			if (lastScoreValue > 0)
			{
				thisBool = true;
			}
			else
			{
				thisBool = false;
			}
		}
		else
		{
			thisBool = false;
		}
		return thisBool;
	}
	
	public virtual void PostScores ()
	{
		Mivolor_Client.instance.PostLeaderboard(Mivolor_Client.instance.currentTheme);
		StartCoroutine_Auto(StarsToUnlock());
	}
	
	public virtual void SaveScore (int level)
	{
		// Stars use the same best-only delta update. Separately, last_level_pack is raised to
		// level + 1 if that is higher than the stored value.
		int temptStar = Mivolor_Client.instance.GetStatusInt(Mivolor_Client.instance.currentTheme + "_stars_level_" + level);
		if (temptStar < starsPicked)
		{
			Mivolor_Client.instance.SaveStatus(Mivolor_Client.instance.currentTheme + "_stars_level_" + level, string.Empty + starsPicked);
			int themeStars = Mivolor_Client.instance.GetStatusInt(Mivolor_Client.instance.currentTheme + "_stars_theme_" + Mivolor_Client.instance.currentTheme);
			Mivolor_Client.instance.SaveStatus(Mivolor_Client.instance.currentTheme + "_stars_theme_" + Mivolor_Client.instance.currentTheme, string.Empty + ((themeStars - temptStar) + starsPicked));
		}
		if (Mivolor_Client.instance.GetStatusInt("last_level_pack_" + Mivolor_Client.instance.currentTheme) < (level + 1))
		{
			Mivolor_Client.instance.SaveStatus("last_level_pack_" + Mivolor_Client.instance.currentTheme, string.Empty + (level + 1));
		}
	}
	
	public virtual IEnumerator StarsToUnlock ()
	{
		int lastStarValue = Mivolor_Client.instance.CalculateTotalStars(4);
		if (lastStarValue >= 125)
		{
			Mivolor_Client.instance.CheckForAchievement("2864502953");
		}
		if (lastStarValue >= 45)
		{
			Mivolor_Client.instance.CheckForAchievement("2864501588");
		}
		if (lastStarValue <= 270)
		{
			// Progress is a percentage of each cap, held at 100 past the cap: 45 stars gives 50
			// against 90. One frame is yielded between posts.
			Mivolor_Client.instance.crystal.PostAchievementProgressWithId("2864583415", "2864583415", ((lastStarValue / 270.0) * 100), lastStarValue + " out of 270 Stars collected");
		}
		else
		{
			Mivolor_Client.instance.crystal.PostAchievementProgressWithId("2864583415", "2864583415", 100, "270 out of 270 Stars collected");
		}
		yield return null;
		if (lastStarValue <= 180)
		{
			Mivolor_Client.instance.crystal.PostAchievementProgressWithId("2864632191", "2864632191", ((lastStarValue / 180.0) * 100), lastStarValue + " out of 180 Stars collected");
		}
		else
		{
			Mivolor_Client.instance.crystal.PostAchievementProgressWithId("2864632191", "2864632191", 100, "180 out of 180 Stars collected");
		}
		yield return null;
		if (lastStarValue <= 90)
		{
			Mivolor_Client.instance.crystal.PostAchievementProgressWithId("2864588196", "2864588196", ((lastStarValue / 90.0) * 100), lastStarValue + " out of 90 Stars collected");
		}
		else
		{
			Mivolor_Client.instance.crystal.PostAchievementProgressWithId("2864588196", "2864588196", 100, "90 out of 90 Stars collected");
		}
	}
	
	public virtual int TotalThemeScore (int theme)
	{
		return Mivolor_Client.instance.GetStatusInt(theme + "_score_theme_" + theme);
	}
	
	public virtual int TotalThemeStars (int theme)
	{
		return Mivolor_Client.instance.GetStatusInt(theme + "_stars_theme_" + theme);
	}
	
	public virtual int TotalScore ()
	{
		// Adds up only themes 1 and 2, reading keys such as "1_score_theme_1".
		return Mivolor_Client.instance.GetStatusInt(1 + "_score_theme_" + 1) + Mivolor_Client.instance.GetStatusInt(2 + "_score_theme_" + 2);
	}
	
	public virtual int TotalStars ()
	{
		return Mivolor_Client.instance.GetStatusInt(1 + "_stars_theme_" + 1) + Mivolor_Client.instance.GetStatusInt(2 + "_stars_theme_" + 2);
	}
}
