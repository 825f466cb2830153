/*
 * Drives move, scale, rotation and alpha-fade tweens, one of each kind at a time, on a shared
 * transform and material. A tween method called while its Ready flag is true only stores the ends
 * and the rate 1/duration, clears the flag, and starts MyRoutine if it is not running. The
 * coroutine then calls that method every frame, taking the other branch, which advances time by
 * rate × deltaTime and settles the tween once time reaches 1. MyRoutine ends when all four Ready
 * flags are true again.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class SN_Tweener : MonoBehaviour {

public Transform theTransform;

/// <summary>
/// Set by FadeInOut and read by the routine's per-frame fade calls.
/// </summary>
private Material theMaterial;

/// <summary>
/// Keeps the tween methods and OnEnable from starting a second MyRoutine while one is already
/// looping.
/// </summary>
private bool routineIsRunning;

/// <summary>
/// Progress runs from 0 to 1, and the matching Duration field holds a rate; e.g. duration 0.5
/// stores 2, so at 60 fps each frame adds about 0.033.
/// </summary>
private float moveTime;
public bool moveReady;
private Vector3 moveFrom;
private Vector3 moveTo;
private float moveDuration;
private bool movePingPong;
private bool moveLoop;
private string moveEase;
/// <summary>
/// A value of 1 selects the bounce curve on x and y; any other value moves linearly on all three
/// axes.
/// </summary>
private int moveTypeOf;

private float fadeTime;
public bool fadeReady;
private float fadeFrom;
private float fadeTo;
private float fadeDuration;
private float scaleTime;
public bool scaleReady;
private Vector3 scaleFrom;
private Vector3 scaleTo;
private float scaleDuration;
private bool scalePingPong;
private bool scaleLoop;
private string scaleEase;

private float rotationTime;
public bool rotationReady;
private Quaternion rotationFrom;
private Quaternion rotationTo;
private float rotationDuration;

	public virtual void Awake ()
	{
	moveReady=true;
	rotationReady=true;
	fadeReady=true;
	scaleReady=true;
	theTransform=gameObject.transform;
	}

	public virtual bool AllFinished()
	{
		if(moveReady && rotationReady && fadeReady && scaleReady)
		return true;
		return false;
	}	
	
	
	/// <summary>
	/// Each frame runs move, scale, rotation, then fade. The arguments passed here are ignored,
	/// because the running branch reads only the stored fields.
	/// </summary>
	public virtual IEnumerator MyRoutine()
	{
	while(RoutineShouldContinue())
	{
	routineIsRunning=true;
	
	if(!moveReady)
	MoveFromTo(moveTo,moveFrom,moveDuration,movePingPong,moveLoop);
		if(!scaleReady)
		ScaleFromTo(theTransform,scaleTo,scaleFrom,scaleDuration,scalePingPong,scaleLoop,scaleEase);
		
		if(!rotationReady)
		RotateFromTo(theTransform,rotationTo,rotationFrom,rotationDuration);
		
		if(!fadeReady)
		FadeInOut(theMaterial,fadeTo,fadeFrom,fadeDuration);
		
        yield return null;
		
	}
	routineIsRunning=false;
    }
	
	//deactivating the object stops its routine; activating it again goes on with what was running
	public virtual void OnDisable()
	{
	// Without this reset, OnEnable would still see the flag set and would never restart the
	// stopped routine.
	routineIsRunning=false;
	}
	
	public virtual void OnEnable()
	{
	if(!routineIsRunning && RoutineShouldContinue())	StartCoroutine(MyRoutine());
	}
	
	public virtual bool RoutineShouldContinue()
	{
		if(moveReady && scaleReady && fadeReady && rotationReady)
		{
		return false;
		}
		return true;
	}
	
	
	/// <summary>
	/// A call made while a move is running does not restart it; it advances the current move by one
	/// more step.
	/// </summary>
	public virtual void MoveFromTo(Vector3 from, Vector3 to, float duration, bool pingpong, bool looP,int typeOf)
	{
	if(moveReady==true)
	{
	moveFrom=from;
	moveTo=to;
	// With a nonzero deltaTime, a duration of 0 gives an infinite rate, so the first step reaches
	// the end at once.
	moveDuration=1/duration;
	moveReady=false;
	movePingPong=pingpong;
	moveLoop=looP;
	moveTypeOf=typeOf;
	if(!routineIsRunning)	StartCoroutine(MyRoutine());
	}
	else
	{
	moveTime+=moveDuration*Time.deltaTime;
	
		if(moveTypeOf==1)
		{
		Vector3 bouncePosition=theTransform.position;
		bouncePosition.x=bounce(moveFrom.x,moveTo.x,moveTime);
		theTransform.position=bouncePosition;
		bouncePosition=theTransform.position;
		bouncePosition.y=bounce(moveFrom.y,moveTo.y,moveTime);
		theTransform.position=bouncePosition;
		}
		else
		theTransform.position=SNVector3LerpUnclamped(moveFrom,moveTo,moveTime);
		
	// At the end the position snaps to moveTo. With ping-pong alone, the ends swap and the flag
	// clears, so A to B is followed by one B to A, then the move stops. With loop alone, the move
	// restarts from the same moveFrom. With both set, it swings back and forth until
	// StopMoveFromTo is called.
	if(moveTime>=1)
	{
	theTransform.position=moveTo;
	
		if(!movePingPong && !moveLoop)
		moveReady=true;
		else
		if(movePingPong)
		{
		moveTo=moveFrom;
		moveFrom=theTransform.position;
			if(!moveLoop)
			movePingPong=false;
		}
		
	moveTime=0;
	}
	}
	}
	/// <summary>
	/// Starting through this overload always picks the linear path, but while running it honours
	/// the stored moveTypeOf, so MyRoutine can drive bounce moves through it.
	/// </summary>
	public virtual void MoveFromTo(Vector3 from, Vector3 to, float duration, bool pingpong, bool looP)
	{
	if(moveReady==true)
	{
	moveFrom=from;
	moveTo=to;
	moveDuration=1/duration;
	moveReady=false;
	movePingPong=pingpong;
	moveLoop=looP;
	moveTypeOf=0;
	if(!routineIsRunning)	StartCoroutine(MyRoutine());
	}
	else

	{
	moveTime+=moveDuration*Time.deltaTime;
	
		if(moveTypeOf==1)
		{
		Vector3 bouncePosition=theTransform.position;
		bouncePosition.x=bounce(moveFrom.x,moveTo.x,moveTime);
		theTransform.position=bouncePosition;
		bouncePosition=theTransform.position;
		bouncePosition.y=bounce(moveFrom.y,moveTo.y,moveTime);
		theTransform.position=bouncePosition;
		}
		else
		theTransform.position=SNVector3LerpUnclamped(moveFrom,moveTo,moveTime);
		
	if(moveTime>=1)
	{
	theTransform.position=moveTo;
	
		if(!movePingPong && !moveLoop)
		moveReady=true;
		else
		if(movePingPong)
		{
		moveTo=moveFrom;
		moveFrom=theTransform.position;
		
			if(!moveLoop)
			movePingPong=false;
		}
		
	moveTime=0;
	}
	}
	}

	public virtual void FadeInOut(Material thisMaterial, float from, float to, float duration)
	{
	if(fadeReady==true)
	{
	fadeFrom=from;
	fadeTo=to;
	fadeDuration=1/duration;
	fadeReady=false;
	theMaterial=thisMaterial;
	if(!routineIsRunning)	StartCoroutine(MyRoutine());
	}
	else
	{
	fadeTime+=fadeDuration*Time.deltaTime;
	Color fadeColor=theMaterial.color;
	fadeColor.a=SNLerpUnclamped(fadeFrom,fadeTo,fadeTime);
	theMaterial.color=fadeColor;
	if(fadeTime>=1)
	{
	fadeColor=theMaterial.color;
	fadeColor.a=fadeTo;
	theMaterial.color=fadeColor;
	fadeTime=0;
	fadeReady=true;
	}
	}
	}

	
	/// <summary>
	/// Replaces theTransform, which move and rotation also use, so scaling another transform
	/// redirects them as well; ping-pong and loop behave as in MoveFromTo.
	/// </summary>
	public virtual void ScaleFromTo(Transform thisTransform,Vector3 from, Vector3 to, float duration, bool pingpong, bool looP, string ease)
	{
	if(scaleReady==true)
	{
	scaleFrom=from;
	scaleTo=to;
	scaleDuration=1/duration;
	scaleReady=false;
	scalePingPong=pingpong;
	scaleLoop=looP;
	scaleEase=ease;
	theTransform=thisTransform;
	if(!routineIsRunning)	StartCoroutine(MyRoutine());
	}
	else
	{
	scaleTime+=scaleDuration*Time.deltaTime;
	theTransform.localScale=SNVector3LerpUnclamped(scaleFrom,scaleTo,scaleTime);
	if(scaleTime>=1)
	{
	theTransform.localScale=scaleTo;
	
		if(!scalePingPong && !scaleLoop)
		scaleReady=true;
		else
		if(scalePingPong)
		{
		scaleTo=scaleFrom;
		scaleFrom=theTransform.localScale;
		
		if(!scaleLoop)
		scalePingPong=false;
		}
	scaleTime=0;
	}
	}
	}
	
	/// <summary>
	/// Leaves the object where it is; if nothing else is running, MyRoutine exits at its next
	/// check.
	/// </summary>
	public virtual void StopMoveFromTo()
	{
	moveReady=true;
	moveTime=0;
	}	

    /// <summary>
    /// Also replaces the shared theTransform, and runs once with no ping-pong or loop.
    /// </summary>
    public virtual void RotateFromTo(Transform thisTransform,Quaternion from, Quaternion to, float duration)
	{
	if(rotationReady==true)
	{
	rotationFrom=from;
	rotationTo=to;
	rotationDuration=1/duration;
	rotationReady=false;
	theTransform=thisTransform;
	if(!routineIsRunning)	StartCoroutine(MyRoutine());
	}
	else
	{
	rotationTime+=rotationDuration*Time.deltaTime;
	theTransform.rotation=Quaternion.Lerp(rotationFrom,rotationTo,rotationTime);
	if(rotationTime>=1)
	{
	theTransform.rotation=rotationTo;
	rotationReady=true;
	rotationTime=0;
	}
	}
	}
	

	
	
	//////////////////////////	THIS IS MATH SECTION	////////////////////////////
	
	
	
	//////////	LERP FUNCTIONS	//////////
	
	public virtual float SNLerp(float from, float to, float howMuch)
	{
		// Clamped: below 0 returns from and above 1 returns to; e.g. (10, 20, 0.25) gives 12.5.
		if(howMuch>=0)
			if(howMuch>1.0F)
				return to;
			else return (to-from)*howMuch+from;
		else return from;
		
	}
	
		public virtual float SNLerpUnclamped(float from, float to, float howMuch)
	{
		return (1.0F-howMuch)*from+howMuch*to;
	}

		public virtual float SNInverseLerp(float from, float to, float howMuch)
	{
		// Clamps the result to 0–1 whichever end is larger; e.g. (10, 20, 15) gives 0.5 and (20,
		// 10, 25) gives 0.
		if(from<to)
			{
			
			if(howMuch<from) return 0;
			else
			if(howMuch>to) return 1;
			
			}                 else
			{
			if(howMuch<to) return 1;
			else
			if(howMuch>from) return 0;
			}
					
		return (howMuch-from)/(to-from);
	}

	public virtual float InverseLerpUnclamped(float from, float to, float howMuch)
	{
		return (howMuch-from)/(to-from);
	}

		public virtual float SNSmoothStep(float from, float to, float howMuch)
	{
		// Applies 3t²-2t³ to t after clamping; e.g. (0, 100, 0.25) gives 15.625.
		if(howMuch<0) return from;
		else if(howMuch>1) return to;
				howMuch=howMuch*howMuch*(3.0F-2.0F*howMuch);
		return (1.0F-howMuch)*from+howMuch*to;
	}
	
		public virtual float SNSmoothStepUnclamped(float from, float to, float howMuch)
	{
			howMuch=howMuch*howMuch*(3.0F-2.0F*howMuch);
		return (1.0F-howMuch)*from+howMuch*to;
	}
	
		public virtual float SNSuperLerp(float from, float to, float miN, float maX,float howMuch)
		{
		// Clamps howMuch into the range between miN and maX, in either order, then remaps it onto
		// from–to; e.g. (0, 100, 10, 20, 25) clamps to 20 and returns 100.
		if(miN<maX)
		{
			if(howMuch<miN) howMuch=miN;
			else if(howMuch>maX) howMuch=maX;
		}
		else
		{
		if(howMuch<maX) howMuch=maX;
		else if(howMuch>miN) howMuch=miN;
		
		}
	
	return (to-from)*((howMuch-miN)/(maX-miN))+from;
	
	}
	
		public virtual float SNSuperLerpUnclamped(float from, float to, float miN, float maX, float howMuch)
	{
	return (to-from)*((howMuch-miN)/(maX-miN))+from;
	
	}
	///////////	COLOR	LERP FUNCTIONS	/////////////
	public virtual Color SNRGBALerp(Color c1, Color c2, float howMuch)
	{
			// Every channel, alpha included, moves by the same weight; weights outside 0–1 return
			// an end color.
			if(howMuch>1.0F)
				return c2;
			else if(howMuch<0.0F)
				return c1;
			
	return new Color(	c1.r+(c2.r-c1.r)*howMuch,
						c1.g+(c2.g-c1.g)*howMuch,
						c1.b+(c2.b-c1.b)*howMuch,
						c1.a+(c2.a-c1.a)*howMuch);
	
	}
	
	//////////////	VECTOR3 LERP FUNCTIONS	///////////////
	public virtual Vector3 SNVector3Lerp(Vector3 v1, Vector3 v2, float howMuch)
	{

		if(howMuch>1.0F)
		return v2;
		else if(howMuch<0F)
		return v1;
		
	return new Vector3(v1.x+(v2.x-v1.x)*howMuch,
					   v1.y+(v2.y-v1.y)*howMuch,
					   v1.z+(v2.z-v1.z)*howMuch);
	}
	
	
		public virtual Vector3 SNVector3LerpUnclamped(Vector3 v1, Vector3 v2, float howMuch)
	{		
	return new Vector3(v1.x+(v2.x-v1.x)*howMuch,
					   v1.y+(v2.y-v1.y)*howMuch,
					   v1.z+(v2.z-v1.z)*howMuch);
	}
	
	public virtual Vector4 SNVector4Lerp(Vector4 v1, Vector4 v2, float howMuch)
	{
		if(howMuch>1.0F)
		return v2;
		else if(howMuch<0F)
		return v1;
		
	return new Vector4(v1.x+(v2.x-v1.x)*howMuch,
					   v1.y+(v2.y-v1.y)*howMuch,
					   v1.z+(v2.z-v1.z)*howMuch,
					   v1.w+(v2.w-v1.w)*howMuch);
	}
	
	public virtual Vector4 SNVector4LerpUnclamped(Vector4 v1, Vector4 v2, float howMuch)
	{
	return new Vector4(v1.x+(v2.x-v1.x)*howMuch,
					   v1.y+(v2.y-v1.y)*howMuch,
					   v1.z+(v2.z-v1.z)*howMuch,
					   v1.w+(v2.w-v1.w)*howMuch);
	}
	
	/////////////////////// EASE FUNCTIONS
	
	private float bounce(float start, float end, float value)
	{
	// Clamps t, then bends it with a decaying sine that overshoots before settling: t 0 gives 0, t
	// 1 gives 1, and t 0.5 gives about 1.05, so a move from 0 to 100 is near 105 at the midpoint.
	value=Mathf.Clamp01(value);
	 value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value) ));
	
	return start + (end - start) * value;
	}
}
