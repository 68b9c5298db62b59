/*
 * Base class for every test. It rebuilds the game before each test and gives the tests text
 * commands, frame control and observers. xUnit creates a new instance for each test, so the
 * constructor resets Host, clears the palm result, captures console output, subscribes to the
 * messages to record and builds the scene. The captured output and the recorded messages then feed
 * Sounds and Heard. Parallel runs are disabled because Console.SetOut and these static systems are
 * shared by all tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the start's scene and plays it with the start's commands.
/// </summary>
public abstract class Play {

	/// <summary>
	/// Stores recorded message names in arrival order, including duplicates, so Heard can count
	/// repeats.
	/// </summary>
	private readonly List<string> m_heard = new List<string>();
	protected readonly StringWriter m_output = new StringWriter();

	protected Play() {

		Host.Clear();
		PointGrabPlugin.palmResult.isValid = false;
		Console.SetOut(m_output);
		Messenger<string>.AddListener("ButtonPressed", button => m_heard.Add(button));
		Messenger<Vector3, float>.AddListener("TapStarted", (point, radius) => m_heard.Add("TapStarted"));
		foreach (var message in new[] { "GamePaused", "GameResumed", "TutorialShown", "TutorialHidden" }) {
			Messenger.AddListener(message, () => m_heard.Add(message));
		}
		Scene.Build();
		// Two frames run before any test body, so start-up work such as spawning is already done.
		Host.RunFrames(2);
	}

	protected void Do(string command) {
		// Commands are words split on single spaces, and the test fails if Program rejects one.
		Assert.True(Program.Command(command.Split(' ')));
	}

	protected int Heard(string message) {
		return m_heard.Count(m => m == message);
	}

	protected int Sounds(string clip) {
		// Trim also removes a trailing carriage return, so "Sound: knock" matches with either line
		// ending.
		return m_output.ToString().Split('\n').Count(l => l.Trim() == "Sound: " + clip);
	}

	protected static T Get<T>(object o, string field) {
		// Only private or protected instance fields declared on the object's own type are found. A
		// misspelt name makes GetField return null, and then GetValue throws.
		return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	protected static List<FishMotion> Fish() {
		return Host.FindAll<FishMotion>();
	}

	protected static List<FoodElement> Pellets() {
		return Host.FindAll<FoodElement>();
	}

	protected static FishMotion Place(int index, float z) {
		var fish = Fish()[index];
		// Setting the Rigidbody position keeps physics in step. The fish lands at x 0, y 0.5 and
		// the given depth z.
		fish.GetComponent<Rigidbody>().position = new Vector3(0.0f, 0.5f, z);
		return fish;
	}
}
