/*
 * A MonoBehaviour that drives one textured quad as a 2D sprite. It maps 2D position, layer and
 * scale onto the Transform, picks atlas tiles from SN_2dEngine by rewriting the mesh UVs, and
 * plays tile-frame animations along with move, rotate, fade and scale tweens. The starter methods
 * only fill state fields and launch MyRoutine, a single coroutine that steps every active effect
 * each frame with one shared delta time and ends once all of them are idle. Animations are ranked
 * by layer (idle 1, queue 2, direct or timed 3), and StopAnimation falls back to a queued
 * animation first, then to the idle one. A sprite can carry child sprites that follow its position
 * and layer by stored offsets, and an optional pivot object it is parented to for rotation. Awake
 * must run before anything else, since it caches the components and allocates the arrays the other
 * members write into.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class SN_2dSprite : MonoBehaviour
{
	private float initialTime;

	private float finalTime;

	/// <summary>
	/// Current 2D x; the position methods subtract 240 (and 160 for py) when writing the transform,
	/// so (240, 160) lands on the local origin.
	/// </summary>
	public float px;

	public float py;

	/// <summary>
	/// Current x scale after scalePercent is applied; Scale2D writes sx and sy to localScale x and
	/// z, with y fixed at 1.
	/// </summary>
	public float sx;

	public float sy;

	public float rot;

	/// <summary>
	/// Drawing layer; ChangeLayer sets world z to 100 minus this value, so higher layers sit at
	/// smaller z.
	/// </summary>
	public float layer2d;

	/// <summary>
	/// When true, RunAnimation returns without starting anything; tweens are unaffected.
	/// </summary>
	public bool staticSprite;

	public string myName;

	public bool pixelPrecision;

	/// <summary>
	/// Vector copy of (px, py), refreshed by every Position2D variant; child offsets and MoveTo
	/// read it.
	/// </summary>
	public Vector2 position2d;

	public Vector2 scale2d;

	public float rotation2d;

	public Transform physicBody;

	public Transform pivotPoint;

	private bool hasPivot;

	/// <summary>
	/// Offset of the pivot from the sprite's position at SetPivot time; Position2D adds it when
	/// placing the pivot.
	/// </summary>
	private Vector3 initialPosPivot;

	/// <summary>
	/// Sprite's local position under the pivot right after parenting; Position2D restores it on
	/// every call while a pivot is set.
	/// </summary>
	private Vector3 localPosPivot;

	private float pivotMagnitude;

	private float realRotation2d;

	/// <summary>
	/// Progress at which a move tween counts as arrived and snaps to its target; Awake sets 0.99
	/// and SetPrecision changes it. Rotate, fade and scale use a fixed 0.99 instead.
	/// </summary>
	private float precision;

	/// <summary>
	/// Each ready flag is true while its tween is idle; starters clear it and the tween step sets
	/// it again when finished.
	/// </summary>
	private bool moveReady;

	private bool fadeReady;

	private bool scaleReady;

	private bool rotateReady;

	/// <summary>
	/// Progress from 0 toward 1 along the current move leg, reset to 0 at each arrival.
	/// </summary>
	private float moveTime;

	private Vector2 moveFrom;

	private Vector2 moveTo;

	private Vector2 moveDelta;

	/// <summary>
	/// Reciprocal of the requested duration, i.e. progress per second; a duration of 2 gives 0.5.
	/// The other duration fields work the same way.
	/// </summary>
	private float moveDuration;

	private bool movePingPong;

	/// <summary>
	/// Extra legs left; decremented at each arrival, and the tween finishes only when it is 0, so a
	/// negative value keeps it going until stopped.
	/// </summary>
	private int moveLoopCycles;

	private int moveEase;

	/// <summary>
	/// Start delay in seconds; TweenMove counts it down before any progress accrues.
	/// </summary>
	private float moveTimer;

	private bool noTween;

	private float fadeTime;

	private float fadeFrom;

	private float fadeTo;

	private float fadeDelta;

	private float fadeDuration;

	private float fadeTimer;

	private float scaleTime;

	private Vector2 scaleFrom;

	private Vector2 scaleTo;

	private Vector2 scaleDelta;

	private float scaleDuration;

	private bool scalePingPong;

	private float scaleTimer;

	private int scaleLoopCycles;

	private float rotateTime;

	private float rotateFrom;

	private float rotateTo;

	private float rotateDelta;

	private float rotateDuration;

	private bool rotatePingPong;

	private float rotateTimer;

	private int rotateLoopCycles;

	/// <summary>
	/// Ease codes compared against moveEase; Awake sets them to 0 (none), 1 (in) and 2 (out).
	/// </summary>
	private int noEase;

	private int easeOut;

	private int easeIn;

	private bool flipY;

	private bool flipX;

	/// <summary>
	/// Multiplier Scale2D applies to every scale it writes; Awake sets (1, 1).
	/// </summary>
	private Vector2 scalePercent;

	private int animLoopCounter;

	private int animLoopCycles;

	/// <summary>
	/// Reciprocal of the fps argument; animTime grows by this per second, so one pass through the
	/// frames lasts fps seconds.
	/// </summary>
	private float animFPS;

	private float animTime;

	private int animStart;

	private float animTimer;

	private int animCurrent;

	private int animEnd;

	/// <summary>
	/// Priority requested by the caller about to invoke RunAnimation; consumed there and reset to
	/// 0.
	/// </summary>
	private int animLayer;

	private float animDelta;

	private bool shouldStop;

	private int animLenght;

	private bool animationRunning;

	/// <summary>
	/// Added to every tile index passed to SetTile(int) and SetTile(string), shifting all frame
	/// numbers; with 8 here, SetTile(2) shows tile 10.
	/// </summary>
	public int animationStartingFrom;

	/// <summary>
	/// Priority of the animation playing now, 0 when none; a new request must be forced or rank
	/// higher to replace it.
	/// </summary>
	private int currentAnimLayer;

	private bool animQueue;

	private int animQLoopCycles;

	private float animQFPS;

	private int animQStart;

	private int animQEnd;

	private int animTLoopCycles;

	private float animTFPS;

	private int animTStart;

	private int animTEnd;

	/// <summary>
	/// Whether the pending timed animation came from an explicit frame array (defAnimTimer) rather
	/// than a start/end range.
	/// </summary>
	private bool animTDefined;

	private bool animTRunning;

	private int[] defAnimTimer;

	private int defAnimTimerLength;

	/// <summary>
	/// Frame list of the animation being played, indexed by FrameAnimation; Awake sizes all four
	/// frame buffers at 10 entries.
	/// </summary>
	private int[] defAnim;

	private int defAnimLength;

	private int[] defAnimIdle;

	private int defAnimIdleLength;

	private int[] defAnimQueue;

	private int defAnimQueueLength;

	/// <summary>
	/// Shared loop counter of the array helpers, also their return value.
	/// </summary>
	private int defIntCounter;

	private bool animIDLE;

	private int animIDLELoopCycles;

	private float animIDLEFPS;

	private int animIDLEStart;

	private int animIDLEEnd;

	/// <summary>
	/// Keeps starters from launching a second MyRoutine; set inside its loop and cleared when it
	/// exits.
	/// </summary>
	private bool routineIsRunning;

	public int myAtlas;

	/// <summary>
	/// Pixel rect of the current atlas tile; CalculateUVs normalizes it in place.
	/// </summary>
	private Rect thisRect;

	public bool usesAtlas;

	public float textureWidth;

	public float textureHeight;

	private Vector2[] myUVS;

	public int currentTile;

	/// <summary>
	/// Offset of the current tile, supplied by the engine and added to the position so tiles of
	/// different sizes line up; SetTile removes the old one before adding the new.
	/// </summary>
	public Vector2 currentOffSet;

	/// <summary>
	/// Extra offset added on top of px, py and currentOffSet in every position write.
	/// </summary>
	public Vector2 worldOffSet;

	private Mesh spriteMesh;

	/// <summary>
	/// Time.deltaTime captured once per MyRoutine tick, so all tweens and the animation step
	/// advance by the same amount.
	/// </summary>
	private float thisDeltaTime;

	public Transform myTransform;

	public GameObject myGameObject;

	public Camera referenceCamera;

	public Renderer myRenderer;

	private Vector3 lastPosition3d;

	/// <summary>
	/// Child slots, null meaning free; sized by SetChildrenMax, 3 after Awake.
	/// </summary>
	public SN_2dSprite[] myChildSprites;

	/// <summary>
	/// Per slot, parent position minus child position, used to place the child when the parent
	/// moves.
	/// </summary>
	private Vector2[] myChildPos;

	/// <summary>
	/// Per slot, parent layer minus child layer.
	/// </summary>
	private float[] myChildLayer;

	private bool hasChildSprite;

	private bool hasParent;

	private SN_2dSprite parentSprite;

	/// <summary>
	/// This sprite's slot index in its parent, passed back to the parent's LookUpChild.
	/// </summary>
	private int parentId;

	public bool hidden;

	/// <summary>
	/// Caches the transform, game object, renderer and mesh, allocates the child slots and the four
	/// frame buffers, marks every tween idle and sets the ease codes, scale percent and move
	/// precision that the rest of the class relies on.
	/// </summary>
	public virtual void Awake()
	{
		Camera main = Camera.main;
		myTransform = transform;
		myGameObject = gameObject;
		myRenderer = myGameObject.renderer;
		myName = myGameObject.name;
		SetChildrenMax(3);
		defAnim = new int[10];
		defAnimIdle = new int[10];
		defAnimQueue = new int[10];
		defAnimTimer = new int[10];
		myUVS = new Vector2[4];
		// Unity's MeshFilter.mesh gives this object its own mesh instance, so the UVs written by
		// CalculateUVs change only this sprite.
		MeshFilter meshFilter = (MeshFilter)myGameObject.GetComponent(typeof(MeshFilter));
		spriteMesh = meshFilter.mesh;
		moveReady = true;
		rotateReady = true;
		fadeReady = true;
		scaleReady = true;
		staticSprite = false;
		noEase = 0;
		easeIn = 1;
		easeOut = 2;
		moveEase = noEase;
		lastPosition3d = myTransform.position;
		scalePercent = new Vector2(1f, 1f);
		// The stored rotation starts from the transform's current x angle.
		realRotation2d = myTransform.eulerAngles.x;
		precision = 0.99f;
	}

	public virtual void RenameSprite(string thisName)
	{
		myGameObject.name = thisName;
		myName = thisName;
	}

	/// <summary>
	/// Creates a new GameObject named Pivot at the sprite position plus v and parents the sprite to
	/// it, so Rotate2D turns the pivot and the sprite swings around that point. localPosPivot is
	/// read after parenting so Position2D can keep the sprite at the same spot under the pivot.
	/// Each call creates another pivot object.
	/// </summary>
	public virtual void SetPivot(Vector3 v)
	{
		initialPosPivot = v;
		hasPivot = true;
		pivotPoint = new GameObject("Pivot").transform;
		pivotPoint.position = myTransform.position + initialPosPivot;
		myTransform.parent = pivotPoint;
		localPosPivot = myTransform.localPosition;
	}

	public virtual void PixelPrecision(bool t)
	{
		pixelPrecision = t;
	}

	/// <summary>
	/// Unparents the sprite from the pivot, so it stops following the pivot's moves and rotation;
	/// RotationPivot reattaches it.
	/// </summary>
	public virtual void PositionPivot()
	{
		pivotPoint.DetachChildren();
	}

	public virtual void RotationPivot()
	{
		myTransform.parent = pivotPoint;
	}

	/// <summary>
	/// Clears hasPivot so Position2D and Rotate2D act on the sprite itself again, and moves the
	/// pivot to its parent's origin; the sprite is not unparented here.
	/// </summary>
	public virtual void ResetPivot(Vector3 v)
	{
		hasPivot = false;
		pivotPoint.localPosition = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Asks the engine to switch this sprite to atlas i, then shows tile e of it;
	/// animationStartingFrom is still added to e.
	/// </summary>
	public virtual void ChangeAtlas(int i, int e)
	{
		SN_2dEngine.instance.ChangeSpriteAtlas(this, i);
		SetTile(e);
	}

	/// <summary>
	/// Only disables the renderer; tweens and animations keep running.
	/// </summary>
	public virtual void Hide2D()
	{
		myRenderer.enabled = false;
		hidden = true;
	}

	public virtual void Show2D()
	{
		myRenderer.enabled = true;
		hidden = false;
	}

	/// <summary>
	/// Placement used when a parent moves this sprite: the same mapping as Position2D without a
	/// pivot, but it ignores any pivot and does not call the parent's LookUpChild, so the stored
	/// offset is not rewritten by the move that caused it. It still passes the move on to its own
	/// children.
	/// </summary>
	public virtual void ParentPosition2D(float vx, float vy)
	{
		px = vx;
		py = vy;
		position2d = new Vector2(px, py);
		Vector3 localPosition = myTransform.localPosition;
		// x = px + tile offset + world offset - 240; px 300 with zero offsets gives local x 60.
		localPosition.x = px + currentOffSet.x + worldOffSet.x - 240f;
		myTransform.localPosition = localPosition;
		localPosition = myTransform.localPosition;
		localPosition.y = py + currentOffSet.y + worldOffSet.y - 160f;
		myTransform.localPosition = localPosition;
		// Re-applies the layer so this sprite's children get their layers refreshed along with
		// their positions.
		ChangeLayer(layer2d);
		if (hasChildSprite)
		{
			// Child positions are passed as ints, so fractional parts of the parent position are
			// dropped; 100.7 becomes 100.
			UpdateChildPos((int)vx, (int)vy);
		}
	}

	/// <summary>
	/// Re-applies the current px and py without changing them, e.g. after an offset changed.
	/// </summary>
	public virtual void ParentPosition2D()
	{
		position2d = new Vector2(px, py);
		Vector3 localPosition = myTransform.localPosition;
		localPosition.x = px + currentOffSet.x + worldOffSet.x - 240f;
		myTransform.localPosition = localPosition;
		localPosition = myTransform.localPosition;
		localPosition.y = py + currentOffSet.y + worldOffSet.y - 160f;
		myTransform.localPosition = localPosition;
		ChangeLayer(layer2d);
		if (hasChildSprite)
		{
			UpdateChildPos((int)px, (int)py);
		}
	}

	public virtual void ParentPosition2D(Vector2 v)
	{
		px = v.x;
		py = v.y;
		position2d = new Vector2(px, py);
		Vector3 localPosition = myTransform.localPosition;
		localPosition.x = px + currentOffSet.x + worldOffSet.x - 240f;
		myTransform.localPosition = localPosition;
		localPosition = myTransform.localPosition;
		localPosition.y = py + currentOffSet.y + worldOffSet.y - 160f;
		myTransform.localPosition = localPosition;
		ChangeLayer(layer2d);
		if (hasChildSprite)
		{
			UpdateChildPos((int)v.x, (int)v.y);
		}
	}

	/// <summary>
	/// Main placement: stores the 2D position, maps it into the transform (through the pivot when
	/// one is set), refreshes the layer, moves the children and, if this sprite is a child, has the
	/// parent re-record the offset so a direct move of a child persists.
	/// </summary>
	public virtual void Position2D(float vx, float vy)
	{
		px = vx;
		py = vy;
		position2d = new Vector2(px, py);
		if (hasPivot)
		{
			// With a pivot, the pivot itself goes to the 2D position plus the pivot offset, and
			// the sprite is held at its recorded local position under it plus the tile and world
			// offsets.
			Vector3 pivotPosition = pivotPoint.localPosition;
			pivotPosition.x = px + initialPosPivot.x - 240f;
			pivotPoint.localPosition = pivotPosition;
			pivotPosition = pivotPoint.localPosition;
			pivotPosition.y = py + initialPosPivot.y - 160f;
			pivotPoint.localPosition = pivotPosition;
			Vector3 localPosition = myTransform.localPosition;
			localPosition.x = localPosPivot.x + currentOffSet.x + worldOffSet.x;
			myTransform.localPosition = localPosition;
			localPosition = myTransform.localPosition;
			localPosition.y = localPosPivot.y + currentOffSet.y + worldOffSet.y;
			myTransform.localPosition = localPosition;
		}
		else
		{
			Vector3 localPosition = myTransform.localPosition;
			localPosition.x = px + currentOffSet.x + worldOffSet.x - 240f;
			myTransform.localPosition = localPosition;
			localPosition = myTransform.localPosition;
			localPosition.y = py + currentOffSet.y + worldOffSet.y - 160f;
			myTransform.localPosition = localPosition;
		}
		ChangeLayer(layer2d);
		if (hasChildSprite)
		{
			UpdateChildPos((int)vx, (int)vy);
		}
		// The parent stores the new difference, so its later moves keep this child where it was
		// put.
		if (hasParent)
		{
			parentSprite.LookUpChild(parentId);
		}
	}

	/// <summary>
	/// Re-applies px and py, e.g. after they were written directly.
	/// </summary>
	public virtual void Position2D()
	{
		position2d = new Vector2(px, py);
		if (hasPivot)
		{
			Vector3 pivotPosition = pivotPoint.localPosition;
			pivotPosition.x = px + initialPosPivot.x - 240f;
			pivotPoint.localPosition = pivotPosition;
			pivotPosition = pivotPoint.localPosition;
			pivotPosition.y = py + initialPosPivot.y - 160f;
			pivotPoint.localPosition = pivotPosition;
			Vector3 localPosition = myTransform.localPosition;
			localPosition.x = localPosPivot.x + currentOffSet.x + worldOffSet.x;
			myTransform.localPosition = localPosition;
			localPosition = myTransform.localPosition;
			localPosition.y = localPosPivot.y + currentOffSet.y + worldOffSet.y;
			myTransform.localPosition = localPosition;
		}
		else
		{
			Vector3 localPosition = myTransform.localPosition;
			localPosition.x = px + currentOffSet.x + worldOffSet.x - 240f;
			myTransform.localPosition = localPosition;
			localPosition = myTransform.localPosition;
			localPosition.y = py + currentOffSet.y + worldOffSet.y - 160f;
			myTransform.localPosition = localPosition;
		}
		ChangeLayer(layer2d);
		if (hasChildSprite)
		{
			UpdateChildPos((int)px, (int)py);
		}
		if (hasParent)
		{
			parentSprite.LookUpChild(parentId);
		}
	}

	public virtual void Position2D(Vector2 v)
	{
		px = v.x;
		py = v.y;
		position2d = new Vector2(px, py);
		if (hasPivot)
		{
			Vector3 pivotPosition = pivotPoint.localPosition;
			pivotPosition.x = px + initialPosPivot.x - 240f;
			pivotPoint.localPosition = pivotPosition;
			pivotPosition = pivotPoint.localPosition;
			pivotPosition.y = py + initialPosPivot.y - 160f;
			pivotPoint.localPosition = pivotPosition;
			Vector3 localPosition = myTransform.localPosition;
			localPosition.x = localPosPivot.x + currentOffSet.x + worldOffSet.x;
			myTransform.localPosition = localPosition;
			localPosition = myTransform.localPosition;
			localPosition.y = localPosPivot.y + currentOffSet.y + worldOffSet.y;
			myTransform.localPosition = localPosition;
		}
		else
		{
			Vector3 localPosition = myTransform.localPosition;
			localPosition.x = px + currentOffSet.x + worldOffSet.x - 240f;
			myTransform.localPosition = localPosition;
			localPosition = myTransform.localPosition;
			localPosition.y = py + currentOffSet.y + worldOffSet.y - 160f;
			myTransform.localPosition = localPosition;
		}
		ChangeLayer(layer2d);
		if (hasChildSprite)
		{
			UpdateChildPos((int)v.x, (int)v.y);
		}
		if (hasParent)
		{
			parentSprite.LookUpChild(parentId);
		}
	}

	/// <summary>
	/// Derives worldOffSet from the transform's world x and y by taking off px and py, the tile
	/// offset and the previous worldOffSet, and adding back the 240 and 160 shift.
	/// </summary>
	public virtual void RecalculatePosition2D()
	{
		worldOffSet.x = myTransform.position.x - currentOffSet.x - worldOffSet.x + 240f - px;
		worldOffSet.y = myTransform.position.y - currentOffSet.y - worldOffSet.y + 160f - py;
	}

	/// <summary>
	/// SetTile passes the tile's pixel width and height, so a 32 by 16 tile with scalePercent (1,
	/// 1) gets localScale (32, 1, 16); the quad's width and height run along local x and z.
	/// </summary>
	public virtual void Scale2D(float vx, float vy)
	{
		sx = vx * scalePercent.x;
		sy = vy * scalePercent.y;
		scale2d = new Vector2(sx, sy);
		myTransform.localScale = new Vector3(sx, 1f, sy);
	}

	/// <summary>
	/// Multiplies the current sx and sy by scalePercent again, so calls compound: a percent of 0.5
	/// applied twice leaves a quarter of the original.
	/// </summary>
	public virtual void Scale2D()
	{
		sx *= scalePercent.x;
		sy *= scalePercent.y;
		scale2d = new Vector2(sx, sy);
		myTransform.localScale = new Vector3(sx, 1f, sy);
	}

	/// <summary>
	/// With a pivot, rotates the pivot about z by -f, which carries the sprite around the pivot
	/// point; without one, sets the sprite's own Euler angles to (90 + f, 90, 270). realRotation2d
	/// records f or f + 90 to match.
	/// </summary>
	public virtual void Rotate2D(float f)
	{
		if (hasPivot)
		{
			rotation2d = f;
			pivotPoint.localEulerAngles = new Vector3(0f, 0f, 0f - f);
			realRotation2d = f;
		}
		else
		{
			rotation2d = f;
			myTransform.localEulerAngles = new Vector3(90f + f, 90f, 270f);
			realRotation2d = f + 90f;
		}
	}

	/// <summary>
	/// Children are updated from the new layer first, then world z becomes 100 - l (layer 10 gives
	/// z 90); x and y stay as they are.
	/// </summary>
	public virtual void ChangeLayer(float l)
	{
		if (hasChildSprite)
		{
			UpdateChildLayers(l);
		}
		layer2d = l;
		Vector3 position = myTransform.position;
		position.z = 100f - l;
		myTransform.position = position;
	}

	/// <summary>
	/// Starts MyRoutine if it is not running, then leaves staticSprite true, so afterwards
	/// RunAnimation ignores new animation requests until staticSprite is cleared.
	/// </summary>
	public virtual void ForcedRoutine(float thisDelta)
	{
		staticSprite = false;
		if (!routineIsRunning)
		{
			StartCoroutine_Auto(MyRoutine());
		}
		staticSprite = true;
	}

	/// <summary>
	/// Called by the parent's SetChildSprite; i is the slot there, which Position2D passes back to
	/// report moves.
	/// </summary>
	public virtual void SetParent(SN_2dSprite s, int i)
	{
		hasParent = true;
		parentSprite = s;
		parentId = i;
	}

	/// <summary>
	/// Per-sprite update loop: each frame it captures delta time, handles the timed-animation
	/// countdown and frame stepping, then steps whichever of move, rotate, fade and scale are
	/// active, in that order, and yields. It ends when RoutineShouldContinue reports nothing left,
	/// clearing routineIsRunning so the next starter launches a fresh loop.
	/// </summary>
	public virtual IEnumerator MyRoutine()
	{
		while (RoutineShouldContinue())
		{
			// Unity runs a started coroutine up to its first yield right away, so this flag is
			// already set when the starter returns.
			routineIsRunning = true;
			thisDeltaTime = Time.deltaTime;
			if (animationRunning || animTRunning)
			{
				// A pending timed animation counts its delay down first; once it reaches zero or
				// below, its frames are loaded into defAnim and it starts forced at layer 3.
				if (!(animTimer <= 0f) && animTRunning)
				{
					animTimer -= thisDeltaTime;
				}
				else if (animTRunning)
				{
					animTRunning = false;
					if (animTDefined)
					{
						// An explicit frame list uses the length saved when it was stored, since
						// defAnimTimer is a fixed-size buffer.
						defAnimLength = InstantiateArrayAs(defAnimTimer, defAnim, defAnimTimerLength);
					}
					else
					{
						defAnimLength = DefineAnimationArray(defAnim, animTStart, animTEnd);
					}
					animLayer = 3;
					RunAnimation(defAnim, defAnimLength, animTFPS, animTLoopCycles, true);
				}
				FrameAnimation();
			}
			if (!moveReady)
			{
				TweenMove();
			}
			if (!rotateReady)
			{
				TweenRotate();
			}
			if (!fadeReady)
			{
				TweenFade();
			}
			if (!scaleReady)
			{
				TweenScale();
			}
			yield return null;
		}
		routineIsRunning = false;
	}

	/// <summary>
	/// True while any tween is active, or an animation plays or waits on its timer.
	/// </summary>
	public virtual bool RoutineShouldContinue()
	{
		bool result;
		if (moveReady && fadeReady && scaleReady && rotateReady && !animationRunning && !animTRunning)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	public virtual void SetPrecision(float f)
	{
		precision = f;
	}

	public virtual void MakeStatic()
	{
		staticSprite = true;
	}

	public virtual void SetPhysicBody(Transform body)
	{
		physicBody = body;
	}

	/// <summary>
	/// Re-records slot i's position and layer differences from the current values of this parent
	/// and that child.
	/// </summary>
	public virtual void LookUpChild(int i)
	{
		myChildPos[i] = position2d - myChildSprites[i].position2d;
		myChildLayer[i] = layer2d - myChildSprites[i].layer2d;
	}

	/// <summary>
	/// Puts the sprite in the first free slot, records its offsets from the current positions and
	/// layers, and links it back to this parent. If every slot is taken, the call does nothing. The
	/// offsets are fixed at this moment, so both sprites should already be placed.
	/// </summary>
	public virtual void SetChildSprite(SN_2dSprite thisSprite)
	{
		for (int i = 0; i < myChildSprites.Length; i++)
		{
			if (myChildSprites[i] == null)
			{
				myChildSprites[i] = thisSprite;
				hasChildSprite = true;
				myChildPos[i] = position2d - thisSprite.position2d;
				myChildLayer[i] = layer2d - thisSprite.layer2d;
				thisSprite.SetParent(this, i);
				// Setting i past the end exits the loop once the first free slot is filled.
				i = myChildSprites.Length + 1;
			}
		}
	}

	/// <summary>
	/// Replaces the slot arrays, so children already linked are dropped from this parent's slots;
	/// Awake calls it with 3.
	/// </summary>
	public virtual void SetChildrenMax(int i)
	{
		myChildSprites = new SN_2dSprite[i];
		myChildPos = new Vector2[i];
		myChildLayer = new float[i];
	}

	/// <summary>
	/// Moves each child to the given parent position minus its stored offset: a parent at (200, 50)
	/// with offset (10, 0) puts the child at (190, 50). ParentPosition2D carries the move down to
	/// further levels.
	/// </summary>
	public virtual void UpdateChildPos(int vx, int vy)
	{
		if (!hasChildSprite)
		{
			return;
		}
		for (int i = 0; i < myChildSprites.Length; i++)
		{
			if (myChildSprites[i] != null)
			{
				myChildSprites[i].ParentPosition2D(new Vector2((float)vx, (float)vy) - myChildPos[i]);
			}
		}
	}

	/// <summary>
	/// Each child's layer becomes l minus its stored difference; with a difference of 2, a parent
	/// moved to layer 8 puts the child at 6.
	/// </summary>
	public virtual void UpdateChildLayers(float l)
	{
		if (!hasChildSprite)
		{
			return;
		}
		for (int i = 0; i < myChildSprites.Length; i++)
		{
			if (myChildSprites[i] != null)
			{
				myChildSprites[i].ChangeLayer(l - myChildLayer[i]);
			}
		}
	}

	/// <summary>
	/// Turns propagation of position and layer changes to children on or off without touching the
	/// slots.
	/// </summary>
	public virtual void EnableChildSprite()
	{
		hasChildSprite = true;
	}

	public virtual void DisableChildSprite()
	{
		hasChildSprite = false;
	}

	/// <summary>
	/// Frees slot i and stops the child reporting its moves back; hasChildSprite is left as it is,
	/// and the loops skip null slots.
	/// </summary>
	public virtual void RemoveChildSprite(int i)
	{
		myChildSprites[i].hasParent = false;
		myChildSprites[i] = null;
	}

	/// <summary>
	/// Tweens the material alpha from from to to over duration seconds, once, with no loop or
	/// ping-pong; ignored while a fade runs unless forcePlay is set.
	/// </summary>
	public virtual void FadeFromTo(float from, float to, float duration, bool forcePlay)
	{
		if (fadeReady || forcePlay)
		{
			fadeTimer = 0f;
			fadeFrom = from;
			fadeTo = to;
			fadeDelta = from;
			// Stored as a rate: a duration of 0.5 gives 2 progress units per second.
			fadeDuration = 1f / duration;
			fadeReady = false;
			fadeTime = 0f;
			if (!routineIsRunning)
			{
				StartCoroutine_Auto(MyRoutine());
			}
		}
	}

	/// <summary>
	/// Single pass from from to to; the scale values are multiplied by scalePercent as they are
	/// applied.
	/// </summary>
	public virtual void ScaleFromTo(Vector2 from, Vector2 to, float duration, bool forcePlay)
	{
		if (scaleReady || forcePlay)
		{
			scaleLoopCycles = 0;
			scaleTimer = 0f;
			scaleFrom = from;
			scaleTo = to;
			scaleDelta = from;
			scaleDuration = 1f / duration;
			scalePingPong = false;
			scaleReady = false;
			scaleTime = 0f;
			if (!routineIsRunning)
			{
				StartCoroutine_Auto(MyRoutine());
			}
		}
	}

	/// <summary>
	/// loopCycles extra passes, or with pingPong a back-and-forth; TweenScale counts them by the
	/// same rules as TweenMove.
	/// </summary>
	public virtual void ScaleFromTo(Vector2 from, Vector2 to, float duration, int loopCycles, bool pingPong, bool forcePlay)
	{
		if (scaleReady || forcePlay)
		{
			scaleLoopCycles = loopCycles;
			scaleTimer = 0f;
			scaleFrom = from;
			scaleTo = to;
			scaleDelta = from;
			scalePingPong = pingPong;
			scaleDuration = 1f / duration;
			scaleReady = false;
			scaleTime = 0f;
			if (!routineIsRunning)
			{
				StartCoroutine_Auto(MyRoutine());
			}
		}
	}

	public virtual void ScaleFromTo(Vector2 from, Vector2 to, float duration, bool pingPong, bool forcePlay)
	{
		if (scaleReady || forcePlay)
		{
			scaleLoopCycles = 0;
			scaleTimer = 0f;
			scaleFrom = from;
			scaleTo = to;
			scaleDelta = from;
			scalePingPong = pingPong;
			scaleDuration = 1f / duration;
			scaleReady = false;
			scaleTime = 0f;
			if (!routineIsRunning)
			{
				StartCoroutine_Auto(MyRoutine());
			}
		}
	}

	/// <summary>
	/// Same as the eased MoveFromTo plus a start delay of timer seconds, during which the sprite
	/// stays where it is.
	/// </summary>
	public virtual void TimedMoveFromTo(Vector2 from, Vector2 to, float duration, int looP, bool pingpong, bool forcePlay, int ease, float timer)
	{
		if (moveReady || forcePlay)
		{
			moveTimer = timer;
			moveFrom = from;
			moveTo = to;
			moveDelta = position2d;
			moveReady = false;
			movePingPong = pingpong;
			moveTime = 0f;
			moveEase = ease;
			moveDuration = 1f / duration;
			moveLoopCycles = looP;
			if (!routineIsRunning)
			{
				StartCoroutine_Auto(MyRoutine());
			}
		}
	}

	public virtual void MoveFromTo(Vector2 from, Vector2 to, float duration, int looP, bool pingpong, bool forcePlay, int ease)
	{
		if (moveReady || forcePlay)
		{
			moveTimer = 0f;
			moveFrom = from;
			moveTo = to;
			moveDelta = position2d;
			moveReady = false;
			movePingPong = pingpong;
			moveTime = 0f;
			moveEase = ease;
			moveDuration = 1f / duration;
			moveLoopCycles = looP;
			if (!routineIsRunning)
			{
				StartCoroutine_Auto(MyRoutine());
			}
		}
	}

	/// <summary>
	/// Angles in degrees handed to Rotate2D; looping and ping-pong follow the same rules as
	/// TweenMove.
	/// </summary>
	public virtual void RotateFromTo(float from, float to, float duration, int looP, bool pingpong, bool forcePlay)
	{
		if (rotateReady || forcePlay)
		{
			rotateTimer = 0f;
			rotateFrom = from;
			rotateTo = to;
			rotateDelta = rotateFrom;
			rotateReady = false;
			rotatePingPong = pingpong;
			rotateTime = 0f;
			rotateDuration = 1f / duration;
			rotateLoopCycles = looP;
			if (!routineIsRunning)
			{
				StartCoroutine_Auto(MyRoutine());
			}
		}
	}

	public virtual void MoveFromTo(Vector2 from, Vector2 to, float duration, int looP, bool pingpong, bool forcePlay)
	{
		if (moveReady || forcePlay)
		{
			moveTimer = 0f;
			moveFrom = from;
			moveTo = to;
			moveDelta = position2d;
			moveDuration = 1f / duration;
			moveReady = false;
			movePingPong = pingpong;
			moveTime = 0f;
			moveEase = noEase;
			moveLoopCycles = looP;
			if (!routineIsRunning)
			{
				StartCoroutine_Auto(MyRoutine());
			}
		}
	}

	/// <summary>
	/// Plain single-pass linear move; with no forcePlay it cannot interrupt a running move.
	/// </summary>
	public virtual void MoveFromTo(Vector2 from, Vector2 to, float duration)
	{
		if (moveReady)
		{
			moveTimer = 0f;
			moveFrom = from;
			moveTo = to;
			moveDelta = position2d;
			moveDuration = 1f / duration;
			moveReady = false;
			movePingPong = false;
			moveTime = 0f;
			moveEase = noEase;
			moveLoopCycles = 0;
			if (!routineIsRunning)
			{
				StartCoroutine_Auto(MyRoutine());
			}
		}
	}

	/// <summary>
	/// Starts from the current position2d, with no easing.
	/// </summary>
	public virtual void MoveTo(Vector2 to, float duration, int looP, bool pingpong, bool forcePlay)
	{
		MoveFromTo(position2d, to, duration, looP, pingpong, forcePlay);
	}

	/// <summary>
	/// True once the move has finished or been stopped.
	/// </summary>
	public virtual bool TweenMoveEnded()
	{
		return moveReady;
	}

	public virtual bool TweenFadeEnded()
	{
		return fadeReady;
	}

	/// <summary>
	/// One frame of the move tween: waits out moveTimer, advances progress by rate times delta
	/// (eased or not), places the sprite at the interpolated point and, at the precision threshold,
	/// snaps to the target and decides whether to finish, turn around or loop.
	/// </summary>
	public virtual void TweenMove()
	{
		if (!moveReady)
		{
			if (!(moveTimer > 0f))
			{
				if (moveEase == easeOut)
				{
					// Ease out scales each step by the remaining distance (1 - moveTime), so the
					// sprite slows toward the end; at moveTime 0.5 the steps are half the linear
					// size.
					moveTime += moveDuration * thisDeltaTime * (1f - moveTime);
				}
				else if (moveEase == easeIn)
				{
					// Ease in scales steps by progress so far; the 0.01 floor is needed because at
					// moveTime 0 the product is 0 and progress would never start.
					moveTime += Mathf.Max(0.01f, moveDuration * thisDeltaTime * moveTime);
				}
				else
				{
					// Linear: a duration of 2 gives a rate of 0.5, about 0.0083 per frame at 60
					// fps, so the 0.99 threshold is reached after about 119 frames.
					moveTime += moveDuration * thisDeltaTime;
				}
				if (moveTime == 0f)
				{
					initialTime = Time.realtimeSinceStartup;
				}
				moveDelta = LinearVectorLerp(moveFrom, moveTo, moveTime);
				Position2D(moveDelta.x, moveDelta.y);
				// On arrival the exact target is applied to cover the last fraction.
				if (!(moveTime < precision))
				{
					Position2D(moveTo.x, moveTo.y);
					// Without ping-pong and with no loops left, the move is finished. With
					// ping-pong the ends are swapped, and when the count reaches 0 ping-pong is
					// switched off, so the sprite runs back once more and stops; loopCycles 0 with
					// pingpong is one round trip. Without ping-pong a non-zero count is
					// decremented and the same leg restarts from moveFrom, so loopCycles 1 gives
					// two passes.
					if (!movePingPong && moveLoopCycles == 0)
					{
						moveReady = true;
					}
					else if (movePingPong)
					{
						moveDelta = moveTo;
						moveTo = moveFrom;
						moveFrom = moveDelta;
						if (moveLoopCycles == 0)
						{
							movePingPong = false;
						}
						else
						{
							moveLoopCycles--;
						}
					}
					else
					{
						moveLoopCycles--;
					}
					// Each new leg starts from zero progress.
					moveTime = 0f;
				}
			}
			else
			{
				moveTimer -= thisDeltaTime;
			}
		}
	}

	/// <summary>
	/// One frame of the fade: advances progress, writes the interpolated alpha into the material
	/// color and, once progress reaches 0.99, writes the exact target alpha and marks the fade
	/// done.
	/// </summary>
	public virtual void TweenFade()
	{
		if (!fadeReady && !(fadeTimer > 0f))
		{
			fadeTime += fadeDuration * thisDeltaTime;
			fadeDelta = LinearFloatLerp(fadeFrom, fadeTo, fadeTime);
			Color color = myRenderer.material.color;
			color.a = fadeDelta;
			myRenderer.material.color = color;
			if (!(fadeTime < 0.99f))
			{
				fadeDelta = fadeTo;
				color = myRenderer.material.color;
				color.a = fadeDelta;
				myRenderer.material.color = color;
				fadeReady = true;
			}
			else
			{
				fadeTimer -= thisDeltaTime;
			}
		}
	}

	/// <summary>
	/// Follows the same progress, arrival and loop rules as TweenMove, without easing, applying the
	/// interpolated x and y through Scale2D.
	/// </summary>
	public virtual void TweenScale()
	{
		if (!scaleReady && !(scaleTimer > 0f))
		{
			scaleTime += scaleDuration * thisDeltaTime;
			scaleDelta = LinearVectorLerp(scaleFrom, scaleTo, scaleTime);
			Scale2D(LinearFloatLerp(scaleFrom.x, scaleTo.x, scaleTime), LinearFloatLerp(scaleFrom.y, scaleTo.y, scaleTime));
			if (!(scaleTime < 0.99f))
			{
				scaleDelta = scaleTo;
				Scale2D(scaleTo.x, scaleTo.y);
				if (!scalePingPong && scaleLoopCycles == 0)
				{
					scaleReady = true;
				}
				else if (scalePingPong)
				{
					scaleDelta = scaleTo;
					scaleTo = scaleFrom;
					scaleFrom = scaleDelta;
					if (scaleLoopCycles == 0)
					{
						scalePingPong = false;
					}
					else
					{
						scaleLoopCycles--;
					}
				}
				else
				{
					scaleLoopCycles--;
				}
				scaleTime = 0f;
			}
			else
			{
				scaleTimer -= thisDeltaTime;
			}
		}
	}

	/// <summary>
	/// Follows the same progress and loop rules as TweenMove, without easing. The endpoints are
	/// truncated to int for the in-between steps (10.7 becomes 10), while the arrival snap uses the
	/// exact rotateTo.
	/// </summary>
	public virtual void TweenRotate()
	{
		if (!rotateReady && !(rotateTimer > 0f))
		{
			rotateTime += rotateDuration * thisDeltaTime;
			rotateDelta = LinearLerp((int)rotateFrom, (int)rotateTo, rotateTime);
			Rotate2D(rotateDelta);
			if (!(rotateTime < 0.99f))
			{
				rotateDelta = rotateTo;
				Rotate2D(rotateDelta);
				if (!rotatePingPong && rotateLoopCycles == 0)
				{
					rotateReady = true;
				}
				else if (rotatePingPong)
				{
					rotateDelta = rotateTo;
					rotateTo = rotateFrom;
					rotateFrom = rotateDelta;
					if (rotateLoopCycles == 0)
					{
						rotatePingPong = false;
					}
					else
					{
						rotateLoopCycles--;
					}
				}
				else
				{
					rotateLoopCycles--;
				}
				rotateTime = 0f;
			}
			else
			{
				rotateTimer -= thisDeltaTime;
			}
		}
	}

	/// <summary>
	/// The stop methods only mark the tween idle, leaving the sprite where the last step put it;
	/// the coroutine exits once nothing else is active.
	/// </summary>
	public virtual void StopRotateFromTo()
	{
		rotateReady = true;
	}

	public virtual void StopMoveFromTo()
	{
		moveReady = true;
	}

	public virtual void StopScaleFromTo()
	{
		scaleReady = true;
	}

	public virtual void SetMaterial(Material thisMat)
	{
		myRenderer.material = thisMat;
	}

	/// <summary>
	/// Shows atlas tile tile + animationStartingFrom: takes its pixel rect and offset from the
	/// engine, swaps the old tile offset in the position for the new one, sizes the quad to the
	/// rect and rewrites the UVs. Without an atlas the quad is sized to the whole texture and the
	/// tile index becomes 0.
	/// </summary>
	public virtual void SetTile(int tile)
	{
		if (usesAtlas)
		{
			thisRect = (Rect)SN_2dEngine.instance.ReturnRect(myAtlas, tile + animationStartingFrom);
			// The previous tile's offset is taken off before the new one is read, so offsets never
			// pile up across frames.
			Vector3 position = transform.position;
			position.x = transform.position.x - currentOffSet.x;
			transform.position = position;
			position = transform.position;
			position.y = transform.position.y - currentOffSet.y;
			transform.position = position;
			currentOffSet = SN_2dEngine.instance.ReturnOffset(myAtlas, tile + animationStartingFrom);
			// With pixel precision, an odd height is rounded up to even and the offset adjusted: a
			// height of 15 becomes 16 and offset y drops by 0.5.
			if (pixelPrecision && thisRect.height % 2f != 0f)
			{
				thisRect.height++;
				currentOffSet.y -= 0.5f;
			}
			Scale2D(thisRect.width, thisRect.height);
			position = transform.position;
			position.x = transform.position.x + currentOffSet.x;
			transform.position = position;
			position = transform.position;
			position.y = transform.position.y + currentOffSet.y;
			transform.position = position;
			CalculateUVs();
			currentTile = tile + animationStartingFrom;
			return;
		}
		Scale2D(textureWidth, textureHeight);
		currentTile = 0;
	}

	public virtual int TileNameToIndex(string tname)
	{
		return SN_2dEngine.instance.ReturnNameInt(myAtlas, tname);
	}

	/// <summary>
	/// Looks the tile up by name through the engine, then follows the same steps as SetTile(int).
	/// </summary>
	public virtual void SetTile(string tname)
	{
		if (usesAtlas)
		{
			int tile = TileNameToIndex(tname);
			thisRect = (Rect)SN_2dEngine.instance.ReturnRect(myAtlas, tile + animationStartingFrom);
			Vector3 position = transform.position;
			position.x = transform.position.x - currentOffSet.x;
			transform.position = position;
			position = transform.position;
			position.y = transform.position.y - currentOffSet.y;
			transform.position = position;
			currentOffSet = SN_2dEngine.instance.ReturnOffset(myAtlas, tile + animationStartingFrom);
			if (pixelPrecision && thisRect.height % 2f != 0f)
			{
				thisRect.height++;
				currentOffSet.y -= 0.5f;
			}
			Scale2D(thisRect.width, thisRect.height);
			position = transform.position;
			position.x = transform.position.x + currentOffSet.x;
			transform.position = position;
			position = transform.position;
			position.y = transform.position.y + currentOffSet.y;
			transform.position = position;
			CalculateUVs();
			currentTile = tile + animationStartingFrom;
			return;
		}
		Scale2D(textureWidth, textureHeight);
		currentTile = 0;
	}

	/// <summary>
	/// Re-applies currentTile, which already includes animationStartingFrom, so nothing is added
	/// here; useful after a flip.
	/// </summary>
	public virtual void SetTile()
	{
		if (usesAtlas)
		{
			thisRect = (Rect)SN_2dEngine.instance.ReturnRect(myAtlas, currentTile);
			Vector3 position = transform.position;
			position.x = transform.position.x - currentOffSet.x;
			transform.position = position;
			position = transform.position;
			position.y = transform.position.y - currentOffSet.y;
			transform.position = position;
			currentOffSet = SN_2dEngine.instance.ReturnOffset(myAtlas, currentTile);
			if (pixelPrecision && thisRect.height % 2f != 0f)
			{
				thisRect.height++;
				currentOffSet.y -= 0.5f;
			}
			Scale2D(thisRect.width, thisRect.height);
			position = transform.position;
			position.x = transform.position.x + currentOffSet.x;
			transform.position = position;
			position = transform.position;
			position.y = transform.position.y + currentOffSet.y;
			transform.position = position;
			CalculateUVs();
			return;
		}
		Scale2D(textureWidth, textureHeight);
		currentTile = 0;
	}

	public virtual int GetTile()
	{
		return currentTile;
	}

	/// <summary>
	/// Works on its own copy of newRect, since Rect is a struct, so thisRect is left unchanged.
	/// </summary>
	public virtual void CalculateUVs(Rect newRect)
	{
		if (!usesAtlas)
		{
			newRect.width = 1f;
			newRect.height = 1f;
			newRect.x = 0f;
			newRect.y = 1f;
		}
		else
		{
			// Pixels become 0 to 1 texture coordinates, and y is flipped so the rect's y counts
			// from the top: on a 256 by 256 texture, x 64, width 32 and y 0 give u 0.25, width
			// 0.125 and a top v of 1.
			newRect.x = newRect.x / textureWidth;
			newRect.width = newRect.width / textureWidth;
			newRect.y = newRect.y / textureHeight;
			newRect.height = newRect.height / textureHeight;
			newRect.y = 1f - newRect.y;
		}
		// Unflipped, index 3 is top-left, 2 top-right, 1 bottom-right and 0 bottom-left; the other
		// branches permute the corners to mirror the image along one or both axes.
		if (!flipX && !flipY)
		{
			myUVS[3] = new Vector2(newRect.x, newRect.y);
			myUVS[2] = new Vector2(newRect.x + newRect.width, newRect.y);
			myUVS[1] = new Vector2(newRect.x + newRect.width, newRect.y - newRect.height);
			myUVS[0] = new Vector2(newRect.x, newRect.y - newRect.height);
		}
		else if (!flipX && flipY)
		{
			myUVS[0] = new Vector2(newRect.x, newRect.y);
			myUVS[1] = new Vector2(newRect.x + newRect.width, newRect.y);
			myUVS[2] = new Vector2(newRect.x + newRect.width, newRect.y - newRect.height);
			myUVS[3] = new Vector2(newRect.x, newRect.y - newRect.height);
		}
		else if (flipX && flipY)
		{
			myUVS[1] = new Vector2(newRect.x, newRect.y);
			myUVS[0] = new Vector2(newRect.x + newRect.width, newRect.y);
			myUVS[3] = new Vector2(newRect.x + newRect.width, newRect.y - newRect.height);
			myUVS[2] = new Vector2(newRect.x, newRect.y - newRect.height);
		}
		else if (flipX && !flipY)
		{
			myUVS[2] = new Vector2(newRect.x, newRect.y);
			myUVS[3] = new Vector2(newRect.x + newRect.width, newRect.y);
			myUVS[0] = new Vector2(newRect.x + newRect.width, newRect.y - newRect.height);
			myUVS[1] = new Vector2(newRect.x, newRect.y - newRect.height);
		}
		spriteMesh.uv = myUVS;
	}

	/// <summary>
	/// Same mapping applied to thisRect itself, which is normalized in place; the SetTile paths
	/// fetch a fresh pixel rect before calling it.
	/// </summary>
	public virtual void CalculateUVs()
	{
		if (!usesAtlas)
		{
			thisRect.width = 1f;
			thisRect.height = 1f;
			thisRect.x = 0f;
			thisRect.y = 1f;
		}
		else
		{
			thisRect.x = thisRect.x / textureWidth;
			thisRect.width = thisRect.width / textureWidth;
			thisRect.y = thisRect.y / textureHeight;
			thisRect.height = thisRect.height / textureHeight;
			thisRect.y = 1f - thisRect.y;
		}
		if (!flipX && !flipY)
		{
			myUVS[3] = new Vector2(thisRect.x, thisRect.y);
			myUVS[2] = new Vector2(thisRect.x + thisRect.width, thisRect.y);
			myUVS[1] = new Vector2(thisRect.x + thisRect.width, thisRect.y - thisRect.height);
			myUVS[0] = new Vector2(thisRect.x, thisRect.y - thisRect.height);
		}
		else if (!flipX && flipY)
		{
			myUVS[0] = new Vector2(thisRect.x, thisRect.y);
			myUVS[1] = new Vector2(thisRect.x + thisRect.width, thisRect.y);
			myUVS[2] = new Vector2(thisRect.x + thisRect.width, thisRect.y - thisRect.height);
			myUVS[3] = new Vector2(thisRect.x, thisRect.y - thisRect.height);
		}
		else if (flipX && flipY)
		{
			myUVS[1] = new Vector2(thisRect.x, thisRect.y);
			myUVS[0] = new Vector2(thisRect.x + thisRect.width, thisRect.y);
			myUVS[3] = new Vector2(thisRect.x + thisRect.width, thisRect.y - thisRect.height);
			myUVS[2] = new Vector2(thisRect.x, thisRect.y - thisRect.height);
		}
		else if (flipX && !flipY)
		{
			myUVS[2] = new Vector2(thisRect.x, thisRect.y);
			myUVS[3] = new Vector2(thisRect.x + thisRect.width, thisRect.y);
			myUVS[0] = new Vector2(thisRect.x + thisRect.width, thisRect.y - thisRect.height);
			myUVS[1] = new Vector2(thisRect.x, thisRect.y - thisRect.height);
		}
		spriteMesh.uv = myUVS;
	}

	/// <summary>
	/// Only stores the flags; they take effect the next time UVs are computed, e.g. through
	/// SetTile().
	/// </summary>
	public virtual void Flip(bool xFlip, bool yFlip)
	{
		flipX = xFlip;
		flipY = yFlip;
	}

	/// <summary>
	/// Stored only; it is applied on the next Scale2D, for example through SetTile.
	/// </summary>
	public virtual void ScalePercent(float xPer, float yPer)
	{
		scalePercent = new Vector2(xPer, yPer);
	}

	/// <summary>
	/// Resizes all four frame buffers, discarding their contents; ranges and arrays passed later
	/// must fit in i entries.
	/// </summary>
	public virtual void SetMaxFramesPerAnimation(int i)
	{
		defAnim = new int[i];
		defAnimIdle = new int[i];
		defAnimQueue = new int[i];
		defAnimTimer = new int[i];
	}

	/// <summary>
	/// Sizes the main, idle and queue buffers separately; defAnimTimer keeps its size.
	/// </summary>
	public virtual void SetMaxFramesPerAnimation(int i, int e, int u)
	{
		defAnim = new int[i];
		defAnimIdle = new int[e];
		defAnimQueue = new int[u];
	}

	/// <summary>
	/// Starts playing defArray unless the sprite is static. It replaces the current animation only
	/// when forced or when the requested animLayer ranks above currentAnimLayer. The frames are
	/// copied into defAnim, so the queue and idle lists survive being played.
	/// </summary>
	private void RunAnimation(int[] defArray, int defArrayLength, float fps, int loopCycles, bool forcePlay)
	{
		if (staticSprite)
		{
			return;
		}
		if (forcePlay || animLayer > currentAnimLayer)
		{
			currentAnimLayer = animLayer;
			animLayer = 0;
			animLoopCounter = 0;
			animLoopCycles = loopCycles;
			animTime = 0f;
			animFPS = 1f / fps;
			// The helper's return value is not used; the caller's defArrayLength sets the length.
			InstantiateArrayAs(defArray, defAnim);
			defAnimLength = defArrayLength;
			animCurrent = defArray[0];
			animationRunning = true;
			shouldStop = false;
			if (!routineIsRunning)
			{
				StartCoroutine_Auto(MyRoutine());
			}
		}
	}

	/// <summary>
	/// One frame of animation: progress grows by animFPS times delta and is mapped onto frame
	/// indexes 0 to length - 1, and the tile is changed only when the frame does. With 5 frames,
	/// progress 0.6 gives 2.4, so frame index 2.
	/// </summary>
	public virtual void FrameAnimation()
	{
		// Stopping is deferred one tick, so the last frame stays visible for a frame before
		// StopAnimation hands over to the queued or idle animation.
		if (shouldStop)
		{
			StopAnimation();
			return;
		}
		animTime += animFPS * thisDeltaTime;
		animDelta = LinearLerp(0, defAnimLength - 1, animTime);
		// A single frame (start equal to end, stored twice) is held for one pass and then stops,
		// whatever the loop count.
		if (defAnimLength == 2 && defAnim[0] == defAnim[1])
		{
			animCurrent = defAnim[1];
			if (animCurrent != currentTile)
			{
				SetTile(animCurrent);
			}
			if (!(animTime < 1f))
			{
				shouldStop = true;
			}
		}
		else if (!(animTime < 1f))
		{
			animCurrent = defAnim[defAnimLength - 1];
			SetTile(animCurrent);
			// At the end of a pass the last frame is shown; loopCycles 0 stops, otherwise the
			// count drops and the pass restarts, so -1, as the idle animation uses, loops until
			// replaced.
			if (animLoopCycles == 0)
			{
				shouldStop = true;
			}
			else
			{
				animLoopCycles--;
			}
			animTime = 0f;
		}
		else
		{
			animCurrent = defAnim[(int)Mathf.Floor(animDelta)];
			if (animCurrent != currentTile)
			{
				SetTile(animCurrent);
			}
		}
	}

	public virtual bool AnimationIsRunning()
	{
		return animationRunning;
	}

	public virtual bool AnimationLayerIs(int i)
	{
		return currentAnimLayer == i;
	}

	/// <summary>
	/// Clears the playback state and resets the layer to 0, then starts the queued animation at
	/// layer 2, once only since the queue flag is cleared, or else the idle animation at layer 1,
	/// looping.
	/// </summary>
	public virtual void StopAnimation()
	{
		shouldStop = false;
		animLenght = 0;
		animLoopCycles = 0;
		animLoopCounter = 0;
		animTime = 0f;
		animFPS = 0f;
		currentAnimLayer = 0;
		animStart = 0;
		animEnd = 0;
		animationRunning = false;
		if (animQueue)
		{
			animCurrent = animQStart;
			animLayer = 2;
			RunAnimation(defAnimQueue, defAnimQueueLength, animQFPS, animQLoopCycles, false);
			animQueue = false;
		}
		else if (animIDLE)
		{
			animCurrent = animIDLEStart;
			animLayer = 1;
			RunAnimation(defAnimIdle, defAnimIdleLength, animIDLEFPS, -1, false);
		}
	}

	public virtual bool CurrentFrameIs(int i)
	{
		return i == animCurrent;
	}

	public virtual void SetAnimLayer(int i)
	{
		currentAnimLayer = i;
	}

	/// <summary>
	/// Registers a range as the fallback animation; it starts at once only if nothing is playing,
	/// and otherwise StopAnimation starts it later.
	/// </summary>
	public virtual void IDLEAnimation(int start, int end, float fps)
	{
		animIDLE = true;
		animIDLEStart = start;
		animIDLEEnd = end;
		animIDLEFPS = fps;
		defAnimIdleLength = DefineAnimationArray(defAnimIdle, animIDLEStart, animIDLEEnd);
		if (currentAnimLayer == 0)
		{
			animLayer = 1;
			RunAnimation(defAnimIdle, defAnimIdleLength, animIDLEFPS, -1, true);
		}
	}

	public virtual void IDLEDefinedAnimation(int[] defArray, float fps)
	{
		animIDLE = true;
		animIDLEFPS = fps;
		defAnimIdleLength = InstantiateArrayAs(defArray, defAnimIdle);
		if (currentAnimLayer == 0)
		{
			animLayer = 1;
			RunAnimation(defAnimIdle, defAnimIdleLength, animIDLEFPS, -1, true);
		}
	}

	public virtual void RemoveIDLEAnimation()
	{
		animIDLE = false;
	}

	/// <summary>
	/// Plays the range at layer 3; without forcePlay it replaces idle or queued animations but not
	/// another layer-3 one.
	/// </summary>
	public virtual void StartAnimation(int start, int end, float fps, int loopCycles, bool forcePlay)
	{
		animTimer = 0f;
		animLayer = 3;
		defAnimLength = DefineAnimationArray(defAnim, start, end);
		RunAnimation(defAnim, defAnimLength, fps, loopCycles, forcePlay);
	}

	/// <summary>
	/// Stores a range to play after timer seconds; MyRoutine counts down and then starts it forced
	/// at layer 3.
	/// </summary>
	public virtual void StartTimedAnimation(int start, int end, float fps, int loopCycles, bool forcePlay, float timer)
	{
		animTimer = timer;
		animTDefined = false;
		animTRunning = true;
		animTStart = start;
		animTEnd = end;
		animTFPS = fps;
		animTLoopCycles = loopCycles;
		defAnimLength = DefineAnimationArray(defAnim, start, end);
		if (!routineIsRunning)
		{
			StartCoroutine_Auto(MyRoutine());
		}
	}

	public virtual void StartTimedDefinedAnimation(int[] defArray, float fps, int loopCycles, bool forcePlay, float timer)
	{
		animTimer = timer;
		animTDefined = true;
		animTRunning = true;
		animTStart = defArray[0];
		animTFPS = fps;
		animTLoopCycles = loopCycles;
		defAnimTimerLength = InstantiateArrayAs(defArray, defAnimTimer);
		if (!routineIsRunning)
		{
			StartCoroutine_Auto(MyRoutine());
		}
	}

	/// <summary>
	/// Keeps the first queued range; later calls are ignored until the queue is played or removed,
	/// while QueueDefinedAnimation overwrites it.
	/// </summary>
	public virtual void QueueAnimation(int start, int end, float fps, int loopCycles)
	{
		if (!animQueue)
		{
			animQueue = true;
			animQStart = start;
			animQEnd = end;
			animQFPS = fps;
			defAnimQueueLength = DefineAnimationArray(defAnimQueue, animQStart, animQEnd);
			animQLoopCycles = loopCycles;
		}
	}

	public virtual void QueueDefinedAnimation(int[] defArray, float fps, int loopCycles)
	{
		animQueue = true;
		animQFPS = fps;
		animQLoopCycles = loopCycles;
		animQStart = defArray[0];
		defAnimQueueLength = InstantiateArrayAs(defArray, defAnimQueue);
	}

	public virtual void StartDefinedAnimation(int[] defArray, float fps, int loopCycles, bool forcePlay)
	{
		animTimer = 0f;
		animLayer = 3;
		defAnimLength = InstantiateArrayAs(defArray, defAnim);
		RunAnimation(defAnim, defAnimLength, fps, loopCycles, forcePlay);
	}

	/// <summary>
	/// Writes the inclusive range into thisArray, counting up or down, and returns its length: 3 to
	/// 6 gives 3, 4, 5, 6 and 4; 6 to 3 gives 6, 5, 4, 3. Equal ends store the frame twice and
	/// return 2, which FrameAnimation treats as a held single frame. The range must fit in
	/// thisArray, or the indexing throws.
	/// </summary>
	private int DefineAnimationArray(int[] thisArray, int start, int end)
	{
		if (start < end)
		{
			defIntCounter = 0;
			for (; defIntCounter < end - start + 1; defIntCounter++)
			{
				thisArray[defIntCounter] = start + defIntCounter;
			}
			defIntCounter = end - start + 1;
		}
		else if (start > end)
		{
			defIntCounter = 0;
			for (; defIntCounter < start - end + 1; defIntCounter++)
			{
				thisArray[defIntCounter] = start - defIntCounter;
			}
			defIntCounter = start - end + 1;
		}
		else
		{
			thisArray[0] = start;
			thisArray[1] = end;
			defIntCounter = 2;
		}
		return defIntCounter;
	}

	/// <summary>
	/// Copies all of thisArray into the start of finalArray and returns its length; if thisArray is
	/// longer than finalArray it copies nothing and returns 0.
	/// </summary>
	private int InstantiateArrayAs(int[] thisArray, int[] finalArray)
	{
		int result;
		if (thisArray.Length > finalArray.Length)
		{
			result = 0;
		}
		else
		{
			defIntCounter = 0;
			for (; defIntCounter < thisArray.Length; defIntCounter++)
			{
				finalArray[defIntCounter] = thisArray[defIntCounter];
			}
			result = thisArray.Length;
		}
		return result;
	}

	/// <summary>
	/// Copies only the first preDefinedLenght entries, for buffers whose useful length is kept
	/// apart from their size.
	/// </summary>
	private int InstantiateArrayAs(int[] thisArray, int[] finalArray, int preDefinedLenght)
	{
		int result;
		if (thisArray.Length > finalArray.Length)
		{
			result = 0;
		}
		else
		{
			defIntCounter = 0;
			for (; defIntCounter < preDefinedLenght; defIntCounter++)
			{
				finalArray[defIntCounter] = thisArray[defIntCounter];
			}
			result = preDefinedLenght;
		}
		return result;
	}

	public virtual void RemoveQueueAnimation()
	{
		animQueue = false;
	}

	public virtual void AnimStartFrom(int i)
	{
		animationStartingFrom = i;
	}

	/// <summary>
	/// Unclamped interpolation: howMuch 0 gives v1, 1 gives v2 and 0.5 the midpoint.
	/// </summary>
	public virtual Vector2 LinearVectorLerp(Vector2 v1, Vector2 v2, float howMuch)
	{
		return new Vector2(v1.x + (v2.x - v1.x) * howMuch, v1.y + (v2.y - v1.y) * howMuch);
	}

	public virtual Vector2 LinearVectorLerpa(Vector2 v1, Vector2 v2, float howMuch, int ease)
	{
		return new Vector2(v1.x + (v2.x - v1.x) * howMuch, v1.y + (v2.y - v1.y) * howMuch);
	}

	/// <summary>
	/// Int endpoints with a float result; used for frame indexes and rotation angles.
	/// </summary>
	public virtual float LinearLerp(int v1, int v2, float howMuch)
	{
		return (float)v1 + (float)(v2 - v1) * howMuch;
	}

	public virtual float LinearFloatLerp(float v1, float v2, float howMuch)
	{
		return v1 + (v2 - v1) * howMuch;
	}

	/// <summary>
	/// These members do nothing here, except ButtonName, which renames the sprite; IsClicked
	/// returns false and the two getters return 0.
	/// </summary>
	public virtual void NeedsOnlyOneClick(bool s) {}
	public virtual void ColliderMultiply(float nx, float ny) {}
	public virtual void Clickable(bool i) {}
	public virtual void SetColliderZDepth(float thisZ) {}
	public virtual void SetColliderZDepth() {}
	public virtual bool IsClicked() { return false; }
	public virtual void ButtonName(string s) { RenameSprite(s); }
	public virtual void ClickButton() {}
	public virtual void UnclickButton() {}
	public virtual void ClickAnimation(int start, int end, float fps, int loopCycles) {}
	public virtual void ButtonAnimation(int start, int end, float fps) {}
	public virtual void UnclickAnimation(int start, int end, float fps, int loopCycles) {}
	public virtual void ClickFrame(int start) {}
	public virtual void UnclickFrame(int start) {}
	public virtual int getSpace() { return 0; }
	public virtual int getLineHeight() { return 0; }
}
