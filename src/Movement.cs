/*
 * Moves a player ball from its own input axes, or after rollToPoint automatically toward a point,
 * rolling a child texture object to match. Nothing moves until canMove is called. Axis names get
 * the player number appended, so player 2 reads Horizontal2 and Vertical2. Every translation goes
 * through processWalkDirection, which caps and scales the direction by SPEED, then moves and spins
 * the texture.
 */
using UnityEngine;

public class Movement : MonoBehaviour {

	private const short PLAYER_MOVE = 0, AUTO_MOVE = 1, NO_MOVE = 2;
	
	public Transform cameraTransform;	
	public float SPEED;		
	public GameObject childTextureObject;
	public Quaternion originalRotationValue;  	
	private PlayerLogic playerLogic;
	private short movestate;
	public Texture2D greeneye;
	public  Vector3 walkDirection;	
	private float rotationResetSpeed = 0.01f;
	private Vector3 rollPoint;
	public bool onElevator;

	public GameObject explosionPrefab;
	
	
	// Use this for initialization
	void Start () {

		originalRotationValue = childTextureObject.transform.rotation;
		cameraTransform = GameObject.Find("Main Camera").camera.transform;
		playerLogic = gameObject.GetComponent<PlayerLogic>();
		// -1 matches none of the three states, so Update does nothing until canMove.
		movestate = -1;
		// The green texture is applied only if PlayerLogic already holds 2 when this Start runs.
		if (playerLogic.playerNumber == 2){
			childTextureObject.renderer.material.mainTexture = greeneye;
		}
	}

	public void canMove(){
		movestate = PLAYER_MOVE;
	}
	
	// Update is called once per frame
	void Update () {
		if (movestate == PLAYER_MOVE){ //player movement
			float hor = Input.GetAxis("Horizontal" + playerLogic.playerNumber);
			float ver = Input.GetAxis("Vertical"+ playerLogic.playerNumber);
			
			if(hor == 0 && ver == 0){
				gameObject.transform.Translate(Vector3.zero);
				// Interpolation uses elapsed game time, so at 50 seconds each frame moves halfway
				// back, and after 100 seconds t reaches 1 and snaps to the rest rotation.
				childTextureObject.transform.rotation = Quaternion.Slerp(childTextureObject.transform.rotation, originalRotationValue, Time.time * rotationResetSpeed);
			}
			else{
				Vector3 forward = cameraTransform.TransformDirection(Vector3.forward);
				forward.y = 0 ;
				forward = forward.normalized;						
				// Rotates forward 90 degrees about Y: forward (0,0,1) gives right (1,0,0).
				Vector3 right = new Vector3(forward.z,0,-forward.x);
				// Diagonal input (1,1) has length √2 here and is capped to 1 in
				// processWalkDirection.
				walkDirection = hor * right + ver * forward ;
				processWalkDirection(walkDirection, 1.0f);			
			}
		} else if (movestate == AUTO_MOVE) {
			Vector3 distance = gameObject.transform.position - rollPoint;
			// Beyond 20 units the player rolls toward the exit, in world space.
			if(distance.magnitude > 20){ // Target calculation
				// Flattened direction toward rollPoint: a player at (30,0,0) with the point at the
				// origin gets (-1,0,0).
				float x =(gameObject.transform.position - rollPoint).normalized.x *-1;
				float z =(gameObject.transform.position - rollPoint).normalized.z *-1;
				
				walkDirection = new Vector3(x, 0, z);
				processWalkDirection(walkDirection, 1.0f);
			} else if( (gameObject.transform.position - rollPoint).magnitude > 0.5f){ // TargetReach with offset == 0.5f
				gameObject.transform.Translate(Vector3.zero);
				childTextureObject.transform.rotation = Quaternion.Slerp(childTextureObject.transform.rotation, originalRotationValue, Time.time * rotationResetSpeed);
				onElevator = true;
				GameObject.Find ("GameDirector").GetComponent<GameDirector>().endLevel(true);
			}
			else
			{
				movestate = NO_MOVE;
			}
			
		} else if (movestate == NO_MOVE) { // Relax state after TargetReach
			gameObject.transform.Translate(Vector3.zero);
			childTextureObject.transform.rotation = Quaternion.Slerp(childTextureObject.transform.rotation, originalRotationValue, Time.time * rotationResetSpeed);
		}
	}

	public void rollToPoint(Vector3 point)
	{
		movestate = AUTO_MOVE;
		rollPoint=point;
	}

	public void explode(){
		renderer.enabled = false;
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach(Renderer r in renderers){
			r.enabled = false;
		}
		Projector[] projectors = GetComponentsInChildren<Projector>();
		foreach(Projector p in projectors){
			p.enabled = false;
		}
		// Moving the prefab before Instantiate makes the clone appear at the player's position.
		explosionPrefab.transform.position = this.transform.position;
		Instantiate(explosionPrefab);
	}

	
	void processWalkDirection(Vector3 walk_dir, float onlinefactor){		
		
		// Works on the walkDirection field. Both callers assign it before calling, so it holds the
		// same value as walk_dir.
		if (walkDirection.sqrMagnitude > 1)
			walkDirection = walkDirection.normalized;
		
		// After the cap, SPEED 10 with factor 1 moves at most 10 units per second.
		walkDirection =  new Vector3(walkDirection.x *SPEED *onlinefactor, 0f, walkDirection.z * SPEED * onlinefactor);
		incrementaTextura(walkDirection);				
		gameObject.transform.Translate(walkDirection * Time.deltaTime);			
		
	}
	
	void incrementaTextura(Vector3 direccion){
		Transform textureTransform = childTextureObject.transform;		
		// The axis (z, 0, -x) is perpendicular to the motion, so the texture appears to roll the
		// way the ball travels.
		textureTransform.RotateAroundLocal(new Vector3(direccion.z * Time.deltaTime, 0f, direccion.x * -1 * Time.deltaTime) , Time.deltaTime * 10);		
	}
}
