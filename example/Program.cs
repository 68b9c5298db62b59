/*
 * Runs the game as a console session. It hooks printers to the game's broadcasts, builds the scene
 * and runs two frames, then reads one command per line until input ends or a script calls
 * Application.Quit. Each command sets mouse, button, key or hand state and runs frames through
 * Host. A status line follows every line read, and an unknown command or a wrong word count
 * reprints the usage.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does the host's part of Unity: builds the scene, then runs frames on the player's typed commands,
/// printing what happens and a status line after each command.
/// </summary>
public static class Program {

	private const string COMMANDS = "commands: mouse X Y | press | release | click X Y | key F1|Tab|Space|Escape|T | hand on|off | trigger | run N | show";

	public static void Main() {

		Messenger<string>.AddListener("ButtonPressed", button => Console.WriteLine("ButtonPressed " + button));
		Messenger<Vector3, float>.AddListener("TapStarted", (point, radius) => Console.WriteLine("TapStarted " + point + " " + radius));
		foreach (var message in new[] { "GamePaused", "GameResumed", "TutorialShown", "TutorialHidden" }) {
			// Each foreach pass has its own message variable, so each lambda prints its own name.
			Messenger.AddListener(message, () => Console.WriteLine(message));
		}

		Scene.Build();
		Host.RunFrames(2);
		Console.WriteLine(COMMANDS);
		PrintStatus();

		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines run no command but still print the status.
			if (words.Length > 0 && !Command(words)) {
				Console.WriteLine(COMMANDS);
			}
			PrintStatus();
		}
	}

	public static bool Command(string[] words) {

		KeyCode key;
		// Matches the word and the word count together: "click 10 20" becomes "click 3", and a
		// wrong count falls to default.
		switch (words[0] + " " + words.Length) {
		case "mouse 3":
			Host.SetMouse(Number(words[1]), Number(words[2]));
			break;
		case "press 1":
		case "release 1":
			Host.SetButton(words[0] == "press");
			break;
		// The button is down for one frame here and released on the frame run below, so a click
		// spans two frames. WasPressed is true on the first of them if the button was up before.
		case "click 3":
			Host.SetMouse(Number(words[1]), Number(words[2]));
			Host.SetButton(true);
			Host.RunFrame();
			Host.SetButton(false);
			break;
		case "key 2":
			if (!Enum.TryParse(words[1], out key)) {
				return false;
			}
			Host.PressKey(key);
			break;
		case "hand 2":
			PointGrabPlugin.palmResult.isValid = words[1] == "on";
			break;
		case "trigger 1":
			foreach (var fish in Host.FindAll<FishMotion>()) {
				fish.TapStarted();
			}
			break;
		// Returns early so only the N frames run, with no extra one.
		case "run 2":
			Host.RunFrames(int.Parse(words[1]));
			return true;
		case "show 1":
			foreach (var fish in Host.FindAll<FishMotion>()) {
				Console.WriteLine(string.Format("{0} {1} speed {2:0.00}", fish.name, fish.transform.position, fish.GetComponent<Rigidbody>().velocity.magnitude));
			}
			foreach (var pellet in Host.FindAll<FoodElement>()) {
				Console.WriteLine("pellet " + pellet.transform.position);
			}
			return true;
		default:
			return false;
		}
		// Input takes effect on the next frame.
		Host.RunFrame();
		return true;
	}

	private static float Number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	public static string VisibleScreen() {
		// Find sees only objects active in the hierarchy, so this names the screen that is shown,
		// GameScreen first if both are.
		return GameObject.Find("GameScreen") ? "GameScreen" : GameObject.Find("HelpScreen") ? "HelpScreen" : "none";
	}

	public static string TutorialTexture() {
		var tutorial = GameObject.Find("Tutorial").GetComponent<Tutorial>();
		return tutorial.m_textureWave.enabled ? "wave" : tutorial.m_textureClick.enabled ? "click" : "hidden";
	}

	private static void PrintStatus() {
		Console.WriteLine(string.Format("[{0:0.00}s] activity {1}, screen {2}, paused {3}, fish {4}, pellets {5}, tutorial {6}",
			Time.realtimeSinceStartup, Game.GetActivity(), VisibleScreen(), Game.paused, Host.FindAll<FishMotion>().Count,
			Host.FindAll<FoodElement>().Count, TutorialTexture()));
	}
}
