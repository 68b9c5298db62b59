/*
 * Renders a GUITexture button that shows its normal, roll-over or pressed texture depending on the
 * shared Cursor, and on a press plays an optional clip and broadcasts "ButtonPressed" with the
 * object's name through Messenger. Start sizes and places the inset once, and Update hit-tests the
 * cursor every frame to choose one of the three handlers.
 */
using UnityEngine;

public class Button : MonoBehaviour {

	private const float MIN_FOCUS_DURATION = 0.05f;

	public Texture2D m_normalTexture;
	public Texture2D m_rollOverTexture;
	public Texture2D m_pressedTexture;
	public AudioClip m_sound;
	public GameObject m_cursor;
	public float m_scale = 1.0f;

	private float m_focusTimer = 0.0f;

	void Start () {

		GetComponent<GUITexture>().texture = m_normalTexture;

		// Sizes are relative to a 1280-pixel-wide layout, so the button scales with screen width;
		// width and x derive from the inset width, height and y from the inset height.
		var width = GetComponent<GUITexture>().pixelInset.width / 1280.0f * Screen.width * m_scale;
		// Example: a 256-pixel inset on a 1920-pixel-wide screen at scale 1 becomes 256 / 1280 *
		// 1920 = 384 pixels.
		var height = GetComponent<GUITexture>().pixelInset.height / 1280.0f * Screen.width * m_scale;
		// The offset is minus half the screen-scaled size, which centres the rect on the object's
		// position; m_scale does not enter this offset.
		var x = -GetComponent<GUITexture>().pixelInset.width / 1280.0f * Screen.width / 2.0f;
		var y = -GetComponent<GUITexture>().pixelInset.height / 1280.0f * Screen.width / 2.0f;
		GetComponent<GUITexture>().pixelInset = new Rect(x, y, width, height);
	}
	
	void Update () {
	
		var p = Cursor.GetPosition();

		if (GetComponent<GUITexture>().HitTest(p)) {
			
			m_focusTimer += Time.deltaTime;
			if (Cursor.WasPressed()) {
				// This skips a press while the pressed texture is still showing, which is the case
				// when the previous frame also registered a press over this button.
				if (GetComponent<GUITexture>().texture != m_pressedTexture) {
					OnCursorUp();
				}
			}
			else {
				OnCursorEnter();
			}
		}
		else {
			m_focusTimer = 0.0f;
			OnCursorExit();
		}
	}

	private void OnCursorEnter() {
		GetComponent<GUITexture>().texture = m_rollOverTexture;
	}
	
	private void OnCursorExit() {
		GetComponent<GUITexture>().texture = m_normalTexture;
	}
	
	private void OnCursorUp() {

		GetComponent<GUITexture>().texture = m_pressedTexture;

		if (m_sound) {
			AudioSource.PlayClipAtPoint(m_sound, Vector3.zero);
		}

		// Listeners such as Game.OnButtonPressed pick their action from this name, so renaming the
		// object changes what the button does.
		Messenger<string>.Broadcast("ButtonPressed", gameObject.name);
	}
}
