using UnityEngine;
using System.Collections;

// sits on the in-level tutorial panel
[System.Serializable]
public class Mivolor_Tutorial : MonoBehaviour {
	public static Mivolor_Tutorial instance;
	private SN_Tweener tweener;
	private Vector3 panelPosition;

	public virtual void Awake () {
		instance = this;
	}

	public virtual void Initiate () {
		tweener = (SN_Tweener) gameObject.AddComponent("SN_Tweener");
	}

	// world 1's first level has a panel
	public virtual bool TutorialCheck (int level) {
		return Mivolor_Client.instance.currentTheme == 1 && level == 1;
	}

	// CenterLevel's point: the panel's world x is v.x - 480 (where it centres the camera), y is v.y - 160
	public virtual void TutorialPosition (Vector2 v) {
		panelPosition = new Vector3(v.x - 480, v.y - 160, transform.position.z);
		transform.position = panelPosition + new Vector3(480, 0, 0);
	}

	public virtual IEnumerator TutorialEnter () {
		tweener.MoveFromTo(transform.position, panelPosition, 6f, false, false, 1);
		yield break;
	}

	public virtual IEnumerator TutorialExit () {
		tweener.MoveFromTo(transform.position, panelPosition + new Vector3(480, 0, 0), 6f, false, false, 1);
		yield break;
	}
}
