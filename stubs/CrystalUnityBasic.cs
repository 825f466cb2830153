// Stand-in for the Crystal social SDK's Unity component (CrystalUnityBasic): each call is recorded
// and printed; nobody is signed in and nothing is sold.
using UnityEngine;

public class CrystalUnityBasic : MonoBehaviour
{
	public enum CrystalSetting { MULTIPLAYER }
	public enum ActivateUiType { SpecialOffers }
	public enum ActivatePullTabUiType { ShowOffers_MainMenu, LEVEL_COMPLETE }

	public AudioSource menuMusic;

	void Record(string call)
	{
		EngineHost.Log("crystal " + call);
	}

	public void ActivateCrystalSetting(CrystalSetting setting, string value) { Record("ActivateCrystalSetting " + setting + " " + value); }
	public void AuthenticateLocalPlayer() { Record("AuthenticateLocalPlayer: nobody is signed in"); }
	public void ActivateUi(ActivateUiType type) { Record("ActivateUi " + type); }
	public void DeactivateUi() { Record("DeactivateUi"); }
	public void ActivatePullTabUi(ActivatePullTabUiType type, string where) { ActivatePullTabUi(type, where, false); }
	public void ActivatePullTabUi(ActivatePullTabUiType type, string where, bool animate) { Record("ActivatePullTabUi " + type + " " + where); }
	public void DeactivatePullTabUi() { Record("DeactivatePullTabUi"); }
	public void PostAchievementProgressWithId(string id, string name, double percent, string message) { Record("PostAchievementProgressWithId " + id + " " + percent + " " + message); }
	public void PostLeaderboardValueWithId(string id, string name, int value) { Record("PostLeaderboardValueWithId " + id + " " + value); }
	public void PostEvent(string name) { Record("PostEvent " + name); }
}
