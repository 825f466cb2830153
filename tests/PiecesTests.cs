// Board pieces in shipped levels, built by the game's own builder and played with the host's keys.
// Board x: tiles 52 apart from 58 (the twins' sprites at the tile's x); rows 36 apart.
using System.Linq;
using UnityEngine;
using Xunit;

public class PiecesTests
{
	static Mivolor_TwinController Twins { get { return Mivolor_TwinController.instance; } }

	static T[] All<T>() { return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

	// keys, each given time for the move, a slide or the power to end
	static void Go(params string[] keys) { foreach (string k in keys) Play.Do(k, "wait 4"); }

	static void Undo() { Play.Do("tap UndoButton", "wait 2"); }

	// "wow" plays only once a twin has gone over the edge
	static bool Fell() { return Play.printed.Contains("sound sound18"); }

	[Fact]
	public void ABoxIsPushedOneTileUndoneAndStoppedByAWall()
	{
		Play.Level(1, 6);
		Mivolor_Box box = All<Mivolor_Box>()[0];
		Go("right", "right");
		// 214 = 58 + 3 x 52. The box sprite sits 1 left of and 4 below a twin on the same tile.
		Assert.Equal(new Vector2(214, 266), Twins.iceTwin.position2d);
		Assert.Equal(new Vector2(265, 262), box.boxSprite.position2d);
		// The box collider moves one tile in its own space: from -26 to 26.
		Assert.Equal(26f, box.boxCollider.position.x);
		Undo();
		Assert.Equal(new Vector2(213, 262), box.boxSprite.position2d);
		Assert.Equal(-26f, box.boxCollider.position.x);
		// the box reaches the wall, then neither it nor Ice moves while Fire goes on
		Go("right", "right", "right");
		// The box stops at 317; Ice gets one tile further and stops at 266; Fire goes on to 318 =
		// 58 + 5 x 52.
		Assert.Equal(new Vector2(317, 262), box.boxSprite.position2d);
		Assert.Equal(266f, Twins.iceTwin.position2d.x);
		Assert.Equal(318f, Twins.fireTwin.position2d.x);
	}

	[Fact]
	public void ABoxPushedOffTheBoardFallsAndUndoBringsItBack()
	{
		Play.Level(2, 6);
		Mivolor_Box box = All<Mivolor_Box>()[0];
		Go("right", "down", "right", "up");
		// The box fell but no twin did, so "wow" has not played.
		Assert.True(box.dead);
		Assert.True(box.boxCollider.position.y < -200);
		Assert.Equal(Vector2.zero, box.boxShadow.scale2d);
		Assert.Equal(new Vector2(214, 266), Twins.iceTwin.position2d);
		Assert.False(Fell());
		Undo();
		Assert.False(box.dead);
		Assert.Equal(new Vector2(213, 262), box.boxSprite.position2d);
		Assert.Equal(91f, box.boxCollider.position.y);
		Assert.NotEqual(Vector2.zero, box.boxShadow.scale2d);
	}

	[Fact]
	public void ABreakableHoldsWhileStoodOnBreaksWhenLeftAndDropsATwinSentBack()
	{
		Play.Level(2, 2);
		Mivolor_Breakable floor = All<Mivolor_Breakable>()[0];
		Go("right", "right");
		// Breakable state is 1 while stood on and 2 once left. Undo brings back both the state and
		// Ice.
		Assert.Equal(1, floor.state);
		Go("left");
		Assert.Equal(2, floor.state);
		Undo();
		Assert.Equal(1, floor.state);
		Assert.Equal(214f, Twins.iceTwin.position2d.x);
		Go("left");
		Assert.Equal(2, floor.state);
		Assert.False(Fell());
		Go("right");
		Assert.True(Fell());
		// Ice stepped onto the broken tile and dropped below y 100.
		Assert.True(Twins.iceTwin.position2d.y < 100);
	}

	[Fact]
	public void AGhostGoesAndComesWithEachMoveAndDropsATwinWhenItGoes()
	{
		Play.Level(3, 4);
		Go("right");
		// After one move every ghost's collider is off; after the next they are all on.
		Assert.All(All<Mivolor_Ghost>(), g => Assert.False(g.myCollider.enabled));
		Assert.Contains("sound sound14", Play.printed);
		Go("right");
		Assert.All(All<Mivolor_Ghost>(), g => Assert.True(g.myCollider.enabled));
		Assert.Equal(new Vector2(214, 230), Twins.iceTwin.position2d);
		// Ice steps off the ghost as it goes and Fire steps onto it (no shipped ghost has a wall to hold a twin on it)
		Go("up");
		Assert.True(Fell());
		Assert.True(Twins.fireTwin.position2d.y < 100);
	}

	[Fact]
	public void SlidersAndOilCarryATwinOn()
	{
		Play.Level(2, 3);
		Go("down");
		// One key carries a twin several tiles on the slider or oil.
		Assert.Equal(new Vector2(110, 158), Twins.iceTwin.position2d);
		Assert.Equal(new Vector2(266, 230), Twins.fireTwin.position2d);
		Play.Level(2, 1);
		Go("right", "right");
		Assert.Equal(new Vector2(266, 266), Twins.iceTwin.position2d);
		Assert.Equal(new Vector2(214, 194), Twins.fireTwin.position2d);
	}

	[Fact]
	public void ThePowerFliesFireTwoTilesOverAGap()
	{
		Play.Level(3, 1);
		Go("right", "right");
		Assert.True(Twins.fireHasPower);
		Go("right");
		// Fire lands past the gap: no twin fell and sound7 played.
		Assert.Equal(78f, Twins.fireCollider.position.x);
		Assert.False(Fell());
		Assert.Contains("sound sound7", Play.printed);
	}

	[Fact]
	public void AStarPickedFillsAHudStar()
	{
		Play.Level(1, 3);
		Go("right", "right");
		Assert.Equal(1, Mivolor_Score.instance.starsPicked);
		// Exactly one HUD star is filled: a child of the camera, atlas 2, tile 9 and not scaled to
		// zero.
		Assert.Single(All<SN_2dSprite>(), s => s.myTransform.parent == Camera.main.transform && s.myAtlas == 2 && s.currentTile == 9 && s.scale2d.x > 0);
	}
}
