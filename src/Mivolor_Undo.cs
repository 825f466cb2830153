/*
 * Keeps a ring of level snapshots so the player can step back one move at a time or return to the
 * level's starting layout. It also builds the on-screen undo and pause buttons. Callers fill the
 * last slot of undoSteps through GetAll, FireTwinInfo and IceTwinInfo, and Switch rotates that
 * slot to the front as the newest snapshot. UndoMove writes slot 0 back onto boxes, twins, stars,
 * powers, breakables and ghosts, then NextUndo rotates it to the back; RestartLevel does the same
 * from restartUndo, which GetAllStart and the Start-suffixed twin methods fill. Initiate must run
 * after Start, because it sizes the snapshot objects that Start allocates.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class Mivolor_Undo : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it points at the most recently awakened component.
	/// </summary>
	[System.NonSerialized]
	public static Mivolor_Undo instance;
	public Mivolor_GameGod gameGod;
	int goLeft;
	int goRight;
	int goUp;
	int goDown;
	/// <summary>
	/// Shared float used as the loop index in these methods (cast to int for indexing) and as the
	/// elapsed-time accumulator in both coroutine waits, so methods set it before each loop.
	/// </summary>
	float counter;
	bool undoDisabled;
	SN_2dSprite undoButtonFrame;
	SN_2dSpriteButton undoButton;
	SN_2dSpriteButton pauseButton;
	/// <summary>
	/// Raised by both coroutines after a restore; FixedUpdatePart turns it into
	/// twinController.shouldUpdate once and clears it, so later calls do nothing until the next
	/// restore.
	/// </summary>
	public bool shouldUndo;
	/// <summary>
	/// Gate for Switch: true after Start and cleared by each Switch, so only one snapshot is pushed
	/// until a caller sets it true again.
	/// </summary>
	public bool switchAvailable;
	/// <summary>
	/// Snapshot ring of numberOfUndos + 1 slots: index 0 is the newest saved state, and the last
	/// index is the scratch slot the capture methods write into.
	/// </summary>
	Mivolor_UndoStep[] undoSteps;
	/// <summary>
	/// Holds the snapshot being restored, and also serves as a temporary during the Switch
	/// rotation.
	/// </summary>
	Mivolor_UndoStep thisUndo;
	/// <summary>
	/// Temporary that holds the slot being moved to the other end of the ring in Switch and
	/// NextUndo.
	/// </summary>
	Mivolor_UndoStep otherUndo;
	/// <summary>
	/// Starting layout of the level; written by GetAllStart, FireTwinInfoStart and
	/// IceTwinInfoStart, read by RestartLevel.
	/// </summary>
	Mivolor_UndoStep restartUndo;
	Mivolor_TwinController twinController;
	Mivolor_Box[] boxes;
	Mivolor_Breakable[] breakables;
	Mivolor_Ghost[] ghosts;
	Mivolor_Star[] stars;
	Mivolor_Power[] powers;
	/// <summary>
	/// Ring capacity. With the constructor value of 20, Start allocates 21 slots.
	/// </summary>
	int numberOfUndos;
	/// <summary>
	/// Count of pushed snapshots that can still be undone: Switch raises it up to numberOfUndos,
	/// UndoMove lowers it, and Initiate and RestartLevel zero it.
	/// </summary>
	int numberOfUndosLeft;
	float undoTimer;
	bool canPause;
	/// <summary>
	/// Makes the achievement check in UndoMove run only on the first undo made through this
	/// component.
	/// </summary>
	bool verifyAchUndo;
	public Mivolor_Undo()
	{
		this.goLeft = 1;
		this.goRight = 2;
		this.goUp = 3;
		this.goDown = 4;
		// Setting this in the constructor fixes the ring size before Start allocates undoSteps.
		this.numberOfUndos = 20;
	}
	public virtual void Awake()
	{
		instance = this;
		// Initiate later replaces this reference with the controller it is given.
		twinController = Mivolor_TwinController.instance;
	}
	public virtual void Start()
	{
		// One extra slot beyond the capacity serves as the scratch slot; the snapshot objects stay
		// unsized until Initiate calls DefineStep.
		this.undoSteps = new Mivolor_UndoStep[this.numberOfUndos + 1];
		this.counter = 0f;
		for (; this.counter < this.undoSteps.Length; this.counter++)
		{
			this.undoSteps[(int)counter] = new Mivolor_UndoStep();
		}
		this.restartUndo = new Mivolor_UndoStep();
		// Screen coordinates for the undo button differ between iPad and other layouts; the frame
		// and the button share one position.
		if (Mivolor_Client.instance.iPad)
		{
			this.undoButtonFrame = SN_2dEngine.instance.CreateSprite(new Vector2(464f,320f), 2, 0, 98f, false);
			this.undoButton = SN_2dEngine.instance.CreateSpriteButton(new Vector2(464f,320f), 2, 1, (98f+1f), 1f);
		}
		else
		{
			this.undoButtonFrame = SN_2dEngine.instance.CreateSprite(new Vector2(448f,288f), 2, 0, 98f, false);
			this.undoButton = SN_2dEngine.instance.CreateSpriteButton(new Vector2(448f,288f), 2, 1, (98f+1f), 1f);
		}
		// Tile 1 is the normal look and tile 2 the pressed look; DisableUndo and EnableUndo switch
		// between these and tile 3.
		this.undoButton.ClickAnimation(2, 2, 0.5f, 0);
		this.undoButton.UnclickAnimation(1, 1, 0.5f, 0);
		this.undoButton.ButtonName("UndoButton");
		this.undoButton.buttonIndex = 1;
		// Enlarges the touch area to 1.5 times the sprite on each axis.
		this.undoButton.ColliderMultiply(1.5f, 1.5f);
		this.undoButton.SetColliderZDepth();
		// Parenting to the main camera keeps the frame and button fixed on screen while the camera
		// moves.
		this.undoButtonFrame.myTransform.parent = Camera.main.transform;
		this.undoButton.myTransform.parent = Camera.main.transform;
		// Registers the button with gameGod under buttonIndex 1 so presses can be routed to it.
		this.gameGod.AddButton(this.undoButton, this.undoButton.buttonCollider.transform);
		SN_2dSprite pauseButtonFrame;
		if (Mivolor_Client.instance.iPad)
		{
			pauseButtonFrame = SN_2dEngine.instance.CreateSprite(new Vector2(8f,320f), 2, 0, 98f, false);
			this.pauseButton = SN_2dEngine.instance.CreateSpriteButton(new Vector2(16f,320f), 2, 4, (98f+1f), 1f);
		}
		else
		{
			pauseButtonFrame = SN_2dEngine.instance.CreateSprite(new Vector2(24f,288f), 2, 0, 98f, false);
			this.pauseButton = SN_2dEngine.instance.CreateSpriteButton(new Vector2(32f,288f), 2, 4, (98f+1f), 1f);
		}
		// The pause frame is mirrored horizontally, presumably to match the undo frame on the
		// opposite side of the screen, and SetTile reapplies its tile after the flip.
		pauseButtonFrame.Flip(true, false);
		pauseButtonFrame.SetTile();
		this.pauseButton.ClickAnimation(5, 5, 0.5f, 0);
		this.pauseButton.UnclickAnimation(4, 4, 0.5f, 0);
		this.pauseButton.ButtonName("PauseButton");
		this.pauseButton.buttonIndex = 2;
		this.pauseButton.ColliderMultiply(1.5f, 1.5f);
		this.pauseButton.SetColliderZDepth();
		pauseButtonFrame.myTransform.parent = Camera.main.transform;
		this.pauseButton.myTransform.parent = Camera.main.transform;
		// The pause button starts with no collider and tile 6, and the DisablePause call at the
		// end of Start puts it into the same state.
		this.canPause = false;
		this.pauseButton.buttonCollider.active = false;
		this.pauseButton.SetTile(6);
		this.gameGod.AddButton(this.pauseButton, this.pauseButton.buttonCollider.transform);
		this.switchAvailable = true;
		this.DisablePause();
	}
	/// <summary>
	/// Shows tile 6 and turns off the collider so the pause button cannot be pressed; EnablePause
	/// restores tile 4 and the collider.
	/// </summary>
	public virtual void DisablePause()
	{
		this.pauseButton.ButtonAnimation(6, 6, 0f);
		this.canPause = false;
		this.pauseButton.buttonCollider.active = false;
	}
	public virtual void EnablePause()
	{
		this.canPause = true;
		this.pauseButton.buttonCollider.active = true;
		this.pauseButton.ButtonAnimation(4, 4, 0f);
	}
	/// <summary>
	/// Second half of each restore: both coroutines clear twinController.shouldUpdate, wait, then
	/// call this to let the controller resume.
	/// </summary>
	public virtual void FixedUpdatePart()
	{
		if (this.shouldUndo)
		{
			this.twinController.shouldUpdate = true;
			this.shouldUndo = false;
		}
	}
	/// <summary>
	/// Must follow Start, because it calls DefineStep on the objects Start created, using the
	/// level's counts of breakables, boxes, stars and powers. It stores the level's object arrays
	/// and resets the undo count to zero, but it leaves the button look unchanged.
	/// </summary>
	public virtual void Initiate(Mivolor_TwinController thisTwinController, Mivolor_Breakable[] thisBreakables, Mivolor_Box[] thisBoxes, Mivolor_Star[] thisStars, Mivolor_Power[] thisPowers, Mivolor_Ghost[] thisGhosts)
	{
		this.counter = 0f;
		for (; this.counter < this.undoSteps.Length; this.counter++)
		{
			this.undoSteps[(int)counter].DefineStep(thisBreakables.Length, thisBoxes.Length, thisStars.Length, thisPowers.Length);
		}
		this.restartUndo.DefineStep(thisBreakables.Length, thisBoxes.Length, thisStars.Length, thisPowers.Length);
		this.twinController = thisTwinController;
		this.powers = thisPowers;
		this.ghosts = thisGhosts;
		this.stars = thisStars;
		this.breakables = thisBreakables;
		this.boxes = thisBoxes;
		this.numberOfUndosLeft = 0;
	}
	/// <summary>
	/// Uses tile 3 for both the resting and the clicked look, so pressing a disabled button shows
	/// no change.
	/// </summary>
	public virtual void DisableUndo()
	{
		this.undoTimer = 0f;
		this.undoDisabled = true;
		this.undoButton.ButtonAnimation(3, 3, 0f);
		this.undoButton.ClickAnimation(3, 3, 0f, 0);
	}
	/// <summary>
	/// Restores the resting and clicked tiles set in Start, each with a 0.5 animation value.
	/// </summary>
	public virtual void EnableUndo()
	{
		this.undoTimer = 0f;
		this.undoDisabled = false;
		this.undoButton.ButtonAnimation(1, 1, 0.5f);
		this.undoButton.ClickAnimation(2, 2, 0.5f, 0);
	}
	/// <summary>
	/// Coroutine that rewinds the level to restartUndo. It does nothing once
	/// twinController.gameOver is set, and it leaves the undo button disabled with no undos left.
	/// </summary>
	public virtual IEnumerator RestartLevel()
	{
		if (!this.twinController.gameOver)
		{
			SN_2dAudio.instance.PlaySound(2);
			this.twinController.moves = 0;
			this.twinController.StartCoroutine_Auto(this.twinController.IceAnim(14));
			this.twinController.StartCoroutine_Auto(this.twinController.FireAnim(14));
			this.DisableUndo();
			this.numberOfUndosLeft = 0;
			this.twinController.twinsCanMove = false;
			this.thisUndo = this.restartUndo;
			this.counter = 0f;
			// Only boxes whose collider has left its saved spot are touched. For each one, its
			// motion is stopped, an effect plays at the old position, the box is revived if dead,
			// and sprite, layer and collider are moved back.
			for (; this.counter < this.boxes.Length; this.counter++)
			{
				if (this.boxes[(int)counter].boxCollider.position != this.thisUndo.boxCol[(int)counter])
				{
					this.boxes[(int)counter].boxSprite.StopMoveFromTo();
					// The effect is placed 1.5 below the box's layer, after truncation to int.
					Mivolor_FXManager.instance.FX(5, new Vector2(this.boxes[(int)counter].boxSprite.position2d.x,this.boxes[(int)counter].boxSprite.position2d.y), (int) (this.boxes[(int)counter].boxSprite.layer2d - 1.5f));
					if (this.boxes[(int)counter].dead)
					{
						this.boxes[(int)counter].dead = false;
						// Reapplies the shadow's current tile after the box is marked alive again.
						this.boxes[(int)counter].boxShadow.SetTile(this.boxes[(int)counter].boxShadow.GetTile());
					}
					this.boxes[(int)counter].lastBoxPosition = this.thisUndo.boxPos[(int)counter];
					this.boxes[(int)counter].ResetSprite();
					this.boxes[(int)counter].boxSprite.Position2D(new Vector2(this.thisUndo.boxPos[(int)counter].x,this.thisUndo.boxPos[(int)counter].y));
					this.boxes[(int)counter].boxSprite.ChangeLayer(this.thisUndo.boxLayer[(int)counter]);
					this.boxes[(int)counter].boxCollider.position = this.thisUndo.boxCol[(int)counter];
				}
			}
			this.counter = 0f;
			for (; this.counter < this.ghosts.Length; this.counter++)
			{
				// Ghosts are restarted outright rather than reverted from a snapshot.
				this.ghosts[(int)counter].Restart();
			}
			this.counter = 0f;
			for (; this.counter < this.stars.Length; this.counter++)
			{
				// Only items picked up now but not in the snapshot are reset; the reverse case is
				// left as it is.
				if (this.stars[(int)counter].pickedUp)
				{
					if (!this.thisUndo.starPicked[(int)counter])
					{
						this.stars[(int)counter].ResetIt();
					}
				}
			}
			this.counter = 0f;
			for (; this.counter < this.powers.Length; this.counter++)
			{
				if (this.powers[(int)counter].pickedUp)
				{
					if (!this.thisUndo.powerPicked[(int)counter])
					{
						this.powers[(int)counter].ResetIt();
					}
				}
			}
			// The ice twin is restored when it has moved or when the snapshot says it held power.
			// The fire twin below is restored only on a position change.
			if (this.twinController.iceTwin.position2d != this.thisUndo.icePos || this.thisUndo.iceHasPower)
			{
				if (this.thisUndo.iceHasPower)
				{
					this.twinController.icePickedPower = true;
				}
				else
				{
					if (!this.thisUndo.iceHasPower && this.twinController.iceHasPower)
					{
						this.twinController.ForceLosePower(0);
					}
				}
				Mivolor_FXManager.instance.FX(5, new Vector2(this.twinController.iceTwin.position2d.x,this.twinController.iceTwin.position2d.y), (int) (this.twinController.iceTwin.layer2d - 0.5f));
				this.twinController.lastIcePosition = this.thisUndo.icePos;
				this.twinController.iceTwin.Position2D(new Vector2(this.thisUndo.icePos.x,this.thisUndo.icePos.y));
				this.twinController.iceTwin.StopMoveFromTo();
				this.twinController.iceTwin.StopAnimation();
				this.twinController.iceTwin.ChangeLayer(this.thisUndo.iceLayer);
				this.twinController.iceCollider.position = this.thisUndo.iceCol;
			}
			if (this.twinController.fireTwin.position2d != this.thisUndo.firePos)
			{
				if (this.thisUndo.fireHasPower)
				{
					this.twinController.firePickedPower = true;
					this.twinController.fireHasPower = false;
				}
				else
				{
					if (!this.thisUndo.fireHasPower && this.twinController.fireHasPower)
					{
						this.twinController.ForceLosePower(1);
					}
				}
				Mivolor_FXManager.instance.FX(5, new Vector2(this.twinController.fireTwin.position2d.x,this.twinController.fireTwin.position2d.y), (int) (this.twinController.fireTwin.layer2d - 0.5f));
				this.twinController.lastFirePosition = this.thisUndo.firePos;
				this.twinController.fireTwin.Position2D(new Vector2(this.thisUndo.firePos.x,this.thisUndo.firePos.y));
				this.twinController.fireTwin.StopMoveFromTo();
				this.twinController.fireTwin.StopAnimation();
				this.twinController.fireTwin.ChangeLayer(this.thisUndo.fireLayer);
				this.twinController.fireCollider.position = this.thisUndo.fireCol;
			}
			this.counter = 0f;
			for (; this.counter < this.breakables.Length; this.counter++)
			{
				if (this.thisUndo.fireHasPower || this.thisUndo.iceHasPower)
				{
					if (this.breakables[(int)counter].state != this.thisUndo.breakableState[(int)counter])
					{
						this.breakables[(int)counter].SetState(this.thisUndo.breakableState[(int)counter]);
					}
				}
				else
				{
					if (this.breakables[(int)counter].state != this.thisUndo.breakableState[(int)counter])
					{
						this.breakables[(int)counter].SetState(this.thisUndo.breakableState[(int)counter]);
					}
				}
			}
			// Freezes the twins and the controller's update until FixedUpdatePart runs after the
			// wait.
			this.twinController.twinsCanMove = false;
			this.twinController.shouldUpdate = false;
			this.shouldUndo = true;
			// Rotates the ring once, as after an ordinary undo.
			this.NextUndo();
			this.counter = 0f;
			// Waits two fixed timesteps, counted in frame time. With a 0.02 s fixed step at 60
			// fps, the counter reaches about 0.017, 0.033 and 0.05, so the loop yields three
			// frames.
			while (this.counter < Time.fixedDeltaTime * 2f)
			{
				this.counter += Time.deltaTime;
				yield return null;
			}
			this.FixedUpdatePart();
		}
	}
	/// <summary>
	/// Coroutine that applies the newest snapshot, undoSteps[0], to the live level and then rotates
	/// it to the back of the ring.
	/// </summary>
	public virtual IEnumerator UndoMove()
	{
		// The snapshot is taken before the guard, so thisUndo changes even when the undo is
		// refused.
		this.thisUndo = this.undoSteps[0];
		// An undo is refused while the twins cannot move, after game over, while either twin is
		// transforming, or while undo is disabled.
		if (this.twinController.twinsCanMove && !this.twinController.gameOver && !this.twinController.iceTransforming && !this.twinController.fireTransforming && !this.undoDisabled)
		{
			// The ice and fire animations play only for a twin that did not hold power in the
			// snapshot.
			if (!this.thisUndo.iceHasPower)
			{
				this.twinController.StartCoroutine_Auto(this.twinController.IceAnim(14));
			}
			if (!this.thisUndo.fireHasPower)
			{
				this.twinController.StartCoroutine_Auto(this.twinController.FireAnim(14));
			}
			// Counts one undo down without going below zero. Reaching zero greys out the button,
			// so the ring is never read past the snapshots that were pushed.
			if (this.numberOfUndosLeft > 0)
			{
				this.numberOfUndosLeft--;
			}
			if (this.numberOfUndosLeft == 0)
			{
				this.DisableUndo();
			}
			SN_2dAudio.instance.PlaySound(2);
			if (!this.verifyAchUndo)
			{
				// Checked once, on the first successful undo through this component.
				Mivolor_Client.instance.CheckForAchievement("2864549350");
				this.verifyAchUndo = true;
			}
			this.twinController.twinsCanMove = false;
			this.counter = 0f;
			for (; this.counter < this.boxes.Length; this.counter++)
			{
				if (this.boxes[(int)counter].boxCollider.position != this.thisUndo.boxCol[(int)counter])
				{	
					this.boxes[(int)counter].boxSprite.StopMoveFromTo();
					Mivolor_FXManager.instance.FX(5, new Vector2(this.boxes[(int)counter].boxSprite.position2d.x,this.boxes[(int)counter].boxSprite.position2d.y), (int) (this.boxes[(int)counter].boxSprite.layer2d - 1.5f));
					if (this.boxes[(int)counter].dead)
					{
						this.boxes[(int)counter].dead = false;
						this.boxes[(int)counter].boxShadow.SetTile(this.boxes[(int)counter].boxShadow.GetTile());
					}
					this.boxes[(int)counter].lastBoxPosition = this.thisUndo.boxPos[(int)counter];
					this.boxes[(int)counter].ResetSprite();
					this.boxes[(int)counter].boxSprite.Position2D(new Vector2(this.thisUndo.boxPos[(int)counter].x,this.thisUndo.boxPos[(int)counter].y));
					this.boxes[(int)counter].boxSprite.ChangeLayer(this.thisUndo.boxLayer[(int)counter]);
					this.boxes[(int)counter].boxCollider.position = this.thisUndo.boxCol[(int)counter];
				}
			}
			this.counter = 0f;
			for (; this.counter < this.ghosts.Length; this.counter++)
			{
				// Each ghost is flipped back, and the flag is passed when either twin held power
				// in the snapshot.
				if (!this.thisUndo.fireHasPower && !this.thisUndo.iceHasPower)
				{
					this.ghosts[(int)counter].FlipUndo();
				}
				else
				{
					this.ghosts[(int)counter].FlipUndo(true);
				}
			}
			this.counter = 0f;
			for (; this.counter < this.stars.Length; this.counter++)
			{
				if (this.stars[(int)counter].pickedUp)
				{
					if (!this.thisUndo.starPicked[(int)counter])
					{
						this.stars[(int)counter].ResetIt();
					}
				}
			}
			this.counter = 0f;
			for (; this.counter < this.powers.Length; this.counter++)
			{
				if (this.powers[(int)counter].pickedUp)
				{
					if (!this.thisUndo.powerPicked[(int)counter])
					{
						this.powers[(int)counter].ResetIt();
					}
				}
			}
			if (this.twinController.iceTwin.position2d != this.thisUndo.icePos || this.thisUndo.iceHasPower)
			{
				if (this.thisUndo.iceHasPower)
				{
					this.twinController.icePickedPower = true;
				}
				else
				{
					if (!this.thisUndo.iceHasPower && this.twinController.iceHasPower)
					{
						this.twinController.ForceLosePower(0);
					}
				}
				Mivolor_FXManager.instance.FX(5, new Vector2(this.twinController.iceTwin.position2d.x,this.twinController.iceTwin.position2d.y), (int) (this.twinController.iceTwin.layer2d - 0.5f));
				this.twinController.lastIcePosition = this.thisUndo.icePos;
				this.twinController.iceTwin.Position2D(new Vector2(this.thisUndo.icePos.x,this.thisUndo.icePos.y));
				this.twinController.iceTwin.StopMoveFromTo();
				this.twinController.iceTwin.StopAnimation();
				this.twinController.iceTwin.ChangeLayer(this.thisUndo.iceLayer);
				this.twinController.iceCollider.position = this.thisUndo.iceCol;
			}
			// Besides restoring position, layer and collider, a powered snapshot marks the fire
			// twin as having picked power and clears fireHasPower.
			if (this.twinController.fireTwin.position2d != this.thisUndo.firePos)
			{
				if (this.thisUndo.fireHasPower)
				{
					this.twinController.firePickedPower = true;
					this.twinController.fireHasPower = false;
				}
				else
				{
					if (!this.thisUndo.fireHasPower && this.twinController.fireHasPower)
					{
						this.twinController.ForceLosePower(1);
					}
				}
				Mivolor_FXManager.instance.FX(5, new Vector2(this.twinController.fireTwin.position2d.x,this.twinController.fireTwin.position2d.y), (int) (this.twinController.fireTwin.layer2d - 0.5f));
				this.twinController.lastFirePosition = this.thisUndo.firePos;
				this.twinController.fireTwin.Position2D(new Vector2(this.thisUndo.firePos.x,this.thisUndo.firePos.y));
				this.twinController.fireTwin.StopMoveFromTo();
				this.twinController.fireTwin.StopAnimation();
				this.twinController.fireTwin.ChangeLayer(this.thisUndo.fireLayer);
				this.twinController.fireCollider.position = this.thisUndo.fireCol;
			}
			this.counter = 0f;
			for (; this.counter < this.breakables.Length; this.counter++)
			{
				// When either twin held power in the snapshot, the state is compared against
				// undoSteps[0] but taken from the next older step, undoSteps[1]; otherwise both
				// come from undoSteps[0].
				if (this.thisUndo.fireHasPower || this.thisUndo.iceHasPower)
				{
					if (this.breakables[(int)counter].state != this.thisUndo.breakableState[(int)counter])
					{
						this.breakables[(int)counter].SetState(this.undoSteps[1].breakableState[(int)counter]);
					}
				}
				else
				{
					if (this.breakables[(int)counter].state != this.thisUndo.breakableState[(int)counter])
					{
						this.breakables[(int)counter].SetState(this.thisUndo.breakableState[(int)counter]);
					}
				}
			}
			// Takes the undone move off the move count; RestartLevel instead sets it to zero.
			this.twinController.moves = this.twinController.moves - 1;
			this.twinController.twinsCanMove = false;
			this.twinController.shouldUpdate = false;
			this.shouldUndo = true;
			this.NextUndo();
			this.counter = 0f;
			// Waits one fixed timestep, half the wait RestartLevel uses, before handing control
			// back.
			while (this.counter < Time.fixedDeltaTime)
			{
				this.counter += Time.deltaTime;
				yield return null;
			}
			this.FixedUpdatePart();
		}
	}
	/// <summary>
	/// Copies box sprite positions, truncated layers and collider positions, breakable states, and
	/// star and power pickup flags into the scratch slot. Together with the two TwinInfo calls, it
	/// must run before Switch promotes that slot.
	/// </summary>
	public virtual void GetAll()
	{
		this.counter = 0f;
		while (this.counter < this.boxes.Length)
		{
			this.undoSteps[this.undoSteps.Length - 1].boxPos[(int)counter] = this.boxes[(int)counter].boxSprite.position2d;
			this.undoSteps[this.undoSteps.Length - 1].boxLayer[(int)counter] = (int) this.boxes[(int)counter].boxSprite.layer2d;
			this.undoSteps[this.undoSteps.Length - 1].boxCol[(int)counter] = this.boxes[(int)counter].boxCollider.position;
			this.counter++;
		}
		this.counter = 0f;
		for (; this.counter < this.breakables.Length; this.counter++)
		{
			this.undoSteps[this.undoSteps.Length - 1].breakableState[(int)counter] = this.breakables[(int)counter].state;
		}
		this.counter = 0f;
		for (; this.counter < this.stars.Length; this.counter++)
		{
			this.undoSteps[this.undoSteps.Length - 1].starPicked[(int)counter] = this.stars[(int)counter].pickedUp;
		}
		this.counter = 0f;
		for (; this.counter < this.powers.Length; this.counter++)
		{
			this.undoSteps[this.undoSteps.Length - 1].powerPicked[(int)counter] = this.powers[(int)counter].pickedUp;
		}
	}
	/// <summary>
	/// Fills restartUndo from the live level in the same way as GetAll. Between the breakable loop
	/// and the next two loops, counter is not set back to zero.
	/// </summary>
	public virtual void GetAllStart()
	{
		this.counter = 0f;
		while (this.counter < this.boxes.Length)
		{
			this.restartUndo.boxPos[(int)counter] = this.boxes[(int)counter].boxSprite.position2d;
			this.restartUndo.boxLayer[(int)counter] = (int) this.boxes[(int)counter].boxSprite.layer2d;
			this.restartUndo.boxCol[(int)counter] = this.boxes[(int)counter].boxCollider.position;
			this.counter++;
		}
		this.counter = 0f;
		for (; this.counter < this.breakables.Length; this.counter++)
		{
			this.restartUndo.breakableState[(int)counter] = this.breakables[(int)counter].state;
		}
		for (; this.counter < this.stars.Length; this.counter++)
		{
			this.restartUndo.starPicked[(int)counter] = this.stars[(int)counter].pickedUp;
		}
		for (; this.counter < this.powers.Length; this.counter++)
		{
			this.restartUndo.powerPicked[(int)counter] = this.powers[(int)counter].pickedUp;
		}
	}
	/// <summary>
	/// Writes the fire twin's position, collider position, layer and power flag into the scratch
	/// slot, alongside the data from GetAll.
	/// </summary>
	public virtual void FireTwinInfo(Vector2 thisFirePos, Vector3 thisFireCol, int thisFireLayer, bool fireHasPower)
	{
		this.undoSteps[this.undoSteps.Length - 1].firePos = thisFirePos;
		this.undoSteps[this.undoSteps.Length - 1].fireCol = thisFireCol;
		this.undoSteps[this.undoSteps.Length - 1].fireLayer = thisFireLayer;
		this.undoSteps[this.undoSteps.Length - 1].fireHasPower = fireHasPower;
	}
	/// <summary>
	/// Same as FireTwinInfo, but for the ice twin.
	/// </summary>
	public virtual void IceTwinInfo(Vector2 thisIcePos, Vector3 thisIceCol, int thisIceLayer, bool iceHasPower)
	{
		this.undoSteps[this.undoSteps.Length - 1].icePos = thisIcePos;
		this.undoSteps[this.undoSteps.Length - 1].iceCol = thisIceCol;
		this.undoSteps[this.undoSteps.Length - 1].iceLayer = thisIceLayer;
		this.undoSteps[this.undoSteps.Length - 1].iceHasPower = iceHasPower;
	}
	/// <summary>
	/// Records the fire twin's starting position, collider and layer for RestartLevel; no power
	/// flag is stored.
	/// </summary>
	public virtual void FireTwinInfoStart(Vector2 thisFirePos, Vector3 thisFireCol, int thisFireLayer)
	{
		this.restartUndo.firePos = thisFirePos;
		this.restartUndo.fireCol = thisFireCol;
		this.restartUndo.fireLayer = thisFireLayer;
	}
	public virtual void IceTwinInfoStart(Vector2 thisIcePos, Vector3 thisIceCol, int thisIceLayer)
	{
		this.restartUndo.icePos = thisIcePos;
		this.restartUndo.iceCol = thisIceCol;
		this.restartUndo.iceLayer = thisIceLayer;
	}
	/// <summary>
	/// Pushes the scratch slot to the front of the ring by rotating every slot one place toward the
	/// end. With 21 slots, old [20] becomes [0], old [0] through [19] become [1] through [20], and
	/// the oldest snapshot lands in the scratch slot to be overwritten.
	/// </summary>
	public virtual void Switch()
	{
		if (this.switchAvailable)
		{
			this.counter = this.undoSteps.Length - 2;
			this.otherUndo = this.undoSteps[this.undoSteps.Length - 1];
			// Each pass reads slot i into thisUndo, copies slot i-1 into i, and writes thisUndo
			// into i+1, walking from index 19 down to 1.
			for (; this.counter > 0; this.undoSteps[(int)counter] = this.undoSteps[(int)(counter - 1)], this.undoSteps[(int)(counter + 1)] = this.thisUndo, this.counter--)
			{
				this.thisUndo = this.undoSteps[(int)counter];
			}
			this.undoSteps[0] = this.otherUndo;
			// The count is capped at the ring capacity, so once 20 snapshots exist, older ones are
			// overwritten without raising it.
			if (this.numberOfUndosLeft < this.numberOfUndos)
			{
				this.numberOfUndosLeft++;
			}
			this.switchAvailable = false;
		}
	}
	/// <summary>
	/// Rotates the non-scratch slots one place toward the front, so the snapshot just applied moves
	/// to the back. With 21 slots, old [1] through [19] become [0] through [18], and old [0]
	/// becomes [19]; slot 20 is untouched.
	/// </summary>
	public virtual void NextUndo()
	{
		this.counter = 0f;
		this.otherUndo = this.undoSteps[0];
		for (; this.counter < this.undoSteps.Length - 2; this.counter++)
		{
			this.undoSteps[(int)counter] = this.undoSteps[(int)(counter + 1)];
		}
		this.undoSteps[this.undoSteps.Length - 2] = this.otherUndo;
	}
	public virtual void Main()
	{
	}
}
