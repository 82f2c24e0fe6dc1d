/*
 * A pickup that takes its quantity from the director's precomputed list on Start. When a player's
 * rigidbody enters its trigger, it plays that player's sound, frees its launch point and removes
 * itself.
 */
using UnityEngine;

public class EyeDrop : Entity {

	public GameObject launchPoint;
	
	public float quantity;
	
	// Use this for initialization
	
	protected override void Start(){
		GameDirector director = GameObject.Find("GameDirector").GetComponent<GameDirector>();
		quantity = director.nextEyedropQuantity();
	}
	
	protected override void Update()
	{
	}
	
	public void placeAtPoint(Vector3 point){
		transform.position = point;
	}
	
	public override void changeState(short _state)
	{
		state = _state;
		if(state == FINISH)
		{
			Destroy(gameObject);
		}
		else if (state == ACTIVE)
		{
		}
	}
	
	void OnTriggerEnter(Collider other){
		if (other.rigidbody)
		if (other.tag.Equals("Player")){
			other.GetComponent<AudioSource>().Play();
			// Freeing the point before checkCanCreateMore lets the occupied count fall below the
			// cap.
			launchPoint.tag = GameDirector.FREE_POINT_TAG;
			Destroy(gameObject);
			GameObject.Find ("EyeDropGenerator").GetComponent<EyeDropGenerator>().checkCanCreateMore();
		}
	}
}
