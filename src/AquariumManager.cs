using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks destinations among the nav points that the NavPointGenerator puts in its container.
/// </summary>
public class AquariumManager : MonoBehaviour {

	public Vector3 GetRandomPoint() {
		var points = GetComponent<NavPointGenerator>().m_navPointContainer.transform;
		return points.GetChild(Random.Range(0, points.GetChildCount())).position;
	}

	/// <summary>
	/// A nav point between the two distances with nothing in between, else any nav point.
	/// </summary>
	public Vector3 GetRandomPointInLineOfSight(Vector3 from, float minDistance, float maxDistance) {

		var points = GetComponent<NavPointGenerator>().m_navPointContainer.transform;
		var candidates = new List<Vector3>();
		for (int i = 0; i < points.GetChildCount(); i++) {

			var p = points.GetChild(i).position;
			var distance = (p - from).magnitude;
			if (distance >= minDistance && distance <= maxDistance && !Physics.Raycast(new Ray(from, p - from), distance)) {
				candidates.Add(p);
			}
		}

		if (candidates.Count == 0) {
			return GetRandomPoint();
		}
		return candidates[Random.Range(0, candidates.Count)];
	}
}
