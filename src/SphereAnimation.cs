using UnityEngine;

/// <summary>
/// The tap effect: grows from nothing to the destination scale, then removes its object.
/// </summary>
public class SphereAnimation : MonoBehaviour {

	private const float DURATION = 0.5f;

	public Vector3 m_destinationScale = Vector3.one;

	private float m_timer = 0.0f;

	void Start () {
		transform.localScale = Vector3.zero;
	}

	void Update () {

		m_timer += Time.deltaTime;
		transform.localScale = m_destinationScale * Mathf.Clamp(m_timer / DURATION, 0.0f, 1.0f);

		if (m_timer >= DURATION) {
			Destroy(gameObject);
		}
	}
}
