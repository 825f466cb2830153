/*
 * Runs the credits screen's buttons. A click on a layer-30 collider moves the finger collider onto
 * that button. ButtonActions then maps the button id it receives either to a return to the main
 * menu or to opening a web page.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mivolor_Credits : MonoBehaviour {
	public static Mivolor_Credits instance;
	public Transform fingerCollider;
	private RaycastHit hit;
	private int back = 1;
	private int store = 3;
	private int facebook = 8;
	private int twitter = 9;

	public virtual void Awake () {
		instance = this;
	}

	// the clicked button gets the finger collider and answers in OnTriggerEnter
	public virtual void Update () {
		// Only colliders on layer 30 within 1000 units count, and a click that hits nothing leaves
		// the finger where it is.
		if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000, 1 << 30))
			fingerCollider.position = hit.transform.position;
	}

	public virtual void ButtonActions (int i) {
		if (i == back) Mivolor_Client.instance.NextScene("Mivolor_MainMenu");
		else if (i == store) Application.OpenURL("http://store.example/app/id0000000");
		else if (i == facebook) Application.OpenURL("http://social.example/game-page");
		else if (i == twitter) Application.OpenURL("https://microblog.example/game-page");
	}
}
