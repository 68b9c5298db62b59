/*
 * Sets the GUITexture's pixel inset from screen fractions, centred on the fractional x and y; for
 * example, a width of 0.5 on a 1920-pixel screen gives 960 pixels with x shifted by −480.
 */
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class TextureScaler : MonoBehaviour {

	public Rect m_rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

	void Start () {
		
		var pos = new Rect();
		pos.width = m_rect.width * Screen.width;
		pos.height = m_rect.height * Screen.height;
		pos.x = m_rect.x * Screen.width - pos.width / 2.0f;
		pos.y = m_rect.y * Screen.height - pos.height / 2.0f;

		GetComponent<GUITexture>().pixelInset = pos;
	}
}
