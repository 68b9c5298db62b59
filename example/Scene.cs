/*
 * Builds the whole scene in code: camera and Cardboard head, the tank's colliders, the inactive
 * prefab holder, the GUI screens, the tutorial, and _Main, whose game scripts get their prefabs,
 * planes, sounds and containers by field. AddComponent sends OnEnable at once, before those fields
 * are filled. Start comes on the first frame Host runs, by which time the fields are set.
 */
using UnityEngine;

/// <summary>
/// The scene that Unity would load: camera, tank, _Main, GUI, tutorial, Cardboard head and the
/// prefabs kept off-stage. Textures and sounds are blank placeholders.
/// </summary>
public static class Scene {

	public static void Build() {

		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0.0f, 0.5f, 0.0f);
		camera.AddComponent<Camera>();
		var head = new GameObject("CardboardHead");
		head.transform.position = camera.transform.position;
		Cardboard.SDK = head.AddComponent<Cardboard>();

		// The tank is 3 by 2 by 3, from 0.5 to 3.5 in front of the camera. The front glass is close
		// enough to the camera that the nav point casts start inside it.
		var glass = Box("Glass", new Vector3(0.0f, 0.5f, 0.1f), new Vector3(6.0f, 4.0f, 0.02f), "Aquarium");
		// The surface is untagged and lies across the top of the Volume at y 1.0, and it serves as
		// the food manager's feeding plane.
		var surface = Box("Surface", new Vector3(0.0f, 1.0f, 2.0f), new Vector3(3.0f, 0.02f, 3.0f), "Untagged");
		// Each wall is 0.2 thick and placed so its inner face lies on the Volume box: the back
		// spans z 3.5 to 3.7, the left x -1.7 to -1.5 and the bottom y -1.2 to -1.0.
		Box("Back", new Vector3(0.0f, 0.0f, 3.6f), new Vector3(3.4f, 2.4f, 0.2f), "Aquarium");
		Box("Left", new Vector3(-1.6f, 0.0f, 2.0f), new Vector3(0.2f, 2.4f, 3.4f), "Aquarium");
		Box("Right", new Vector3(1.6f, 0.0f, 2.0f), new Vector3(0.2f, 2.4f, 3.4f), "Aquarium");
		Box("Bottom", new Vector3(0.0f, -1.1f, 2.0f), new Vector3(3.4f, 0.2f, 3.4f), "Aquarium");
		var volume = new GameObject("Volume");
		volume.transform.position = new Vector3(0.0f, 0.0f, 2.0f);
		volume.transform.localScale = new Vector3(3.0f, 2.0f, 3.0f);
		// The Renderer's bounds here are its position and scale, which makes this the 3 by 2 by 3
		// tank box. It is also the container whose children AquariumManager picks from.
		volume.AddComponent<Renderer>();

		// Prefabs sit under an inactive object far below the tank.
		var prefabs = new GameObject("Prefabs");
		prefabs.transform.position = new Vector3(0.0f, -100.0f, 0.0f);
		prefabs.SetActiveRecursively(false);
		// The prefabs are added after the holder is deactivated, so their own active flags stay
		// true and only the parent hides them. Instantiate's clones have no parent and so start
		// live.
		var fishPrefabs = new GameObject[] { Fish("Goldfish", prefabs), Fish("Angelfish", prefabs) };
		var navPoint = Child("NavPoint", prefabs);
		var effect = Child("TapEffect", prefabs);
		// The effect grows over 0.5 s to scale 2, so it is at scale 1 after 0.25 s.
		effect.AddComponent<SphereAnimation>().m_destinationScale = new Vector3(2.0f, 2.0f, 2.0f);
		var model = Child("PelletModel", prefabs);
		model.AddComponent<Renderer>();
		var pellet = Child("Pellet", prefabs);
		// With drag 1, each 0.02 s physics step keeps 0.98 of the pellet's velocity.
		pellet.AddComponent<Rigidbody>().drag = 1.0f;
		var pelletCollider = pellet.AddComponent<BoxCollider>();
		pelletCollider.size = new Vector3(0.03f, 0.03f, 0.03f);
		// As a trigger, the pellet's overlaps send OnTriggerEnter rather than collision messages.
		pelletCollider.isTrigger = true;
		pellet.AddComponent<FoodElement>().m_visuals = new GameObject[] { model };

