/*
 * Runs a carousel of three cover transforms on a parent strip that shows four menu items. Each
 * frame, Update scales the covers by their distance from the center place. While items remain on
 * that side, a cover that drifts too far is sent to the other end with the next item. Update then
 * spends drag momentum or eases the strip until a cover rests on a place. SetCover paints a slot's
 * UVs from the item's atlas cell and shows lock, starless, gift and star-requirement overlays
 * against the player's star total. Start must run first, since it allocates the tables, star texts
 * and rest places the other methods read.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CoverFlow : MonoBehaviour {

	public Transform cover1;
	public Transform cover2;
	public Transform cover3;
	
	public Transform coverFlow;
	public Transform ghostCover;
	
	private Vector3 ghostPlace;
	private Vector3 ghostSize;
	
	public Transform coverM1;
	public Transform coverM2;
	public Transform coverM3;
	
	// message values YO
	public int[] coverValues1;
	
	// thisTransform for swapping
	private Transform thisTransform;
	private bool oldDevice;
	
	public MeshRenderer[] lockM;
	public MeshRenderer[] starlessM;
	public MeshRenderer[] giftM;
	public MeshRenderer[] slotM;
	
	// check client for stuff
	public Mivolor_Client myClient;
	public Transform[] nHolder;
	
	// nstars assets [to change when you press star buttonsYO
	private SN_2dFont[] stars;
	private Vector2[] numberPos;
	
	// sprites
	public SN_2dSprite coverSprite1;
	public SN_2dSprite coverSprite2;
	public SN_2dSprite coverSprite3;
	
	//covers scripts
	public Mivolor_CoverScript coverS1;
	public Mivolor_CoverScript coverS2;
	public Mivolor_CoverScript coverS3;
	/// <summary>
	/// Taken from MeshFilter.mesh, so each cover has its own instance and UV edits stay on that
	/// cover.
	/// </summary>
	private Mesh coverMesh1;
	private Mesh coverMesh2;
	private Mesh coverMesh3;
	
	// for swapping old for new depending on direction;
	private Transform thisOtherCover;
	private Vector3 thisVector3;
	
	// for where the fingers swept!
	public Vector2 slideDist;
	public Vector2 fingerPos;
	private RaycastHit hit;
	private Ray ray;
	
	public Vector2[] myUVS = new Vector2[4];
	
	// cover specific values
	public Vector2 coverSize;
	public int textureWidth;
	public int textureHeight;
	private int totalNstars;
	
	private Camera cam;
	
	// total number of items
	private int totalNumberItems = 4;
	private int lastItem = 3;
	
	// current mode bitch!
	private int currentMode;
	
	public virtual void  ReportEnd (){
		Mivolor_MainMenuAnim.instance.StartCoroutine(Mivolor_MainMenuAnim.instance.CheckForFingers());
	}

	private int nothing;
	private int gui = 1;
	private int counter;
	
	public float thisFloat;
	public float anotherFloat;
	
	public float momentumVelocity;
	private float momentumNormal;
	
	private float lastPosition;
	
	// number of covers
	private int[] covers;
	private float coverVelocity;
	private float initialVelocity;
	
	private int coverInt;
	
	private Vector3 coverTotalSize;
	
	/// <summary>
	/// Rest places of cover2, cover1 and cover3 as captured in Start; distances are measured from
	/// places[1], the center.
	/// </summary>
	private Vector3[] places;
	private SN_Tweener[] myTweeners;
	public float adjustDist;
	/// <summary>
	/// Set when the strip has just moved; the next Update consumes it to build momentum and pick a
	/// new snap target.
	/// </summary>
	public bool fingersOn;
	private SN_Tweener ghostTweener;
	
	private bool endOfRoad;
	private bool startOfRoad;
	private Vector2 CFsize;
	private Vector2[] CFuvs;
	private bool[] CFGifts;
	public bool[] CFStarless;
	private int[] CFStars;
	public int[] CFLevels;
	/// <summary>
	/// Per item: 1 unlocked, 2 gift-locked; otherwise it keeps 0 from Start or its last value.
	/// </summary>
	public int[] CFavailable;
	public CoverFlow (){
		initialVelocity = coverVelocity;
		}
		
		public virtual void  Awake (){
			oldDevice = Mivolor_Client.instance.oldDevice;
		}
		/// <summary>
		/// Fills the tables Start has just allocated: each item gets a 224x134 cell in a 512x512
		/// atlas, given by its top-left pixel corner. Star needs are 0, 18, 36 and 0, with no gift
		/// or starless flags.
		/// </summary>
		public virtual void  DefineCoverFlow (){
		
		textureWidth = 512;
		textureHeight = 512;
		CFsize 	= new Vector2(224.0f,134.0f);
		CFuvs[0]	= new Vector2(32.0f,0.0f);
		CFStars[0] = 0;
		CFGifts[0] = false;
		CFLevels[0] = 6;
		CFStarless[0] = false;
		CFuvs[1]	= new Vector2(256.0f,134.0f);
		CFStars[1] = 18;
		CFGifts[1] = false;
		CFLevels[1] = 6;
		CFStarless[1] = false;
		CFuvs[2]	= new Vector2(256.0f,0.0f);
		CFStars[2] = 36;
		CFGifts[2] = false;
		CFLevels[2] = 6;
		CFStarless[2] = false;
		CFuvs[3]	= new Vector2(32.0f,134.0f);
		CFStars[3] = 0;
		CFGifts[3] = false;
		CFLevels[3] = 6;
		CFStarless[3] = false;
	}
	public virtual void  Start (){
		CFuvs 			= new Vector2[totalNumberItems];
		CFGifts 			= new bool[totalNumberItems];
		CFStarless		= new bool[totalNumberItems];
		CFStars			= new int[totalNumberItems];
		CFLevels			= new int[totalNumberItems];
		CFavailable		= new int[totalNumberItems];

		coverValues1		= new int[3];
		myClient = Mivolor_Client.instance;
		stars = new SN_2dFont[3];
		
		numberPos = new Vector2[3];
		
		// set star position for font resizing
		numberPos[0]=new Vector2(nHolder[0].position.x,nHolder[0].position.y)+new Vector2(240.0f,160.0f);
		stars[0] = SN_2dEngine.instance.CreateFontText((numberPos[0]+new Vector2(10.0f,0.0f)),0,"2",200.0f,"center",0.0f,4);
		
		numberPos[1]=new Vector2(nHolder[1].position.x,nHolder[1].position.y)+new Vector2(240.0f,160.0f);
		stars[1] = SN_2dEngine.instance.CreateFontText(numberPos[1]+new Vector2(10.0f,0.0f),0,"2",200.0f,"center",0.0f,4);
		
		numberPos[2]=new Vector2(nHolder[2].position.x,nHolder[2].position.y)+new Vector2(240.0f,160.0f);
		stars[2] = SN_2dEngine.instance.CreateFontText(numberPos[2]+new Vector2(10.0f,0.0f),0,"2",200.0f,"center",0.0f,4);
		
		totalNstars = Mivolor_Client.instance.CalculateTotalStars();
		
		DefineCoverFlow();
		MeshFilter mf = null;
		cam = Camera.main;
		// finding children that are meshfilters
		mf = (MeshFilter)coverM1.gameObject.GetComponent(typeof(MeshFilter));
		coverMesh1 = mf.mesh;
		
		mf = (MeshFilter)coverM2.gameObject.GetComponent(typeof(MeshFilter));
		coverMesh2 = mf.mesh;
		
		mf = (MeshFilter)coverM3.gameObject.GetComponent(typeof(MeshFilter));
		coverMesh3 = mf.mesh;
		
		places = new Vector3[3];
		covers = new int[]{2,1,3};
		
		// work out comparison for new cover for swap
		places[0] = cover2.position;
		places[1] = cover1.position; //give an x to compare it to
		places[2] = cover3.position;
		
		coverTotalSize = cover1.localScale;
		
		// set that meshes to the right texture offsets
		SetCover(coverMesh1,1,0);
		SetCover(coverMesh2,0,1);
		SetCover(coverMesh3,2,2);
		
		thisOtherCover = cover1;
		StartCoroutine(MoveItems());
	}
	
	/// <summary>
	/// Shifts the strip 215 local units per frame for |i| frames, to the right for negative i. Each
	/// step zeroes the slide and sets fingersOn, so Update snaps without momentum.
	/// </summary>
	public virtual IEnumerator MoveItems (int i){
		int r;
		if(i<0){r = 215;}
		else{r=-215;}
		i = Mathf.Abs(i);
		
		int step = 0;
		while(step<i){
			coverFlow.localPosition = coverFlow.localPosition + new Vector3(r,0.0f,0.0f);
			slideDist.x = 0;
			fingersOn = true;
			yield return null;
			step++;
		}
	}
	
	public virtual void  ChangeCover (Transform t,int i){
		if(t == cover1){
			SetCover(coverMesh1,i,0);
		}
		else if(t == cover2){
			SetCover(coverMesh2,i,1);
		}
		else{
			SetCover(coverMesh3,i,2);
		}
	}
	
	/// <summary>
	/// Passes the tapped cover's sprite its current x/z scale and 80% of it, then clears fingersOn
	/// so Update keeps its current momentum and snap target.
	/// </summary>
	public virtual void  CoverClick (Transform t){
		
		//animate the button
		if(t == cover1){
			coverSprite1.ScaleFromTo(new Vector2(coverSprite1.myTransform.localScale.x,coverSprite1.myTransform.localScale.z),new Vector2(coverSprite1.myTransform.localScale.x*0.8f,coverSprite1.myTransform.localScale.z*0.8f),0.5f,0,true,true);
		}
		else if(t == cover2){
			coverSprite2.ScaleFromTo(new Vector2(coverSprite2.myTransform.localScale.x,coverSprite2.myTransform.localScale.z),new Vector2(coverSprite2.myTransform.localScale.x*0.8f,coverSprite2.myTransform.localScale.z*0.8f),0.5f,0,true,true);
		}
		else{
			coverSprite3.ScaleFromTo(new Vector2(coverSprite3.myTransform.localScale.x,coverSprite3.myTransform.localScale.z),new Vector2(coverSprite3.myTransform.localScale.x*0.8f,coverSprite3.myTransform.localScale.z*0.8f),0.5f,0,true,true);
		}
		fingersOn = false;
	}
	
	/// <summary>
	/// Item 1 starts centered, so item i is i-1 steps away: CenterItem(3) moves two steps left,
	/// CenterItem(0) one step right.
	/// </summary>
	public virtual void  CenterItem (int i){
		StartCoroutine(MoveItems(i-1));
	}
	
	/// <summary>
	/// Pushes the strip 215 left for one frame with startOfRoad set, then moves it back and 150 to
	/// the right with fingersOn set, so Update snaps a cover onto a rest place.
	/// </summary>
	public virtual IEnumerator MoveItems (){
		startOfRoad = true;
		coverFlow.position = coverFlow.position + new Vector3(-215.0f,0.0f,0.0f);
		lastPosition = coverFlow.position.x;
		fingersOn = true;
		yield return null;
		coverFlow.position = coverFlow.position + new Vector3(215.0f,0.0f,0.0f);
		lastPosition = coverFlow.position.x;
		MoveCover(150.0f);
		fingersOn = true;
	}
	
	public virtual void  ResetCovers (){
		SetCover(coverMesh1);
		SetCover(coverMesh2);
		SetCover(coverMesh3);
	}
	
	/// <summary>
	/// A mesh that is none of the three reuses coverInt from the last call.
	/// </summary>
	public virtual void  SetCover (Mesh mf){
		if(mf == coverMesh1){
			coverInt = 0;
		}
		else if(mf == coverMesh2){
			coverInt = 1;
		}
		else if(mf == coverMesh3){
			coverInt = 2;
		}
		SetCover(mf,coverValues1[coverInt],coverInt);
	}
	
	/// <summary>
	/// i is the item (0-3) and e the slot (0-2). Overlays are hidden and the text cleared first.
	/// Too few stars then shows lock, slot and an "N*" need; otherwise the item is marked
	/// available. A gift item overrides both: it opens with a saved Gift key or enough stars, and
	/// is otherwise locked with the gift overlay.
	/// </summary>
	public virtual void  SetCover (Mesh mf,int i,int e){
		
		coverValues1[e] = i;
		CalculateUVs(mf,CFuvs[i]);
		lockM[e].enabled = false;
		slotM[e].enabled = false;
		giftM[e].enabled = false;
		
		if(CFStarless[i]){
			starlessM[e].enabled = true;
		}
		else{
			starlessM[e].enabled = false;
		}
		
		stars[e].ChangeText((new Vector2(nHolder[e].position.x,nHolder[e].position.y)+new Vector2(240.0f,160.0f)),"");
		stars[e].myTransform.parent = this.nHolder[e];
		
		if(totalNstars<CFStars[i]){
			lockM[e].enabled = true;
			slotM[e].enabled = true;
			thisFloat = nHolder[e].localScale.x;
			float oldScaleY = nHolder[e].localScale.y;
			thisTransform = nHolder[e].parent;
			// While detached, the holder gets a fixed 1.3 x/y scale as the text is written and
			// attached, so the text is not sized by inherited scale; the parent and saved scale
			// are restored afterwards.
			nHolder[e].parent = null;
			
			Vector3 holderScale = nHolder[e].localScale;
			holderScale.x = 1.3f;
			nHolder[e].localScale = holderScale;
			
			holderScale = nHolder[e].localScale;
			holderScale.y = 1.3f;
			nHolder[e].localScale = holderScale;
			stars[e].ChangeText((new Vector2(nHolder[e].position.x,nHolder[e].position.y)+new Vector2(240.0f,160.0f)+new Vector2(2.0f,0.0f)),CFStars[i]+"*");
			
			stars[e].myTransform.parent = this.nHolder[e];
			nHolder[e].parent=thisTransform;
			
			holderScale = nHolder[e].localScale;
			holderScale.x = thisFloat;
			nHolder[e].localScale = holderScale;
			
			holderScale = nHolder[e].localScale;
			holderScale.y = oldScaleY;
			nHolder[e].localScale = holderScale;
		}
		else{
			CFavailable[i]=1;
		}
		
		if(CFGifts[i]){
			
			// ReturnWorld reads a cover script only for i from 1 to 3; any other value returns
			// counter as last set.
			if(PlayerPrefs.HasKey("Gift"+(ReturnWorld(i)+1)) || (totalNstars >= CFStars[i])){
				CFavailable[i]=1;
				lockM[e].enabled = false;
				slotM[e].enabled = false;
				giftM[e].enabled = false;
				stars[e].ChangeText((new Vector2(nHolder[e].position.x,nHolder[e].position.y)+new Vector2(240.0f,160.0f)),"");
				stars[e].myTransform.parent = this.nHolder[e];
			}
			else{
			lockM[e].enabled = true;
			giftM[e].enabled = true;
				CFavailable[i]=2;
			}
		}
	}
	
	public virtual void  Update (){
		CheckCover(cover1);
		CheckCover(cover2);
		CheckCover(cover3);
		
		// main menu will still use this(keyboard controls)
		if(Input.GetKey(KeyCode.RightArrow)){
			// Held arrows move the strip 1 unit per frame and set a ±10 slide, so the release step
			// below runs in the same frame.
			MoveCover(-1);
			lastPosition = coverFlow.position.x;
			fingersOn = true;
			slideDist.x = -10;
		}
		else if(Input.GetKey(KeyCode.LeftArrow)){
			MoveCover(1);
			lastPosition = coverFlow.position.x;
			fingersOn = true;
			slideDist.x = 10;
		}
		
		if(!animation.IsPlaying("CoverFlow")){
			if(fingersOn){
				fingersOn = false;
				adjustDist = 0;
				// Momentum is the negated slide clamped to ±10 and then doubled, so a slide of -35
				// gives 20.
				momentumVelocity = -slideDist.x;
				if(Mathf.Abs(momentumVelocity)<=10){
				}
				else if(momentumVelocity<=0){
					momentumVelocity = -10;
				}
				else{
					momentumVelocity = 10;
				}
				momentumVelocity *= 2;
			}
			// Above 6, momentum moves the strip by momentum*10*deltaTime and falls to a third each
			// frame: 20, then 6.67, then 2.22, which hands over to snapping.
			if(Mathf.Abs(momentumVelocity)>6){
				Vector3 flowPosition = coverFlow.position;
				flowPosition.x = coverFlow.position.x+(momentumVelocity*10)*Time.deltaTime;
				coverFlow.position = flowPosition;
				momentumVelocity /= 3;
			}
			else{
				// adjustDist is reset to 0 on release, so the target is chosen again and the ease
				// restarts slowly.
				if(adjustDist == 0){
					adjustDist = NearestCenter();
					coverVelocity = 0;
					thisVector3 = coverFlow.position-new Vector3(adjustDist,0.0f,0.0f);
				}
				
				Vector3 flowLocalPosition = coverFlow.localPosition;
				// Each frame closes the fraction coverVelocity of the remaining gap, and that
				// fraction rises by 0.01 per frame.
				flowLocalPosition.x = CoverFlowLerp(coverFlow.localPosition.x,thisVector3.x,coverVelocity);
				coverFlow.localPosition = flowLocalPosition;
				coverVelocity += 0.01f;
			}
			
		}
	}
	
	/// <summary>
	/// Returns the last recycled cover's signed x offset from its nearest allowed place; a side
	/// place wins a tie with the center. With places at -220, 0 and 220 and the cover at 100, the
	/// center gives 100 and the right place -120, so 100 is returned and Update moves the strip 100
	/// left. At the start of the list only center and places[0] count, and at the end only center
	/// and places[2].
	/// </summary>
	public virtual float NearestCenter (){
		float adjustDist;
		if(!endOfRoad && !startOfRoad){
			thisFloat = thisOtherCover.position.x-places[1].x;
			adjustDist = thisOtherCover.position.x-places[2].x;
			if(!(Mathf.Abs(thisFloat)>=Mathf.Abs(adjustDist))){adjustDist = thisFloat;}
			thisFloat = thisOtherCover.position.x-places[0].x;
			if(!(Mathf.Abs(thisFloat)>=Mathf.Abs(adjustDist))){adjustDist = thisFloat;}
		}
		else{
			if(startOfRoad){
				thisFloat = thisOtherCover.position.x-places[1].x;
				adjustDist = thisOtherCover.position.x-places[0].x;
				if(!(Mathf.Abs(thisFloat)>=Mathf.Abs(adjustDist))){adjustDist = thisFloat;}
			}
			else{
				thisFloat = thisOtherCover.position.x-places[1].x;
				adjustDist = thisOtherCover.position.x-places[2].x;
				if(!(Mathf.Abs(thisFloat)>=Mathf.Abs(adjustDist))){adjustDist = thisFloat;}
			}	
		}
		return adjustDist;
	}
	
	/// <summary>
	/// Scale divides by 1 + 0.2*|distance|/220, so a cover 220 off center is drawn at about 83%.
	/// Beyond 325 (340 on old devices), a cover jumps 660 to the far end if an item exists that
	/// way, its script value shifts by 3, and it shows the new edge item. For example, with
	/// lastItem 3, a cover past -325 moves right and shows item 3. Beyond 220 with nothing left
	/// that way, a road flag is set.
	/// </summary>
	public virtual void  CheckCover (Transform thisCover){
		float distance = thisCover.position.x-places[1].x;
		
		thisFloat = Mathf.Abs(distance);
		thisFloat /= 220.0f;
		
		thisFloat *= 0.2f;
		thisFloat += 1;
		
		if(!oldDevice){
			if(thisFloat>=1){
					thisCover.localScale=coverTotalSize/thisFloat;
			}
			else{
				thisCover.localScale=coverTotalSize;
			}
		}
		if(!oldDevice){
			if(distance>325 && lastItem>3){
				
				Vector3 coverPosition = thisCover.position;
				coverPosition.x = thisCover.position.x-660;
				thisCover.position = coverPosition;
				lastItem--;
				thisOtherCover = thisCover;
				startOfRoad = false;
				endOfRoad = false;
				SubCover(thisCover);
				ChangeCover(thisCover,lastItem-3);
			}
			else if(distance<-325 && lastItem<totalNumberItems){
				
				Vector3 coverPosition = thisCover.position;
				coverPosition.x = thisCover.position.x+660;
				thisCover.position = coverPosition;
				lastItem++;
				thisOtherCover = thisCover;
				endOfRoad = false;
				startOfRoad = false;
				SumCover(thisCover);
				ChangeCover(thisCover,lastItem-1);
			}
			else if(distance>220 && lastItem == 3){
				startOfRoad = true;
			}
			else if(distance<-220 && lastItem == totalNumberItems){
				endOfRoad = true;
			}
			else{
				endOfRoad = false;
				startOfRoad = false;
			}
		}
		else{
			if(distance>340 && lastItem>3){
				
				Vector3 coverPosition = thisCover.position;
				coverPosition.x = thisCover.position.x-660;
				thisCover.position = coverPosition;
				lastItem--;
				thisOtherCover = thisCover;
				startOfRoad = false;
				endOfRoad = false;
				SubCover(thisCover);
				ChangeCover(thisCover,lastItem-3);
			}
			else if(distance<-340 && lastItem<totalNumberItems){
				
				Vector3 coverPosition = thisCover.position;
				coverPosition.x = thisCover.position.x+660;
				thisCover.position = coverPosition;
				lastItem++;
				thisOtherCover = thisCover;
				endOfRoad = false;
				startOfRoad = false;
				SumCover(thisCover);
				ChangeCover(thisCover,lastItem-1);
			}
			else if(distance>220 && lastItem == 3){
				startOfRoad = true;
			}
			else if(distance<-220 && lastItem == totalNumberItems){
				endOfRoad = true;
			}
			else{
				endOfRoad = false;
				startOfRoad = false;
			}
		}
	}
	
	public virtual void  MoveCover (float e){
		Vector3 flowPosition = coverFlow.position;
		flowPosition.x = coverFlow.position.x+e;
		coverFlow.position = flowPosition;
	}
	
	public virtual void  CopyCoverFromTo (Transform i,Transform e){
		e.position = i.position;
		e.localScale = i.localScale;
	}
	
	public virtual float CoverFlowLerp (float v1,float v2,float howMuch){
		return (v1+(v2-v1)*howMuch);
	}
	
	/// <summary>
	/// Turns a pixel cell (top-left corner xy, size CFsize) into UVs, flipping y for the
	/// bottom-left UV origin; item 1 at (256,134) maps to x 0.5-0.9375 and y 0.4766-0.7383. Entries
	/// run top-right, top-left, bottom-right, bottom-left, and Unity needs one UV per vertex.
	/// </summary>
	public virtual void  CalculateUVs (Mesh mf,Vector2 xy){
		Rect thisR = new Rect();
		thisR = new Rect(xy.x,xy.y,CFsize.x,CFsize.y);
		
		thisR.x/=textureWidth;
		thisR.width/=textureWidth;
		
		thisR.y/=textureHeight;
		thisR.height/=textureHeight;
		thisR.y = 1-thisR.y;
		
		myUVS[1] =  new Vector2(thisR.x,thisR.y);
		myUVS[0] =   new Vector2(thisR.x+thisR.width,thisR.y);
		myUVS[2] = new Vector2(thisR.x+thisR.width,thisR.y-thisR.height);
		myUVS[3] =  new Vector2(thisR.x,thisR.y-thisR.height);
		mf.uv=myUVS;
	}
	
	/// <summary>
	/// A recycled cover moves three items along, so its script value goes up by 3 here and down by
	/// 3 in SubCover.
	/// </summary>
	public virtual void  SumCover (Transform t){
		counter = 0;
		if(coverS1.myCollider == t){
			coverS1.myValue+=3;
		}
		else if(coverS2.myCollider == t){
			coverS2.myValue+=3;
		}
		else if(coverS3.myCollider == t){
			coverS3.myValue+=3;
		}
	}
	
	/// <summary>
	/// With no matching collider, counter is returned as last set.
	/// </summary>
	public virtual int ReturnWorld (Transform t){
		if(coverS1.myCollider == t){
			counter = coverS1.myValue;
		}
		else if(coverS2.myCollider == t){
			counter = coverS2.myValue;
		}
		else if(coverS3.myCollider == t){
			counter = coverS3.myValue;
		}
		return counter;
	}
	public virtual int ReturnWorld (int i){
		if(i==1){
			counter = coverS1.myValue;
		}
		else if(i==2){
			counter = coverS2.myValue;
		}
		else if(i==3){
			counter = coverS3.myValue;
		}
		return counter;
	}
	
	public virtual void  SubCover (Transform t){
		counter = 0;
			if(coverS1.myCollider == t){
				coverS1.myValue-=3;
			}
			else if(coverS2.myCollider == t){
				coverS2.myValue-=3;
			}
			else if(coverS3.myCollider == t){
				coverS3.myValue-=3;
			}
		
	}
}
