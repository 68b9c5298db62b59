/*
 * Holds game-wide state in statics. The current Activity is read by FoodManager, and the paused
 * flag is mirrored by Pause and Resume into Time.timeScale and announced as "GamePaused" or
 * "GameResumed". Start spawns m_fishNum fish spread across the prefab list. Update handles
 * keyboard shortcuts and closes the help screen on a fresh press, and button and tutorial messages
 * switch the activity or the screen.
 */
using UnityEngine;

public class Game : MonoBehaviour {

	public enum Activity {
		CLEANING,
		FEEDING,
		TAPPING
	}

	public const string VERSION = "1.0.12";

	public int m_fishNum;
	public Transform m_guiContainer;
	public GameObject[] m_fishPrefabs;
	public AudioClip m_clickSound;

	private static Activity m_activity;
	private string m_currentScreen;
	/// <summary>
	/// Starting as true means a press already held at startup is not treated as a new press.
	/// </summary>
	private bool m_wasPressed = true;

	void Start () {

		m_activity = Activity.TAPPING;
		
		for (int i = 0; i < m_fishNum; i++) {
			
			// The prefabs are split into contiguous groups; for example, 10 fish with 3 prefabs
			// use indices 0,0,0,0,1,1,1,2,2,2.
			var fish = Instantiate(m_fishPrefabs[(int)(i / (float)m_fishNum * m_fishPrefabs.Length)]) as GameObject;
			fish.name = string.Format("Fish{0:00}", i);
			fish.transform.parent = transform;
		}
	}
	
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		else if (Input.GetKeyDown(KeyCode.F1)) {
			
			if (m_paused) {
				GetComponent<AudioSource>().PlayOneShot(m_clickSound);
				SetScreen("GameScreen");
				Resume();
			}
			else {
				GetComponent<AudioSource>().PlayOneShot(m_clickSound);
				SetScreen("HelpScreen");
				Pause();
			}
		}
		else if (Input.GetKeyDown(KeyCode.Space)) {

			Instantiate(m_fishPrefabs[Random.Range(0, m_fishPrefabs.Length)]);
		}
		else if (Input.GetKeyUp(KeyCode.Tab)) {
			m_activity = (m_activity == Activity.FEEDING) ? Activity.TAPPING : Activity.FEEDING;
		}

		var pressed = Cursor.IsPressed();
		if (m_currentScreen == "HelpScreen" && pressed && !m_wasPressed) {
			GetComponent<AudioSource>().PlayOneShot(m_clickSound);
			SetScreen("GameScreen");
			Resume();
		}
		m_wasPressed = pressed;
	}
	
	void OnEnable() {

		Messenger<string>.AddListener("ButtonPressed", OnButtonPressed);

		Messenger.AddListener("TutorialShown", OnTutorialShown);
		Messenger.AddListener("TutorialHidden", OnTutorialHidden);
	}
	
	void OnDisable() {

		Messenger<string>.RemoveListener("ButtonPressed", OnButtonPressed);
		
		Messenger.RemoveListener("TutorialShown", OnTutorialShown);
		Messenger.RemoveListener("TutorialHidden", OnTutorialHidden);
	}
	
	public static Activity GetActivity() {
		return m_activity;
	}
	
	public void OnButtonPressed(string button) {

		if (button == "help") {
			// Marking the press as seen keeps the same press that hit the help button from closing
			// the help screen in Update.
			m_wasPressed = true;
			SetScreen("HelpScreen");
			Pause();
		}
		else if (button == "tap") {
			m_activity = Activity.TAPPING;
		}
		else if (button == "feed") {
			m_activity = Activity.FEEDING;
		}
	}

	public void OnTutorialShown() {
		Resume();
		// An empty name deactivates every GUI child unless one of them has an empty name.
		SetScreen("");
	}
	
	public void OnTutorialHidden() {
		Resume();
		SetScreen("GameScreen");
	}
	
	private void SetScreen(string name) {
		
		m_currentScreen = name;
		
		for (int i = 0; i < m_guiContainer.GetChildCount(); i++) {
			m_guiContainer.GetChild(i).gameObject.SetActiveRecursively(m_guiContainer.GetChild(i).name == name);
		}
	}
	
	private static bool m_paused = false;
	
	public static bool paused {
		get { return m_paused; }
	}
	
	private void Pause () {
		// The guards make repeated calls harmless: each message is broadcast only when the state
		// actually changes.
		if (!m_paused) {
			Time.timeScale = 0.0f;
			m_paused = true;
			
			Messenger.Broadcast("GamePaused");
		}
	}
	
	private void Resume () {
		if (m_paused) {
			Time.timeScale = 1.0f;
			m_paused = false;
			
			Messenger.Broadcast("GameResumed");
		}
	}
}
