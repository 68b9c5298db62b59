/*
 * Steers one fish rigidbody through the aquarium. It starts at a random point from
 * AquariumManager, wanders between random line-of-sight destinations, and turns toward the nearest
 * active food from FoodManager when it is not fleeing. FixedUpdate eases the current speeds back
 * toward their base values, pushes the fish forward, rescales its velocity to the current swim
 * speed, and rotates it toward the look-ahead point at the current turn rate. A "TapStarted"
 * message within range switches the fish to fleeing with boosted speeds. When the flee timer runs
 * out, or when the fish touches the aquarium, a new destination is picked.
 */
using UnityEngine;

public class FishMotion : MonoBehaviour {

	public float m_swimSpeed = 1.0f;
	public float m_turnSpeed = 50.0f;
	public float m_fleeSwimSpeed = 1.2f;
	public float m_fleeTurnSpeed = 60.0f;

	private BoxCollider m_actionArea;
	public Transform m_head;
	public Transform m_tail;
	public Transform m_debug;

	/// <summary>
	/// The flee handlers raise these values, and FixedUpdate decays them back at 0.5 units/s and 50
	/// deg/s. For example, a swim speed of 1.2 returns to 1.0 in 0.4 s.
	/// </summary>
	private float m_currentSwimSpeed = 1.0f;
	private float m_currentTurnSpeed = 50.0f;
	
	private bool m_isFleeing = false;
	private float m_fleeTimer;
	
	private Vector3 m_destination;

	private GameObject m_targetFoodElement = null;
	/// <summary>
	/// The timer is randomised between 0 and 1 s per fish, so closest-food scans happen on
	/// different steps for different fish.
	/// </summary>
	private float m_foodSearchTimer;
	
	private FoodManager m_foodManager;

	private AquariumManager m_aquariumManager;

	public Transform[] m_spineJoints;

	private float m_collisionTimer;

	void Start () {

		m_foodManager = GameObject.Find("_Main").GetComponent<FoodManager>();
		m_foodSearchTimer = Random.Range(0.0f, 1.0f);

		m_aquariumManager = GameObject.Find("_Main").GetComponent<AquariumManager>();
		GetComponent<Rigidbody>().position = m_aquariumManager.GetRandomPoint();

		UpdateDestination();
		// Faces the first destination, so the fish sets off toward it.
		GetComponent<Rigidbody>().rotation = Quaternion.LookRotation(m_destination - GetComponent<Rigidbody>().position);

		// Each fish gets a base speed between half and one and a half times the inspector value,
		// fixed once at start.
		m_swimSpeed *= Random.Range(0.5f, 1.5f);
	}
	
	void OnEnable() {
		Messenger<Vector3, float>.AddListener("TapStarted", OnTapStarted);
	}
	
	void OnDisable() {
		Messenger<Vector3, float>.RemoveListener("TapStarted", OnTapStarted);
	}

	void FixedUpdate () {

		m_currentSwimSpeed = Mathf.MoveTowards(m_currentSwimSpeed, m_swimSpeed, 0.5f * Time.deltaTime);
		m_currentTurnSpeed = Mathf.MoveTowards(m_currentTurnSpeed, m_turnSpeed, 50.0f * Time.deltaTime);

		if (!m_isFleeing) {
			// Food deactivated by FoodElement (eaten or expired) counts as gone. Targets are
			// searched for only while the fish is not fleeing.
			if (m_targetFoodElement == null || !m_targetFoodElement.active) {
				if (m_foodSearchTimer <= 0.0f) {
					m_targetFoodElement = m_foodManager.GetClosestElement(transform.position);
					m_foodSearchTimer = Random.Range(0.0f, 1.0f);
				}
				else {
					m_foodSearchTimer -= Time.deltaTime;
				}
			}
		}
		
		var lookAhead = m_destination;
		if (!m_isFleeing && m_targetFoodElement) {
			lookAhead = m_targetFoodElement.transform.position;
		}
		
		// Move and face the desired look ahead.
		GetComponent<Rigidbody>().AddForce(transform.forward.normalized * m_currentSwimSpeed);

		if (m_isFleeing) {
			// This holds the speed at m_currentSwimSpeed by rescaling the velocity. A zero
			// velocity stays zero because normalising a zero vector gives zero, so after a stop
			// only the added force restarts motion.
			GetComponent<Rigidbody>().velocity = m_currentSwimSpeed * GetComponent<Rigidbody>().velocity.normalized;
		}
		else {
			GetComponent<Rigidbody>().velocity = m_currentSwimSpeed * GetComponent<Rigidbody>().velocity.normalized;
		}
		
		Debug.DrawLine(transform.position, transform.position + GetComponent<Rigidbody>().velocity * 2.0f, Color.white);
		Debug.DrawLine(transform.position, lookAhead, Color.red);
		Debug.DrawLine(transform.position, transform.position + transform.forward.normalized * m_currentSwimSpeed, Color.yellow);

		if (Time.deltaTime > 0.0f) {
			// The rotation is limited to the turn speed in degrees per second; for example, 50
			// deg/s with a 0.02 s step turns at most 1 degree.
			var q = Quaternion.RotateTowards(GetComponent<Rigidbody>().transform.rotation, Quaternion.LookRotation(lookAhead - GetComponent<Rigidbody>().position), m_currentTurnSpeed * Time.deltaTime);
			GetComponent<Rigidbody>().MoveRotation(q);
		}

		if (m_isFleeing) {
			m_fleeTimer -= Time.deltaTime;
			if (m_fleeTimer <= 0.0f) {
				m_isFleeing = false;
				UpdateDestination();
			}
		}
		else if ((transform.localPosition - m_destination).magnitude < 0.1f) {
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			UpdateDestination();
		}

		if (m_debug) {
			m_debug.localPosition = lookAhead;
		}
	}

