/*
 * Plays the full scene through the text commands in Play and checks each feature from the outside.
 * Each test starts from the scene that Play's constructor has just built and run for two frames,
 * then issues commands, advances frames and inspects the results. Results come from private fields
 * read by reflection, the captured console output and the messages Play records. Heard and Sounds
 * count everything since the test began, so earlier commands in a test add to their totals.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each feature of the game.
/// </summary>
public class FeatureTests : Play {

	[Fact]
	public void StartSpawnsNamedFishOnNavPoints() {

		// GetComponentsInChildren also returns the Volume's own transform first, so Skip(1) leaves
		// only the nav point children.
		var points = GameObject.Find("Volume").transform.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.position).ToList();
		// The log line is read from the console output that Play captures, so its count must equal
		// the number of children found in the scene.
		Assert.Contains(points.Count + " nav points created", m_output.ToString());
		// The "{0:00}" format pads to two digits, so index 7 gives "Fish07", and the ten names
		// must match in the order FindAll returns the fish.
		Assert.Equal(Enumerable.Range(0, 10).Select(i => string.Format("Fish{0:00}", i)), Fish().Select(f => f.name));
		// Each fish must sit within 0.02 of some nav point, which holds only before any frame
		// moves it far.
		Assert.All(Fish(), f => Assert.True(points.Min(p => (p - f.transform.position).magnitude) < 0.02f));
		Assert.Equal(Game.Activity.TAPPING, Game.GetActivity());
	}

	[Fact]
	public void FishSwimTowardNewDestinations() {

		// For unit vectors an angle θ apart, the difference has length 2·sin(θ/2), so the 0.45
		// limit allows about 26 degrees between heading and destination.
		Assert.All(Fish(), f => {
			var way = Get<Vector3>(f, "m_destination") - f.transform.position;
			Assert.True((f.transform.forward - way.normalized).magnitude < 0.45f);
		});
		// Pressed against the back wall: a new destination on contact, and another after 5 s.
		var fish = Fish()[0];
		// A set keeps only distinct values, so it counts how many different destinations appear
		// rather than how many frames ran.
		var destinations = new HashSet<Vector3>();
		// Fish 0 is put back at z 3.6 before every frame, so it stays against the wall. The count
		// of 2 depends on 260 frames covering the contact change plus the 5 s one and no more.
		for (int i = 0; i < 260; i++) {
			Place(0, 3.6f);
			Host.RunFrame();
			destinations.Add(Get<Vector3>(fish, "m_destination"));
		}
		Assert.Equal(2, destinations.Count);

		destinations.Clear();
		// With the fish left free for 1500 frames, it must choose at least five distinct
		// destinations.
		for (int i = 0; i < 1500; i++) {
			Host.RunFrame();
			destinations.Add(Get<Vector3>(fish, "m_destination"));
		}
		Assert.True(destinations.Count >= 5);
		Assert.All(Fish(), f => Assert.InRange(f.transform.position.y, -1.2f, 1.2f));
	}

	[Fact]
	public void TapOnTheGlassScaresOnlyFishNearIt() {

		Do("key Tab");
		Do("click 640 520");
		Do("run 60");
		// Fish 0 at z 0.6 sits near the glass, and fish 1 at z 3.0 sits far from it.
		var near = Place(0, 0.6f);
		var far = Place(1, 3.0f);
		Assert.NotNull(Get<GameObject>(near, "m_targetFoodElement"));
		Do("key Tab");
		Do("mouse 640 360");
		Do("press");
		// Single also asserts that the press created exactly one sphere effect.
		var effect = Host.FindAll<SphereAnimation>().Single();
		Do("run 10");
		Assert.Equal(2.4f, effect.m_destinationScale.x, 3);
		// The total includes every TapStarted heard since the test began, not only the one from
		// this press.
		Assert.Equal(2, Heard("TapStarted"));
		Assert.Equal(2, Sounds("knock"));
		Assert.True(Get<bool>(near, "m_isFleeing"));
		Assert.Null(Get<GameObject>(near, "m_targetFoodElement"));
		Assert.False(Get<bool>(far, "m_isFleeing"));
		Do("release");
		// After release, 200 frames let the effect finish and remove itself and let the fleeing
		// state end.
		Do("run 200");
		Assert.Empty(Host.FindAll<SphereAnimation>());
		Assert.False(Get<bool>(near, "m_isFleeing"));
	}

	[Fact]
	public void CardboardTriggerScaresFishNearTheHead() {

		// The head-relative distances mirror the tap test: 1.0 is near enough to flee and 3.0 is
		// not.
		var near = Place(0, 1.0f);
		var far = Place(1, 3.0f);
		Do("trigger");
		Assert.True(Get<bool>(near, "m_isFleeing"));
		Assert.False(Get<bool>(far, "m_isFleeing"));
	}

	[Fact]
	public void FeedingReleasesPelletsThatFishSeekAndEat() {

		Do("key Tab");
		Do("run 30");
		// This click while feeding must drop nothing, and the one at y 520 drops five pellets.
		Do("click 640 200");
		Assert.Empty(Pellets());
		Do("click 640 520");
		Assert.Equal(5, Pellets().Count);
		Assert.All(Pellets(), p => Assert.InRange(p.transform.position.y, 0.4f, 1.6f));
		Do("click 640 520");
		Assert.Equal(1, Sounds("pour"));
		Do("run 60");
		// Every fish must target one of the active pellets, which requires the 60 frames after
		// dropping.
		Assert.All(Fish(), f => Assert.Contains(Get<GameObject>(f, "m_targetFoodElement").GetComponent<FoodElement>(), Pellets()));

		var pellet = Pellets()[0];
		// Moving the Rigidbody rather than the transform puts fish 0 on the pellet as physics sees
		// it, so a single frame is enough for it to eat the pellet.
		Place(0, 0.0f).GetComponent<Rigidbody>().position = pellet.transform.position;
		Do("run 1");
		Assert.False(pellet.gameObject.active);
		Do("run 250");
		// Once eaten, a pellet no longer appears in Pellets. After 250 more frames none remain.
		Assert.Empty(Pellets());
	}

	[Fact]
	public void TabAndButtonsSwitchActivity() {

		Do("key Tab");
		Assert.Equal(Game.Activity.FEEDING, Game.GetActivity());
		Do("key Tab");
		Assert.Equal(Game.Activity.TAPPING, Game.GetActivity());
		// The centre click comes first and leaves the tutorial, as the tutorial test shows, before
		// the buttons at y 662 are clicked.
		Do("click 640 360");
		Do("click 179 662");
		Assert.Equal(Game.Activity.FEEDING, Game.GetActivity());
		Do("click 77 662");
		Assert.Equal(Game.Activity.TAPPING, Game.GetActivity());
	}

	[Fact]
	public void ButtonSwapsTexturesAndBroadcastsItsNameOncePerPress() {

		Do("click 640 360");
		Do("run 1");
		var button = GameObject.Find("feed").GetComponent<GUITexture>();
		// An inset of -40, -32 with size 80 × 64 centres the button's 80 × 64 pixel image on its
		// position.
		Assert.Equal(new Rect(-40.0f, -32.0f, 80.0f, 64.0f), button.pixelInset);
		Do("mouse 179 662");
		Assert.Equal("feed-over", button.texture.name);
		Do("press");
		Assert.Equal("feed-pressed", button.texture.name);
		Do("run 5");
		// The button stays held for five frames, yet its name is broadcast only once.
		Assert.Equal(1, Heard("feed"));
		Assert.Equal(1, Sounds("button"));
		Do("release");
		Do("mouse 640 360");
		Assert.Equal("feed-normal", button.texture.name);
	}

	[Fact]
	public void HelpPausesUntilF1OrANewPress() {

		Do("click 640 360");
		Do("key F1");
		Assert.Equal("HelpScreen", Program.VisibleScreen());
		Assert.True(Game.paused);
		// A timeScale of 0 is what freezes the fish, and the next lines check this by comparing
		// positions across 10 frames.
		Assert.Equal(0.0f, Time.timeScale);
		var position = Fish()[0].transform.position;
		Do("run 10");
		Assert.Equal(position, Fish()[0].transform.position);
		Do("key F1");
		Assert.Equal("GameScreen", Program.VisibleScreen());
		Assert.False(Game.paused);

		// The press on the help button does not close help; the next press does.
		Do("mouse 1203 662");
		Do("press");
		Do("run 3");
		Assert.Equal("HelpScreen", Program.VisibleScreen());
		Do("release");
		Do("press");
		Assert.Equal("GameScreen", Program.VisibleScreen());
		// Each count is two: one pause and resume from the F1 pair, and one from the help button
		// press and the following press.
		Assert.Equal(new[] { 2, 2 }, new[] { Heard("GamePaused"), Heard("GameResumed") });
	}

	[Fact]
	public void TutorialGoesFromWaveToClickToHiddenAndBackOnT() {

		Assert.Equal("wave", Program.TutorialTexture());
		Assert.Equal("none", Program.VisibleScreen());
		Do("hand on");
		Assert.Equal("click", Program.TutorialTexture());
		Do("hand off");
		Assert.Equal("wave", Program.TutorialTexture());
		Do("hand on");
		Do("click 640 360");
		Assert.Equal("hidden", Program.TutorialTexture());
		Assert.False(PointGrabPlugin.cameraViewVisible);
		Assert.Equal("GameScreen", Program.VisibleScreen());
		Do("key T");
		Assert.Equal("wave", Program.TutorialTexture());
		Assert.True(PointGrabPlugin.cameraViewVisible);
		// The tutorial is shown at start and again on T, and it is hidden once by the click.
		Assert.Equal(new[] { 2, 1 }, new[] { Heard("TutorialShown"), Heard("TutorialHidden") });
	}

	[Fact]
	public void SpaceAddsAFish() {

		Do("key Space");
		Assert.Equal(11, Fish().Count);
	}

	[Fact]
	public void EscapeQuits() {

		Do("key Escape");
		Assert.True(Host.quit);
	}
}
