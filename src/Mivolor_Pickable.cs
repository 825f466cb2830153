/*
 * Base behaviour for a collectable sprite: it keeps the sprite and collider passed to
 * InitiatePickable, and Picked waits a delay and then maps the caller's id to an animation code
 * for the overridable PickAnim.
 */
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class Mivolor_Pickable : MonoBehaviour
{
	public SN_2dSprite mySprite;
	public Transform myCollider;
	private float timeCounter ;
	public int twin ;
	public int boxx ;
	public int idle ;
	public int picked ;
	public int dodge ;
	public Transform collidersFolder ;
	public Transform myFolder ;
	/// <summary>
	/// With these defaults twin and idle are 0, boxx and picked are 1, and dodge is 2, unless the
	/// serialized fields are changed.
	/// </summary>
	public Mivolor_Pickable() {
		boxx = 1;
		picked = 1;
		dodge = 2;
	}
	
	public virtual void InitiatePickable (SN_2dSprite tHisSprite, Transform tHisCollider)
	{
		mySprite = tHisSprite;
		myCollider = tHisCollider;
	}
	
	public virtual IEnumerator Picked (int who, float when)
	{
		timeCounter = 0;
		// Counts frame time until 'when' seconds pass; a 'who' matching neither twin nor boxx
		// starts nothing.
		while (timeCounter < when)
		{
			yield return null;
			timeCounter += Time.deltaTime;
		};
		{
			if (who == twin) {
				StartCoroutine_Auto(PickAnim(picked));
			} else if (who == boxx) {
				StartCoroutine_Auto(PickAnim(dodge));
			}
		}
	}
	
	public virtual IEnumerator PickAnim (int anim)
	{
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	public virtual SN_2dSprite MySprite ()
	{
		return mySprite;
	}
	
	public virtual void InitiateStar () {}
	public virtual void KillStar () {}
	public virtual void ResetIt () {}
	public virtual void Main () {}
}
