using UnityEngine;

public class LineCapsule : MonoBehaviour {

	public Transform start;
	public Transform target; 
	LineRenderer line;
	CapsuleCollider capsule;
	public float LineWidth;
	private Color originalColor;
	private bool stay = false;
	public bool colliding = false;
	private int collNum; //por cada collision enter se suma uno y por cada collision exit se resta uno.

	// Use this for initialization
	void Start () {
	
		line = GetComponent<LineRenderer>();
		// A trigger capsule along the link counts Block objects crossing it.
		capsule = gameObject.AddComponent<CapsuleCollider>();
		capsule.radius = LineWidth/2;
		capsule.center = Vector3.zero;
		// Direction 2 is local Z, the axis LookAt turns along the link.
		capsule.direction = 2;
		capsule.isTrigger = true;
        originalColor = line.material.color;
	}
	
	// Update is called once per frame
	void Update () {
	
		line.SetPosition(0, start.position);
		line.SetPosition(1, target.position);

		capsule.transform.position = start.position + (target.position - start.position)/2;
		capsule.transform.LookAt(start.position);
		// Ninety percent of the length, e.g. ends 100 apart give height 90, so it stops short of
		// both ends.
		capsule.height = (target.position - start.position).magnitude * 0.9f;
	}

	void FixedUpdate(){ //aqui va la lógica de los colores, se comprueba constantemente el número de collisiones para controlar la línea
		// Colour changes wait half a second and apply only if the state still holds, so brief
		// contacts don't flicker.
		if(collNum == 0){
			colliding = false;
			Invoke("exitCollision",0.5f);
	    }
		if(collNum > 0){ //estado en colisión
			colliding = true;
			Invoke("enterCollision", 0.5f);
		}
		// A negative count means an exit arrived without a matching enter. It is reset so counting
		// can continue.
		if(collNum < 0){
			line.material.color = originalColor;
			Debug.LogError (gameObject + " Undetected collision exit");
			collNum = 0;
		}
	}

	void exitCollision(){
		if(!colliding)
			line.material.color = originalColor;
	}

	void enterCollision(){
		if (colliding)
			line.material.color = new Color(0.484375f,0,0.2734375f, 1);
	}

	void OnTriggerEnter(Collider other){
		if (other.tag == "Block") { //collision tag of interest in the game is "Block" tag
			collNum ++;
		}
	}

	
	void OnTriggerExit(Collider other){
		if (other.tag == "Block") {
			collNum --;
		}
	}
}
