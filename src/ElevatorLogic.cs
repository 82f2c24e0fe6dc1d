/*
 * Grows an elevator platform with the director's love value, then marks it ready and redirects
 * players who touch it. Update sets X and Z scale from love while both are under 70. Once that
 * test fails, the state switches to waiting, which is the only state where collisions act.
 */
using UnityEngine;

public class ElevatorLogic : MonoBehaviour {

	const short STATE_HIDDEN = 3,
	STATE_GROWING = 0,
	STATE_WAITING = 1,
	STATE_ESCAPE = 2;

	private short state = STATE_GROWING;

	private float targetX = 70f, //factors to define the obstacle near the floor's borders 
		targetZ = 70f;

	private Vector3 originalScale;

	private GameDirector director;

	public Color growingColor, readyColor;

	// Use this for initialization
	void Start () {
		state = STATE_GROWING;
		originalScale = transform.localScale;
		renderer.material.color = growingColor;
		transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		director= GameObject.Find("GameDirector").GetComponent<GameDirector>();
	}

	public void startGrowing(){
	}
	
	// Update is called once per frame
	void Update () {
		if(state == STATE_GROWING){
			if ( transform.localScale.x < targetX && transform.localScale.z < targetZ){
				// Scale follows love rather than growing in steps. Love 50 gives X and Z of 35,
				// while Y keeps Start's 0.1. Love 100 gives 70, which fails the test on the next
				// frame.
				transform.localScale = new Vector3(targetX*(director.love/100), transform.localScale.y, targetZ*(director.love/100));
			} else {
				state = STATE_WAITING;
				renderer.material.color = readyColor;
				GetComponent<AudioSource>().Play();
			}
		}
	}

	void OnCollisionEnter(Collision collision){
		if (state == STATE_WAITING && collision.gameObject.tag.Equals("Player"))
			collision.gameObject.GetComponent<PlayerLogic>().rollToPoint(transform.position);
	}

	void OnCollisionStay(Collision collision){
	}
}
