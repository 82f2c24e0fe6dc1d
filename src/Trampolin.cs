using UnityEngine;

public class Trampolin : MonoBehaviour {
	private float BOUNCE_FORCE = 3000f;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter (Collider other) {
		// Only objects tagged Player that have a rigidbody are launched, along the springboard's
		// own up axis.
		if (other.rigidbody && other.tag.Equals("Player")) {
			other.rigidbody.AddForce(BOUNCE_FORCE * transform.up,ForceMode.Impulse);
		}
	}
}
