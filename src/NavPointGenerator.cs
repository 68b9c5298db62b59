/*
 * When m_generate is set, Start replaces the children of m_navPointContainer with nav point
 * instances placed on a regular grid over the container renderer's world bounds. A point is kept
 * only if it lies on screen for m_camera and a sphere cast from the camera reaches it without
 * hitting anything.
 */
using UnityEngine;

public class NavPointGenerator : MonoBehaviour {

	public bool m_generate;
	public Camera m_camera;
	public GameObject m_navPointPrefab;
	public GameObject m_navPointContainer;
	public Vector3 m_density = new Vector3(18, 9, 9);
	public float m_collisionSphereRadius = 0.2f;

	void Start () {

		if (m_generate) {
			GenerateNavPoints();
		}
	}
	
	void Update () {
	
	}
	
	private void GenerateNavPoints() {
		
		// GetComponentsInChildren includes the container's own transform, so that transform is
		// skipped. Destroy takes effect at the end of the frame.
		var childs = m_navPointContainer.transform.GetComponentsInChildren<Transform>();
		foreach (var c in childs) {
			if (c.gameObject != m_navPointContainer) {
				Destroy(c.gameObject);
			}
		}
		
		var x0 = m_navPointContainer.GetComponent<Renderer>().bounds.min.x;
		var x1 = m_navPointContainer.GetComponent<Renderer>().bounds.max.x;
		
		var y0 = m_navPointContainer.GetComponent<Renderer>().bounds.min.y;
		var y1 = m_navPointContainer.GetComponent<Renderer>().bounds.max.y;
		
		var z0 = m_navPointContainer.GetComponent<Renderer>().bounds.min.z;
		var z1 = m_navPointContainer.GetComponent<Renderer>().bounds.max.z;
		
		var widthPointNum = Mathf.RoundToInt(m_density.x);
		var heightPointNum = Mathf.RoundToInt(m_density.y);
		var depthPointNum = Mathf.RoundToInt(m_density.z);
		
		var generated = 0;
		// The bounds are inclusive, giving n + 1 points per axis; the default density yields 19 ×
		// 10 × 10 = 1900 candidates.
		for (var i = 0; i <= widthPointNum; i++) {
			
			for (var j = 0; j <= heightPointNum; j++) {
				
				for (var k = 0; k <= depthPointNum; k++) {
					
					var pos = Vector3.zero;
					// i / n runs from 0 to 1, so the first and last points sit exactly on the min
					// and max bounds.
					pos.x = x0 + i / (float)widthPointNum * (x1 - x0);
					pos.y = y0 + j / (float)heightPointNum * (y1 - y0);
					pos.z = z0 + k / (float)depthPointNum * (z1 - z0);
					
					// Filter out points outside the camera frustum, behind the camera included.
					var screenPos = m_camera.WorldToScreenPoint(pos);
					if (screenPos.z <= 0.0f || screenPos.x <= 0.0f || screenPos.x >= Screen.width ||
						screenPos.y <= 0.0f || screenPos.y >= Screen.height) {
						continue;
					}
					
					// Filter out points behind other geometry.
					var ray = new Ray(m_camera.transform.position, (pos - m_camera.transform.position).normalized);
					// The cast stops at the point's distance, so geometry beyond the point does
					// not reject it.
					if (Physics.SphereCast(ray, m_collisionSphereRadius, (pos - m_camera.transform.position).magnitude)) {
						continue;
					}
					
					var point = Instantiate(m_navPointPrefab) as GameObject;
					point.transform.position = pos;
					point.transform.parent = m_navPointContainer.transform;
					generated++;
				}
			}
		}
		
		Debug.Log(string.Format("{0} nav points created", generated));
	}
}
