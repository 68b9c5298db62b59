using UnityEngine;

/// <summary>
/// Cycles a gesture tutorial: wave until a hand is seen, then click, then hide until idle for the
/// timeout.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Tutorial : MonoBehaviour {

	public GUITexture m_textureWave;
	public GUITexture m_textureClick;
	public AudioClip m_sound;
	public float m_timeout = 60.0f;

	private enum State {
		HIDDEN,
		WAVE,
		CLICK
	}
	private State m_state;
	private float m_timer;
	private float m_lastUpdateTime;
	
	void Start () {
		m_lastUpdateTime = Time.realtimeSinceStartup;
		SetState(State.WAVE);
	}
	
	void Update () {
		
		// Real time is used because the game may be paused at zero time scale while the tutorial
		// still needs to count.
		var dt = Time.realtimeSinceStartup - m_lastUpdateTime;
		m_lastUpdateTime = Time.realtimeSinceStartup;

		switch (m_state) {
			
		case State.HIDDEN:
			
			// If there is an interaction, reset the hidden timer.
			if (CheckInteraction()) {
				m_timer = 0.0f;
			}
			
			// If the timer is over, go back to the wave tutorial.
			m_timer += dt;
			if (m_timer >= m_timeout || Input.GetKeyDown(KeyCode.T)) {
				SetState(State.WAVE);
			}
			
			break;
			
		case State.WAVE:
			
			// If we see a hand, go to the click tutorial.
			if (PointGrabPlugin.palmResult.isValid) {
				SetState(State.CLICK);
			}
			
			// If there was an interaction during this state, hide the tutorial.
			else if (Input.GetButton("Fire1")) {
				SetState(State.HIDDEN);
			}
			
			break;
			
		case State.CLICK:
			
			// If we lost the hand, go back to wave tutorial.
			if (!PointGrabPlugin.palmResult.isValid) {
				SetState(State.WAVE);
			}
			
			// If the hand clicked, hide the tutorial.
			else if (Cursor.IsPressed()) {
				SetState(State.HIDDEN);
			}
			
			break;
		}
	}
	
	private void SetState(State state) {
		
		switch (state) {
			
		case State.HIDDEN:
			
			m_timer = 0.0f;
			m_textureWave.enabled = false;
			m_textureClick.enabled = false;
			PointGrabPlugin.cameraViewVisible = false;
			
			GetComponent<AudioSource>().PlayOneShot(m_sound);

			Messenger.Broadcast("TutorialHidden");
			
			break;
			
		case State.WAVE:
			
			m_textureWave.enabled = true;
			m_textureClick.enabled = false;
			PointGrabPlugin.cameraViewVisible = true;
			
			// Only a return from hidden announces the tutorial; moving from click back to wave
			// does not.
			if (m_state == State.HIDDEN) {
				Messenger.Broadcast("TutorialShown");
			}
			
			break;
			
		case State.CLICK:
			
			m_textureWave.enabled = false;
			m_textureClick.enabled = true;

			GetComponent<AudioSource>().PlayOneShot(m_sound);
			
			break;
		}
		
		m_state = state;
	}

	private bool CheckInteraction() {
		return PointGrabPlugin.palmResult.isValid || Input.GetButton("Fire1");
	}
}
