/*
 * On each new cursor press, plays the tap sound and raycasts from the main camera to
 * m_tappingPlane. On a hit it spawns the optional effect scaled by m_tapRadius and broadcasts
 * "TapStarted" with the point and radius, which FishMotion uses to make nearby fish flee.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Tap : MonoBehaviour {

	public Collider m_tappingPlane;
	public AudioClip m_sound;
	public GameObject m_effectPrefab;
	public float m_tapRadius = 1.0f;
	
	private bool m_canTap = true;
	
	void Start () {
		
	}
	
	void Update () {

		// Fires once per press, on the frame the cursor goes down.
		if (Cursor.WasPressed()) {
			
			var ray = Camera.main.ScreenPointToRay(Cursor.GetPosition());
			var hits = Physics.RaycastAll(ray);
			
			var point = Vector3.zero;
			var onPlane = false;
			for (int i = 0; i < hits.Length; i++) {
				
				var hit = hits[i];
				if (hit.collider == m_tappingPlane) {
					point = hit.point;
					onPlane = true;
				}
			}
			
			if (m_sound) {
				GetComponent<AudioSource>().PlayOneShot(m_sound);
			}
			
			// A press that misses the tapping plane taps nothing.
			if (!onPlane) {
				return;
			}
			
			if (m_effectPrefab) {
				var fx = Instantiate(m_effectPrefab) as GameObject;
				fx.transform.position = point;

				var sphere = fx.GetComponent<SphereAnimation>();
				if (sphere) {
					// The prefab's destination scale is multiplied by the radius, so a scale of 2
					// with a radius of 1.5 becomes 3.
					sphere.m_destinationScale *= m_tapRadius;
				}
			}
			
			Messenger<Vector3, float>.Broadcast("TapStarted", point, m_tapRadius);
		}
	}
}
