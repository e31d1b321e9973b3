using UnityEngine;

/// <summary>
/// Drives the rigidbody along x at a speed-based rate and keeps y in [-0.3, 5] and z in [-7, 5].
/// </summary>
public class BarrelRotator : MonoBehaviour {

	Rigidbody rb;

	public float speed;
	// Use this for initialization
	void Awake () {
		rb = GetComponent<Rigidbody> ();
		rb.AddForce (transform.forward * 10000 * Time.deltaTime);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3 (transform.position.x, Mathf.Clamp(transform.position.y, -0.3f,5), Mathf.Clamp (transform.position.z, -7, 5));
		Vector3 velocity = rb.velocity;
		// Overwrites x velocity every frame, e.g. speed 0.5 gives 1.
		velocity.x = 2*speed;
		rb.velocity = velocity;
	}
}
