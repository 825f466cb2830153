/*
 * Holds game-wide state in one instance that survives scene loads; Awake keeps the first copy,
 * destroys later ones and sets device flags from the platform and screen size. Settings, progress
 * and scores live in PlayerPrefs under keys built from theme numbers, and results are posted
 * through the attached CrystalUnityBasic. LevelFromXML fills the level strings for the current
 * pack and theme and hands the move count to Mivolor_Score. InGame builds the world background for
 * currentTheme before loading the game scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mivolor_Client : MonoBehaviour {
	public static Mivolor_Client instance;
	public CrystalUnityBasic crystal;
	
	public bool mac;
	public bool iPad;
	public bool oldDevice;
	public bool retina;
	public float worldTime = 1;
	public bool iPodPlaying;
	public bool appJustOpened = true;
	public bool testMode;
	public bool editorMode;
	public bool viewingSolution;
	public bool got3Stars;
	
	public int menuGoTo;
	public int menuState;
	public bool starless;
	public int numberOfLevels = 6;
	public int currentTheme = 1;
	public int levelOpen = 1;
	private int pack;
	
	public string thisTiles;
	public string thisWalls;
	public string thisSpecials;
	public string thisSolution;
	public string tempTiles;
	public string tempWalls;
	public string tempSpecials;
	
	public Transform worldBG;
	public AudioSource worldMusic;
	private MeshRenderer savedRenderer;
	private string[] worldNames = new string[] { "Twopical", "Twacula", "Twactory" };
	
	public bool music {
		get { return PlayerPrefs.GetInt("music", 1) == 1; }
		set { PlayerPrefs.SetInt("music", value ? 1 : 0); }
	}
	
	public bool sfx {
		get { return PlayerPrefs.GetInt("sfx", 1) == 1; }
		set { PlayerPrefs.SetInt("sfx", value ? 1 : 0); }
	}
	
	public virtual void Awake () {
		// A copy that arrives with a reloaded scene destroys itself, so instance keeps pointing at
		// the first one.
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		crystal = (CrystalUnityBasic)GetComponent(typeof(CrystalUnityBasic));
		mac = Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer;
		// True only for an exact 4:3 landscape screen: 1024 by 768 gives 3072 on both sides, while
		// 768 by 1024 does not.
		iPad = Screen.width * 3 == Screen.height * 4;
		// A screen 640 pixels high counts as retina, while one 320 pixels high does not.
		retina = Screen.height > 320;
		oldDevice = Application.platform == RuntimePlatform.IPhonePlayer && !retina;
	}
	
	public virtual void SaveStatus (string key, string value) {
		// The value must be an integer string, since int.Parse throws on anything else.
		PlayerPrefs.SetInt(key, int.Parse(value));
	}
	
	/// <summary>
	/// A key that was never saved reads 0.
	/// </summary>
	public virtual int GetStatusInt (string key) {
		return PlayerPrefs.GetInt(key);
	}
	
	public virtual void NextScene (string scene) {
		Application.LoadLevel(scene);
	}
	
	public virtual void CheckForAchievement (string id) {
		crystal.PostAchievementProgressWithId(id, id, 100, string.Empty);
	}
	
	public virtual void PostLeaderboard (int theme) {
		// Theme 2 posts the value stored under "2_score_theme_2" to the leaderboard "theme2".
		crystal.PostLeaderboardValueWithId("theme" + theme, "theme" + theme, GetStatusInt(theme + "_score_theme_" + theme));
	}
	
	public virtual void PostEvent (int i) {
		// An argument of 1 posts BestSolution, and any other number posts TimeBonus.
		crystal.PostEvent(i == 1 ? "BestSolution" : "TimeBonus");
	}
	
	public virtual int CalculateTotalStars () {
		return CalculateTotalStars(4);
	}
	
	// stars of themes 1 up to themes
	public virtual int CalculateTotalStars (int themes) {
		int total = 0;
		// Sums keys such as "3_stars_theme_3", and a themes value of 0 or less gives 0.
		for (int t = 1; t <= themes; t++) total += GetStatusInt(t + "_stars_theme_" + t);
		return total;
	}
	
	public virtual void ChangePack (int p) {
		pack = p;
	}
	
	// Resources/Levels/Pack<pack>_Theme<theme>: plist with a dict per level under LEVEL<n>
	public virtual void LevelFromXML (int level) {
		string data = ((TextAsset)Resources.Load("Levels/Pack" + pack + "_Theme" + currentTheme, typeof(TextAsset))).text;
		// Including the closing tag in the search keeps LEVEL1 from matching LEVEL10. A level
		// missing from the file makes start -1, and Substring then throws.
		int start = data.IndexOf("<key>LEVEL" + level + "</key>");
		string dict = data.Substring(start, data.IndexOf("</dict>", start) - start);
		thisTiles = LevelValue(dict, "Tiles");
		thisWalls = LevelValue(dict, "Walls");
		thisSpecials = LevelValue(dict, "Specials");
		thisSolution = LevelValue(dict, "Solution");
		Mivolor_Score.instance.CurrentNumberOfMoves(int.Parse(LevelValue(dict, "nMoves")));
	}
	
	public virtual string LevelValue (string dict, string key) {
		// 11 is the length of "<key>" plus "</key>". The value is the text between the next ">"
		// and the following "<", so "<key>nMoves</key><integer>7</integer>" gives "7".
		int i = dict.IndexOf("<key>" + key + "</key>") + key.Length + 11;
		i = dict.IndexOf(">", i) + 1;
		return dict.Substring(i, dict.IndexOf("<", i) - i);
	}
	
	public virtual void InGame () {
		DestroyWorldBG();
		// A currentTheme of 1 to 3 picks the prefab named after that world, and any other value
		// throws.
		GameObject bg = (GameObject)Instantiate(Resources.Load(worldNames[currentTheme - 1], typeof(GameObject)));
		bg.name = worldNames[currentTheme - 1];
		Mivolor_WorldBG worldScript = (Mivolor_WorldBG)bg.GetComponent(typeof(Mivolor_WorldBG));
		WorldBG(bg.transform, worldScript.myMusic);
		SaveRenderer(worldScript.thisRenderer);
		NextScene("Mivolor_Game");
	}
	
	public virtual void WorldBG (Transform bg, AudioSource bgMusic) {
		worldBG = bg;
		worldMusic = bgMusic;
	}
	
	// the background follows the game camera
	public virtual void PositionBG () {
		if (worldBG) worldBG.parent = Camera.main.transform;
	}
	
	public virtual void DestroyWorldBG () {
		if (worldBG) Destroy(worldBG.gameObject);
	}
	
	public virtual void SaveRenderer (MeshRenderer r) {
		savedRenderer = r;
	}
	
	public virtual Material GetRendererMat () {
		return savedRenderer.sharedMaterial;
	}
	
	public virtual bool CheckIfShouldAskRating () {
		// A NeverRate key that was never saved reads 0, so the prompt is allowed.
		return got3Stars && PlayerPrefs.GetInt("NeverRate") == 0;
	}
	
	public virtual void UnlockEverything () {
		for (int t = 1; t <= 3; t++) SaveStatus("last_level_pack_" + t, "99");
	}
}