	public void Reset () {
	}
	
	private void UpdateDestination() {
		m_destination = m_aquariumManager.GetRandomPointInLineOfSight(transform.position, 0.15f, 0.5f);
	}

	private void OnTriggerEnter(Collider other) {

		if (other.gameObject.tag == "Aquarium") {

			GetComponent<Rigidbody>().velocity = Vector3.zero;
			m_collisionTimer = 0.0f;
			UpdateDestination();
		}
	}

	/// <summary>
	/// Touching anything tagged Aquarium stops the fish, resets the stuck timer and re-targets it.
	/// </summary>
	private void OnCollisionEnter(Collision collision) {

		if (collision.collider.gameObject.tag == "Aquarium") {

			GetComponent<Rigidbody>().velocity = Vector3.zero;
			m_collisionTimer = 0.0f;
			UpdateDestination();
		}
	}

	private void OnCollisionStay(Collision collision) {

		if (collision.collider.gameObject.tag == "Aquarium") {

			// After 5 s of continuous contact since the last enter, the fish is stopped and sent
			// to a new destination.
			m_collisionTimer += Time.fixedDeltaTime;
			if (m_collisionTimer >= 5.0f) {
				m_collisionTimer = 0.0f;
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				UpdateDestination();
			}
		}
	}

	public void TapStarted() {

		// The tap source is the Cardboard.SDK object's position with a fixed 1.5 radius; from here
		// on the flee setup matches OnTapStarted.
		Vector3 tappingSource = Cardboard.SDK.gameObject.transform.position;
		float tappingRadius = 1.5f;
		if ((transform.position - tappingSource).magnitude > tappingRadius) {
			return;
		}
		
		Vector3 v = (GetComponent<Rigidbody>().position - tappingSource).normalized;
		v.y = Mathf.Clamp(v.y, -0.35f, 0.35f);
		v.x = Mathf.Clamp(v.x, -0.5f, 0.5f);
		v.Normalize();
		
		m_destination = GetComponent<Rigidbody>().position + v * 1.0f;
		GetComponent<Rigidbody>().velocity = v * Random.Range(0.9f, 1.1f);
		
		m_currentSwimSpeed = m_fleeSwimSpeed;
		m_currentTurnSpeed = m_fleeTurnSpeed;
		
		m_targetFoodElement = null;
		m_foodSearchTimer = Random.Range(0.0f, 1.0f);
		
		m_isFleeing = true;
		m_fleeTimer = Random.Range(2.0f, 4.0f);
	}
	
	private void OnTapStarted(Vector3 pos, float radius) {

		if ((transform.position - pos).magnitude > radius) {
			return;
		}
		
		Vector3 v = (GetComponent<Rigidbody>().position - pos).normalized;
		// Example: the direction (0, 0.8, 0.6) clamps to (0, 0.35, 0.6) and normalises to about
		// (0, 0.50, 0.86), which flattens steep escapes.
		v.y = Mathf.Clamp(v.y, -0.35f, 0.35f);
		v.x = Mathf.Clamp(v.x, -0.5f, 0.5f);
		v.Normalize();
		
		m_destination = GetComponent<Rigidbody>().position + v * 1.0f;
		GetComponent<Rigidbody>().velocity = v * Random.Range(0.9f, 1.1f);
		
		m_currentSwimSpeed = m_fleeSwimSpeed;
		m_currentTurnSpeed = m_fleeTurnSpeed;
		
		// Dropping the food target makes the look-ahead the flee destination, and the search timer
		// is re-randomised.
		m_targetFoodElement = null;
		m_foodSearchTimer = Random.Range(0.0f, 1.0f);
		
		m_isFleeing = true;
		// After 2 to 4 s, FixedUpdate clears the flee state and picks a wander destination.
		m_fleeTimer = Random.Range(2.0f, 4.0f);
	}
	
	private void RotateSpine(float angle) {
		for (int i = 0; i < m_spineJoints.Length; i++) {
			// Every joint gets the same absolute world rotation about z, which replaces its
			// previous rotation.
			m_spineJoints[i].rotation = Quaternion.Euler(0.0f, 0.0f, angle);
		}
	}
}
