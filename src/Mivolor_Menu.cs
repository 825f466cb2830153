/*
 * Attaches an empty per-frame Update hook to a Unity game object.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class Mivolor_Menu : MonoBehaviour
{
	public Mivolor_Menu() {}
	public virtual void Update ()
	{
	}
}
