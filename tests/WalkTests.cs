using System.Collections.Generic;
using UnityEngine;
using VELRALIX;
using Xunit;

public class WalkTests
{
	static Vector3 Pos => Player.ii.transform.position;

	/// <summary>Clicks a floor point and gives every position the player passes through.</summary>
	static List<Vector3> WalkTo(Vector2 target, float seconds)
	{
		Program.PointAt(target);
		Program.Click();
		var track = new List<Vector3>();
		for (float t = 0; t < seconds; t += Program.Step)
		{
			Program.Wait(Program.Step);
			track.Add(Pos);
		}
		return track;
	}

	[Fact]
	public void PointingAtAnObjectShowsItsLabel()
	{
		Harness.Start();
		Program.PointAt(Scene.Get<Collider2D>("Desk").bounds.center);
		Program.Wait(Program.Step);
		Assert.Equal("Desk", HotSpotsGUI.ii.HotspotText);
		Program.PointAt(new Vector2(-3, -4));
		Program.Wait(Program.Step);
		Assert.Equal("", HotSpotsGUI.ii.HotspotText);
	}

	[Fact]
	public void KeysWalkUntilTheWallAndOntoAnObject()
	{
		Harness.Start();
		// In the default KeyboardAndMouse mode the arrows don't walk.
		Program.Key("left", 1f);
		Assert.Equal(-6f, Pos.x);
		Controls.ii.inputType = InputType.Keyboard;
		Program.Key("left", 4f);
		Assert.True(Player.ii.COLLIDING);
		Assert.False(Player.ii.FACINGRIGHT);
		Assert.InRange(Pos.x, -9f, -7.5f);
		float stopped = Pos.x;
		Program.Key("left", 1f);
		Assert.Equal(stopped, Pos.x);
		// Walking right onto the globe focuses it and shows its label and keys.
		Program.Key("right", 4f);
		Assert.True(Player.ii.FACINGRIGHT);
		Assert.Same(Scene.Get<InteractiveObject>("Globe"), Player.ii.FocusedObject);
		Assert.Equal("Globe", HotSpotsGUI.ii.HotspotText);
	}

	/// <summary>A click on the floor walks there; the desk cuts a notch into the floor: the A* path goes under it, never through.</summary>
	[Fact]
	public void WalkGoesAroundAnObstacle()
	{
		Harness.Start();
		List<Vector3> track = WalkTo(new Vector2(4, -3), 5f);
		// Diagonal steps may clip the notch's corners by less than a node.
		Assert.DoesNotContain(track, p => p.x > -1.25f && p.x < 1.25f && p.y > -3.05f);
		Assert.Contains(track, p => p.y < -3.3f);
		Assert.Equal(4f, Pos.x, 3);
		Assert.Equal(-3f, Pos.y, 3);
		Assert.False(Player.ii.WALKING);
	}

	/// <summary>A click above the floor walks to the floor's edge below it, not off the floor.</summary>
	[Fact]
	public void UnwalkableTargetStopsOnTheFloorEdge()
	{
		Harness.Start();
		WalkTo(new Vector2(-3, 0), 3f);
		Assert.InRange(Pos.y, -2.5f, -2f);
		Assert.InRange(Pos.x, -3.25f, -2.75f);
		Assert.False(Player.ii.WALKING);
	}
}
