/*
 * Keeps a fixed pool of m_maxElement food objects that Start creates inactive. While the activity
 * is FEEDING and the cursor is held, Update raycasts from the main camera to m_feedingPlane and
 * activates up to m_elementsPerClick pellets around the hit point every frame. FishMotion calls
 * GetClosestElement to find targets, and FoodElement deactivates pellets, which puts them back in
 * the pool.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class FoodManager : MonoBehaviour {

	public GameObject m_elementPrefab;
	public int m_elementsPerClick = 5;
	public float m_releaseRadius = 0.1f;
	public int m_maxElement = 256;
	public Collider m_feedingPlane;
	public AudioClip m_sound;
	
	private GameObject[] m_elements;
	private float m_soundTimestamp;
	
	void Start () {

		m_soundTimestamp = 0.0f;
		
		m_elements = new GameObject[m_maxElement];
		for (int i = 0; i < m_maxElement; i++) {
			
			m_elements[i] = Instantiate(m_elementPrefab) as GameObject;
			m_elements[i].transform.parent = transform;
			m_elements[i].SetActiveRecursively(false);
		}
	}

	void Update () {

		if (Game.GetActivity() == Game.Activity.FEEDING && Cursor.IsPressed()) {

			// Cursor positions above 80% of the screen height, for example y > 864 on a 1080-pixel
			// screen, release nothing and play no sound.
			if (Cursor.GetPosition().y / Screen.height > 0.8f) {
				return;
			}

			var ray = Camera.main.ScreenPointToRay(Cursor.GetPosition());
			var hits = Physics.RaycastAll(ray);

			var point = Vector3.zero;
			var onPlane = false;
			for (int i = 0; i < hits.Length; i++) {
				
				var hit = hits[i];
				if (hit.collider == m_feedingPlane) {
					point = hit.point;
					onPlane = true;
				}
			}

			// The clip restarts only after its full length has passed, so holding the cursor does
			// not stack overlapping copies.
			if (m_sound && Time.time - m_soundTimestamp >= m_sound.length) {
				m_soundTimestamp = Time.time;
				GetComponent<AudioSource>().PlayOneShot(m_sound);
			}

			// If the ray misses the feeding plane no food is released.
			if (!onPlane) {
				return;
			}

			for (int i = 0; i < m_elementsPerClick; i++) {
				
				// The offsets accumulate, so each pellet lands near the previous one in a random
				// walk rather than around the hit point.
				point += Random.insideUnitSphere * m_releaseRadius;
				var e = GetFreeElement();
				// GetFreeElement returns null when all pellets are active, and the remaining
				// pellets for this frame are skipped.
				if (e) {
					e.transform.position = point;
					e.GetComponent<Rigidbody>().velocity = Vector3.zero;
					e.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
					e.GetComponent<Rigidbody>().MovePosition(point);
					e.SetActiveRecursively(true);
				}
			}
		}
	}

	public GameObject GetClosestElement(Vector3 pos) {
		GameObject best = null;
		float bestDist = float.PositiveInfinity;

		for (int i = 0; i < m_maxElement; i++) {
			
			var e = m_elements[i];
			if (e.active) {
				var dist = (e.transform.position - pos).magnitude;
				if (dist < bestDist) {
					bestDist = dist;
					best = e;
				}
			}
		}
		
		return best;
	}

	private GameObject GetFreeElement() {

		for (int i = 0; i < m_maxElement; i++) {
			
			if (!m_elements[i].active) {
				return m_elements[i];
			}
		}
		
		return null;
	}
}
