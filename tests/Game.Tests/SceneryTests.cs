/*
 * Builds levels with scenery components and checks them against mouse input and the player's
 * movement. It covers clicks on touchable entities, a flare following the mouse and dimming over a
 * blocker, ambient and parked cars, the mailbox wobble, Push zones, and firefly colours. Several
 * tests move the player directly and then count frames until the scenery reacts and settles.
 */
using UnityEngine;
using System.Collections.Generic;
using Xunit;

public class SceneryTests {
	static void Click(Vector3 world) {
		// The button is down for one frame at the world point's screen position, then released;
		// the release takes effect on the next frame run.
		Host.SetMouse(Camera.main.WorldToScreenPoint(world), true);
		Level.Frames(1);
		Host.SetMouse(Camera.main.WorldToScreenPoint(world), false);
	}

	static Entity Touchable(string name, float x, bool canTouch, List<string> clicked) {
		// Type None keeps the 1 by 1 box from obstructing; only its touch settings matter here.
		Entity entity = Program.Box(name, Entity.Type.None, new Vector3(x, 1f, 0f), 1f, 1f);
		entity.canTouch = canTouch;
		entity.touchRadius = 1f;
		entity.onLeftMouseDown = () => clicked.Add(name);
		return entity;
	}

	[Fact]
	public void AClickCallsTheNearestTouchableEntity() {
		var clicked = new List<string>();
		Level.Load(() => {
			Level.Basic();
			Touchable("A", 2f, true, clicked);
			Touchable("B", 3f, true, clicked);
			Touchable("C", 2.4f, false, clicked);
		});
		// C at 2.4 cannot be touched. A is 0.4 away and B 0.6, so A is called.
		Click(new Vector3(2.4f, 1f, 0f));
		// Nothing touchable lies within radius 1 of x 8, so this click calls nothing.
		Click(new Vector3(8f, 1f, 0f));
		Assert.Equal(new[] { "A" }, clicked);
	}

	[Fact]
	public void TheFlareFollowsTheMouseAndDimsOverABlocker() {
		FlareSprite flare = null;
		Level.Load(() => {
			Level.Basic();
			// The 2 by 2 blocker is centred at (5, 3), well above the player.
			Program.Box("Blocker", Entity.Type.FlareBlocker, new Vector3(5f, 3f, 0f), 2f, 2f);
			flare = Program.Box("Flare", Entity.Type.None, Vector3.zero, 0.5f, 0.5f).gameObject.AddComponent<FlareSprite>();
			flare.spriteCenter = Program.Child(flare.gameObject, "Center").AddComponent<SpriteRenderer>();
			flare.spriteHalo = Program.Child(flare.gameObject, "Halo").AddComponent<SpriteRenderer>();
			flare.minCenterAlpha = 0.5f;
			flare.maxCenterAlpha = 1f;
			flare.maxHaloAlpha = 0.8f;
			flare.speed = 2f;
		});
		Level.Frames(120);
		Host.SetMouse(Camera.main.WorldToScreenPoint(new Vector3(5f, 3f, 0f)), false);
		Level.Frames(60);
		// Over the blocker the centre falls to minCenterAlpha and the halo to 0.
		Assert.Equal(0.5f, flare.spriteCenter.color.a);
		Assert.Equal(0f, flare.spriteHalo.color.a);
		Host.SetMouse(Camera.main.WorldToScreenPoint(Vector3.zero), false);
		Level.Frames(60);
		Assert.Equal(1f, flare.spriteCenter.color.a);
		// Back at the origin they reach maxCenterAlpha and maxHaloAlpha.
		Assert.Equal(0.8f, flare.spriteHalo.color.a);
	}

	[Fact]
	public void AnAmbientCarTurnsAtItsBoundsAndWaits() {
		AmbientCar car = null;
		Level.Load(() => {
			car = new GameObject("Car").AddComponent<AmbientCar>();
			car.graphics = Program.Child(car.gameObject, "Graphics");
			car.dir = 1;
			car.minX = -2f;
			car.maxX = 2f;
			// Equal min and max fix the wait at bounds to 1 second.
			car.delayMin = car.delayMax = 1f;
		});
		Level.Frames(20);
		float x = car.transform.position.x;
		Assert.True(x > 2f);
		Level.Frames(40);
		// Past maxX 2 the car stands still for the next 40 frames.
		Assert.Equal(x, car.transform.position.x);
		Level.Frames(60);
		Assert.True(car.transform.position.x < -2f);
		// Heading left, the graphics are mirrored on x.
		Assert.Equal(new Vector3(-1f, 1f, 1f), car.graphics.transform.localScale);
		Level.Frames(60);
		// After its wait at minX the car heads right again.
		Assert.True(car.transform.position.x > -1f);
	}

