/*
 * Tests the rules beneath the features: where food may drop, the pellet pool limit, the pellet
 * fade, tutorial and idle timing, line-of-sight destinations and nav point placement. Like the
 * feature tests, these run on a fresh scene through Play's commands. Several first deactivate all
 * fish so that eating cannot change pellet counts or lifetimes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the features rest on.
/// </summary>
public class RuleTests : Play {

	private static void RemoveFish() {
		foreach (var fish in Fish()) {
			// Deactivated fish cannot eat, so every pellet keeps its full lifetime and stays in
			// the pool.
			fish.gameObject.SetActiveRecursively(false);
		}
	}

	[Fact]
	public void FoodIsReleasedOnlyWhenFeedingBelowTheTopFifth() {

		var food = GameObject.Find("_Main").GetComponent<FoodManager>();
		// With no pellets released, the closest element is null rather than an error.
		Assert.Null(food.GetClosestElement(Vector3.zero));
		Do("click 640 520");
		// The activity is still tapping here, so a click drops nothing.
		Assert.Empty(Pellets());
		Do("key Tab");
		Do("click 640 600");
		Assert.Empty(Pellets());
		Do("click 640 520");
		var pellet = Pellets()[3];
		// The closest element to a pellet's own position must be that same pellet.
		Assert.Same(pellet.gameObject, food.GetClosestElement(pellet.transform.position));
	}

	[Fact]
	public void AFullPoolSkipsPellets() {

		RemoveFish();
		Do("key Tab");
		Do("mouse 640 520");
		Do("press");
		Do("run 60");
		// Holding the press for 60 frames would release more than the pool holds, so the count
		// stops at 256.
		Assert.Equal(256, Pellets().Count);
	}

	[Fact]
	public void PelletsFadeWithAnEaseInAndComeBackOpaque() {

		RemoveFish();
		Do("key Tab");
		Do("click 640 520");
		var pellet = Pellets()[0];
		var material = pellet.transform.GetChild(0).GetComponent<Renderer>().material;
		Do("run 150");
		// After 150 frames the pellet is still fully opaque.
		Assert.Equal(1.0f, material.color.a);
		Do("run 75");
		var t = Get<float>(pellet, "m_timer") - 4.0f;
		Assert.InRange(t, 0.2f, 0.8f);
		// With t as the time past 4 s, the alpha is 1 − t², for example t 0.5 gives 0.75, so the
		// fade starts slowly.
		Assert.Equal(1.0f - t * t, material.color.a, 3);
		Do("run 30");
		Assert.False(pellet.gameObject.active);
		Do("click 640 520");
		// The same object comes back active, which shows that pellets are reused from the pool
		// with the alpha and timer reset.
		Assert.True(pellet.gameObject.active);
		Assert.Equal(1.0f, material.color.a);
		Assert.True(Get<float>(pellet, "m_timer") < 0.1f);
	}

	[Fact]
	public void TheTutorialHidesEveryScreenAndResumes() {

		Do("click 640 360");
		Do("key F1");
		Do("key T");
		Assert.Equal("none", Program.VisibleScreen());
		Assert.False(Game.paused);
		// Closing help through the tutorial must also restore timeScale, or the game would stay
		// frozen.
		Assert.Equal(1.0f, Time.timeScale);
	}

	[Fact]
	public void AnInteractionPutsOffTheIdleTimeout() {

		// Lowering the timeout makes the idle return reachable within a few dozen frames.
		GameObject.Find("Tutorial").GetComponent<Tutorial>().m_timeout = 1.0f;
		Do("click 640 360");
		Do("run 40");
		Do("hand on");
		Do("hand off");
		Do("run 40");
		// Forty frames after the hand events the tutorial is still hidden, because the interaction
		// restarted the idle count.
		Assert.Equal("hidden", Program.TutorialTexture());
		Do("run 15");
		Assert.Equal("wave", Program.TutorialTexture());
		Assert.Equal(2, Heard("TutorialShown"));
	}

	[Fact]
	public void DestinationsAreInReachAndInSight() {

		var aquarium = GameObject.Find("_Main").GetComponent<AquariumManager>();
		var from = new Vector3(0.0f, 0.0f, 2.0f);
		var rock = new GameObject("Rock");
		rock.transform.position = from + new Vector3(0.3f, 0.0f, 0.0f);
		// The box is 0.1 thick and centred 0.3 to the right, so its near face lies at x 0.25 from
		// the start point.
		rock.AddComponent<BoxCollider>().size = new Vector3(0.1f, 2.0f, 2.0f);
		for (int i = 0; i < 50; i++) {
			var way = aquarium.GetRandomPointInLineOfSight(from, 0.15f, 0.5f) - from;
			Assert.InRange(way.magnitude, 0.15f, 0.5f);
			// Points beyond the rock's near face are out of sight, so every destination must stay
			// left of x 0.25.
			Assert.True(way.x < 0.25f);
		}
	}

	[Fact]
	public void NavPointsAreOnlyMadeInViewAndClearOfGeometry() {

		var points = GameObject.Find("Volume").transform.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.position).ToList();
		Assert.All(points, p => {
			var screen = Camera.main.WorldToScreenPoint(p);
			// Every point must project inside the 1280 × 720 screen.
			Assert.InRange(screen.x, 0.0f, 1280.0f);
			Assert.InRange(screen.y, 0.0f, 720.0f);
		});
		// The grid's back row lies on the back wall, its top row on the water surface.
		Assert.DoesNotContain(points, p => p.z > 3.4f || p.y > 0.9f);
	}
}
