using UnityEngine;
using System.Collections;

/// <summary>
/// The host treats any collider carrying this as tappable.
/// </summary>
[System.Serializable]
public class Mivolor_CoverScript : MonoBehaviour {
	// the cover's transform, compared with the covers CoverFlow moves
	public Transform myCollider;
	// the world the cover shows (1 based)
	public int myValue;
}
