/*
 * Runs one pooled food pellet. Start attaches a randomly chosen visual model once. Update fades
 * the model out over the last m_fadeOutDuration seconds of m_timeToLive and then deactivates the
 * object, and touching a Fish- or Aquarium-tagged trigger deactivates it at once. OnEnable resets
 * the timer and colour, so a reused pellet starts fresh.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class FoodElement : MonoBehaviour {

	public float m_timeToLive = 5.0f;
	public float m_fadeOutDuration = 1.0f;
	public GameObject[] m_visuals;

	private Renderer m_model;
	private float m_timer = 0.0f;

	public void Start () {

		var model = Instantiate(m_visuals[Random.Range(0, m_visuals.Length)]) as GameObject;
		model.transform.parent = transform;
		model.transform.localPosition = Vector3.zero;
		model.transform.localRotation = Random.rotation;
		m_model = model.GetComponent<Renderer>();

		GetComponent<Rigidbody>().drag *= Random.Range(0.98f, 1.02f);
	}
	
	public void OnEnable () {
		m_timer = 0.0f;

		if (m_model) {
			m_model.material.SetColor("_Color", Color.white);
		}
	}

	public void Update () {

		m_timer += Time.deltaTime;
		if (m_timer >= m_timeToLive - m_fadeOutDuration) {

			// Example: with a time to live of 5 and a fade of 1, a timer of 4.5 gives t = 0.5,
			// halfway along an ease-in quadratic from alpha 1 to 0.
			var t = m_timer - m_timeToLive + m_fadeOutDuration;
			var alpha = Easing.Apply(1.0f, 0.0f, t, m_fadeOutDuration, Easing.Type.EASE_IN_QUADRATIC);
			
			if (m_model) {
				m_model.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, alpha));
			}
		}

		if (m_timer >= m_timeToLive) {
			m_timer = 0.0f;
			gameObject.SetActiveRecursively(false);
		}
	}

	private void OnCollisionEnter(Collision collision) {

		if (GetComponent<Collider>().gameObject.tag == "Fish") {
		}
	}

	private void OnTriggerEnter(Collider other) {

		if (other.gameObject.tag == "Fish" || other.gameObject.tag == "Aquarium") {
			m_timer = 0.0f;
			gameObject.SetActiveRecursively(false);
		}
	}
}
