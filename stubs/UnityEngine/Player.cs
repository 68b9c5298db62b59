// Stand-in for the Unity engine's player: time, screen, input, camera, GUI textures, renderers and
// audio, with only the members that the scripts call. Nothing is drawn and no sound is mixed: a
// played clip and a log line are printed. Host holds the stand-in's own calls, which Unity's player
// makes and no script does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Time {

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeScale = 1.0f;
	}

	public static class Screen {

		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public enum KeyCode {
		Escape,
		F1,
		Space,
		Tab,
		T
	}

	public static class Input {

		internal static Vector3 m_mousePosition;
		internal static bool m_button, m_buttonBefore;
		internal static HashSet<KeyCode> m_keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return m_mousePosition; } }

		public static bool GetMouseButton(int button) {
			return button == 0 && m_button;
		}

		public static bool GetMouseButtonDown(int button) {
			return GetMouseButton(button) && !m_buttonBefore;
		}

		// A typed key goes down and up within one frame.
		public static bool GetKeyDown(KeyCode key) {
			return m_keys.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key) {
			return m_keys.Contains(key);
		}

		// Fire1 is the left mouse button, as in Unity's default input settings.
		public static bool GetButton(string name) {
			return name == "Fire1" && m_button;
		}
	}

	public static class Application {

		internal static bool m_quit;

		public static void Quit() {
			m_quit = true;
		}
	}

	public static class Debug {

		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color) {
		}
	}

	public class Camera : Behaviour {

		public float fieldOfView = 60.0f;

		public static Camera main { get { return Host.FindAll<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); } }

		private float Focal() {
			return Screen.height / 2.0f / (float)Math.Tan(fieldOfView * Math.PI / 360.0);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(Screen.width / 2.0f + v.x / v.z * Focal(), Screen.height / 2.0f + v.y / v.z * Focal(), v.z);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			var v = new Vector3((position.x - Screen.width / 2.0f) / Focal(), (position.y - Screen.height / 2.0f) / Focal(), 1.0f);
			return new Ray(transform.position, transform.rotation * v);
		}
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	// transform.position is the viewport point that the pixel inset is placed at.
	public class GUITexture : Behaviour {

		public Texture texture;
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition) {
			var x = screenPosition.x - transform.position.x * Screen.width - pixelInset.x;
			var y = screenPosition.y - transform.position.y * Screen.height - pixelInset.y;
			return x >= 0.0f && x < pixelInset.width && y >= 0.0f && y < pixelInset.height;
		}
	}

	public class Material : Object {

		public Color color = Color.white;

		public void SetColor(string propertyName, Color color) {
			this.color = color;
		}
	}

	// A unit cube: its bounds are the transform's position and scale.
	public class Renderer : Component {

		private Material m_material;

		public Material material { get { return m_material ?? (m_material = new Material()); } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }

		internal override Component Copy(GameObject go) {
			var r = (Renderer)base.Copy(go);
			r.m_material = null;
			return r;
		}
	}

	public class AudioClip : Object {
		public float length = 1.0f;
	}

	public class AudioSource : Behaviour {

		public void PlayOneShot(AudioClip clip) {
			Console.WriteLine("Sound: " + clip.name);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Console.WriteLine("Sound: " + clip.name);
		}
	}

	public static class Host {

		// One frame of 0.02 s: Start for what has not started, then (unless time stands still)
		// FixedUpdate and a physics step, then Update.
		public static void RunFrame() {
			GameObject.m_all.RemoveAll(g => g.m_destroyed);
			var behaviours = FindAll<MonoBehaviour>();
			foreach (var c in behaviours) {
				Call(c, null);
			}
			if (Time.timeScale > 0.0f) {
				Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
				foreach (var c in behaviours) {
					Call(c, "FixedUpdate");
				}
				Physics.Step();
			}
			Time.deltaTime = 0.02f * Time.timeScale;
			foreach (var c in behaviours) {
				Call(c, "Update");
			}
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += 0.02f;
			Input.m_buttonBefore = Input.m_button;
			Input.m_keys.Clear();
		}

		public static void RunFrames(int count) {
			for (int i = 0; i < count; i++) {
				RunFrame();
			}
		}

		public static void SetMouse(float x, float y) {
			Input.m_mousePosition = new Vector3(x, y, 0.0f);
		}

		public static void SetButton(bool down) {
			Input.m_button = down;
		}

		public static void PressKey(KeyCode key) {
			Input.m_keys.Add(key);
		}

		public static bool quit { get { return Application.m_quit; } }

		// The live components of a type: enabled, on objects active in the hierarchy.
		public static List<T> FindAll<T>() where T : Component {
			return GameObject.m_all.SelectMany(g => g.m_components).OfType<T>().Where(c => c.live).ToList();
		}

		// A new scene: every object is destroyed, and time and input start again.
		public static void Clear() {
			foreach (var g in GameObject.m_all.Where(g => !g.transform.m_parent).ToList()) {
				Object.Destroy(g);
			}
			GameObject.m_all.Clear();
			Time.time = Time.realtimeSinceStartup = 0.0f;
			Time.timeScale = 1.0f;
			Input.m_button = Input.m_buttonBefore = Application.m_quit = false;
			Random.m_random = new System.Random(0);
		}

		// Calls a message by name, private too, as Unity does; Start goes first, once.
		private static void Call(MonoBehaviour c, string message) {
			if (!c.live) {
				return;
			}
			if (!c.m_started) {
				c.m_started = true;
				Send(c, "Start");
			}
			if (message != null) {
				Send(c, message);
			}
		}

		internal static void Send(Component c, string message, params object[] args) {
			var m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) {
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
			}
		}
	}
}
