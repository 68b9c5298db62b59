using UnityEngine;

/// <summary>
/// The pointer the game reads: the mouse position and its left button.
/// </summary>
public static class Cursor {

	public static Vector3 GetPosition() {
		return Input.mousePosition;
	}

	public static bool IsPressed() {
		return Input.GetMouseButton(0);
	}

	/// <summary>
	/// True only on the frame the button went down.
	/// </summary>
	public static bool WasPressed() {
		return Input.GetMouseButtonDown(0);
	}
}