		var gui = new GameObject("GUI");
		var gameScreen = Child("GameScreen", gui);
		// Positions are viewport fractions of the 1280 by 720 screen. Help's 80 by 64 inset covers
		// x 1203.2 to 1283.2 and y 662.4 to 726.4, so "click 1210 670" hits it.
		AddButton("help", new Vector3(0.94f, 0.92f, 0.0f), gameScreen);
		AddButton("tap", new Vector3(0.06f, 0.92f, 0.0f), gameScreen);
		AddButton("feed", new Vector3(0.14f, 0.92f, 0.0f), gameScreen);
		var helpScreen = Child("HelpScreen", gui);
		helpScreen.AddComponent<GUITexture>().texture = new Texture2D { name = "help" };
		helpScreen.AddComponent<TextureScaler>().m_rect = new Rect(0.5f, 0.5f, 1.0f, 1.0f);
		// Deactivated after its components are added, so the help screen starts hidden and
		// VisibleScreen reports GameScreen.
		helpScreen.SetActiveRecursively(false);

		var tutorialObject = new GameObject("Tutorial");
		tutorialObject.AddComponent<AudioSource>();
		var tutorial = tutorialObject.AddComponent<Tutorial>();
		tutorial.m_sound = Clip("chime", 0.5f);
		tutorial.m_textureWave = Child("Wave", tutorialObject).AddComponent<GUITexture>();
		tutorial.m_textureClick = Child("Click", tutorialObject).AddComponent<GUITexture>();

		var main = new GameObject("_Main");
		var game = main.AddComponent<Game>();
		game.m_fishNum = 10;
		game.m_fishPrefabs = fishPrefabs;
		game.m_guiContainer = gui.transform;
		game.m_clickSound = Clip("click", 0.1f);
		var food = main.AddComponent<FoodManager>();
		food.m_elementPrefab = pellet;
		food.m_feedingPlane = surface;
		food.m_sound = Clip("pour", 0.5f);
		// AquariumManager reaches the nav point container through GetComponent<NavPointGenerator>,
		// so both must stay on _Main.
		main.AddComponent<AquariumManager>();
		var tap = main.AddComponent<Tap>();
		tap.m_tappingPlane = glass;
		tap.m_sound = Clip("knock", 0.2f);
		tap.m_effectPrefab = effect;
		tap.m_tapRadius = 1.2f;
		var generator = main.AddComponent<NavPointGenerator>();
		generator.m_generate = true;
		generator.m_camera = camera.GetComponent<Camera>();
		generator.m_navPointPrefab = navPoint;
		generator.m_navPointContainer = volume;
		main.AddComponent<AudioSource>();
	}

	private static GameObject Child(string name, GameObject parent) {
		var child = new GameObject(name);
		// Setting parent keeps the world position, so the next line moves the child onto the
		// parent's origin.
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	private static BoxCollider Box(string name, Vector3 position, Vector3 size, string tag) {
		var box = new GameObject(name) { tag = tag };
		box.transform.position = position;
		var collider = box.AddComponent<BoxCollider>();
		collider.size = size;
		return collider;
	}

	private static GameObject Fish(string name, GameObject prefabs) {
		var fish = Child(name, prefabs);
		fish.tag = "Fish";
		// Mass 0.1 makes AddForce ten times stronger: a force of 1 over one 0.02 s frame adds 0.2
		// to the velocity.
		fish.AddComponent<Rigidbody>().mass = 0.1f;
		fish.AddComponent<BoxCollider>().size = new Vector3(0.12f, 0.06f, 0.12f);
		var motion = fish.AddComponent<FishMotion>();
		motion.m_swimSpeed = 0.3f;
		motion.m_turnSpeed = 120.0f;
		return fish;
	}

	private static void AddButton(string name, Vector3 position, GameObject screen) {
		var button = Child(name, screen);
		button.transform.position = position;
		button.AddComponent<GUITexture>().pixelInset = new Rect(0.0f, 0.0f, 80.0f, 64.0f);
		var script = button.AddComponent<Button>();
		script.m_normalTexture = new Texture2D { name = name + "-normal" };
		script.m_rollOverTexture = new Texture2D { name = name + "-over" };
		script.m_pressedTexture = new Texture2D { name = name + "-pressed" };
		script.m_sound = Clip("button", 0.1f);
	}

	private static AudioClip Clip(string name, float length) {
		return new AudioClip { name = name, length = length };
	}
}