	[Fact]
	public void AMailboxWobblesWhileStoodOnAndSettlesAfter() {
		Mailbox mailbox = null;
		Global.player = null; // as in a game's first level
		Level.Load(() => {
			Level.Basic();
			mailbox = Program.Box("Mailbox", Entity.Type.Obstruction, new Vector3(3f, 0.5f, 0f), 1f, 1f).gameObject.AddComponent<Mailbox>();
			mailbox.graphics = Program.Child(mailbox.gameObject, "Graphics");
			Program.Animate(mailbox.gameObject, Program.Animation("Wobble", 4, 12f, false));
		});
		Level.Frames(1);
		// The mailbox spans x 2.5 to 3.5 with its top at 1. This puts the player on its top, right
		// of centre.
		Global.player.transform.position = new Vector3(3.4f, 1f, 0f);
		Level.Frames(5);
		Assert.Equal("Wobble", mailbox.GetComponent<SpriteAnimator>().currentAnimation.name);
		// Within 5 frames the wobble plays and the graphics lean right.
		Assert.True(mailbox.graphics.transform.up.x > 0.3f);
		Level.Hold(20, KeyCode.RightArrow);
		Level.Frames(10);
		Assert.NotEqual(Vector3.up, mailbox.graphics.transform.up);
		Level.Frames(60);
		// The graphics are still swinging 10 frames after the player leaves, and upright 60 frames
		// later.
		Assert.Equal(Vector3.up, mailbox.graphics.transform.up);
	}

	[Fact]
	public void AParkedCarTopSinksAndLeansWhileStoodOnAndSettlesAfter() {
		ParkedCar car = null;
		Global.player = null; // as in a game's first level
		Level.Load(() => {
			Level.Basic();
			car = new GameObject("Car").AddComponent<ParkedCar>();
			car.transform.position = new Vector3(3f, 0f, 0f);
			car.graphics = Program.Child(car.gameObject, "Graphics");
			car.top = Program.Child(car.graphics, "Top").transform;
			car.top.localPosition = Vector3.up;
			// The roof is 2 wide and 1 tall, so it spans x 2 to 4 with its top at 1.
			car.topEntities = new[] { Program.Box("Roof", Entity.Type.Obstruction, new Vector3(3f, 0.5f, 0f), 2f, 1f) };
			car.topLowerTo = new Vector3(0f, 0.8f, 0f);
			car.topLowerSpeed = 5f;
			car.leanAmount = 0.5f;
			car.resetTime = 0.5f;
		});
		Level.Frames(1);
		// This stands the player on the roof's right end.
		Global.player.transform.position = new Vector3(3.8f, 1f, 0f);
		Level.Frames(30);
		Assert.InRange(car.top.localPosition.y, 0.8f, 0.85f);
		// Within 30 frames the top has sunk to about topLowerTo's 0.8 and leans toward the
		// player's side.
		Assert.True(car.top.up.x > 0.3f);
		Level.Hold(20, KeyCode.RightArrow);
		Level.Frames(40);
		Assert.Equal(Vector3.up, car.top.localPosition);
		// 40 frames after the player runs off, the top is back at local (0, 1, 0) and upright.
		Assert.Equal(Vector3.up, car.top.up);
	}

	[Fact]
	public void PushMovesThePlayerAlongItsUpWhileTheyOverlap() {
		Level.Load(() => {
			Level.Basic();
			Entity push = Program.Box("Push", Entity.Type.Push, new Vector3(0f, 1f, 0f), 2f, 2f);
			// Turning by −90° about z points the box's up along +x.
			push.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
			push.gameObject.AddComponent<Push>().speed = 3f;
		});
		Level.Frames(120);
		// The player is pushed right at speed 3 until it stops between 1.5 and 1.6, past the box's
		// right edge at x 1.
		Assert.InRange(Global.player.transform.position.x, 1.5f, 1.6f);
	}

	[Fact]
	public void FirefliesAreColouredByType() {
		Firefly[] flies = new Firefly[2];
		Level.Load(() => {
			for (int i = 0; i < 2; i++) {
				flies[i] = new GameObject("Fly").AddComponent<Firefly>();
				// The casts give types 0 and 1.
				flies[i].type = (Firefly.Type)i;
				flies[i].spriteRenderer = flies[i].gameObject.AddComponent<SpriteRenderer>();
			}
		});
		// The colour is set during the load and compared through Color's RGBA text with three
		// decimals.
		Assert.Equal("RGBA(0.969, 0.675, 0.043, 1.000)", flies[0].spriteRenderer.color.ToString());
		Assert.Equal("RGBA(0.949, 0.184, 0.035, 1.000)", flies[1].spriteRenderer.color.ToString());
	}
}
