using UnityEngine;

public class PlayerLogic : MonoBehaviour {
	public	short		playerNumber;			// Identificador del jugador
	private	GameDirector	director;		// Acceso al game director
	private	Movement		movementLogic;	// Gestor de movimiento de la bola, al que se le envian indicaciones de movimiento
	public	float			initialSpeed;	// Velocidad inicial de la bola
	public	bool			noLife;			// Esta sin vida?
	public	float			decLifeFactor;	// Cuanta vida se le resta por cada ciclo - ATENCION A SU VALOR CON RESPECTO A LA VIDA INICIAL
	private	float			FACTOR_LIFE_SPEED = 0.8f; // A mas vida, mayor velocidad
	private	bool			exploding; // Aplica el efecto de explosion
	public	float			life = 60;	// La vida que tiene la bola en cada momento

	// Use this for initialization
	void Start () 
	{
		//Find the "GameDirector" object and cache the script (GameDirector). La inicializacion está hecha de esta manera porque en principio es necesario crear más de una bola con cuerpo RB independiente
		director = GameObject.Find("GameDirector").GetComponent<GameDirector>();
		movementLogic = gameObject.GetComponent<Movement>();
		// Captures the Movement speed at start as the base that updateSpeed scales from.
		initialSpeed = movementLogic.SPEED;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (director.getGameState() == GameDirector.PLAYING) {} // If the game is over we don't do anything else
	}

	public void rollToPoint (Vector3 point)
	{
		movementLogic.rollToPoint(point);
	}

	public void decLife () {
		life -= decLifeFactor;
		updateSpeed();
		// The exploding flag makes later calls past zero skip the explosion, so explode and the
		// delayed endLevel run only once.
		if (life <= 0 && !exploding) {
			life = 0;
			exploding = true;
			GetComponent<Movement>().explode();
			// The level is reported lost three seconds after the explosion starts, leaving time
			// for the effect.
			Invoke("endLevel",3);
		}
	}

	void endLevel () {
		director.endLevel(false);
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag.Equals("EyeDrop")) {
			life += other.GetComponent<EyeDrop>().quantity;
			// Pickups cap life at 100, so the top speed is initialSpeed times 1.8.
			if (life > 100) life = 100;
			updateSpeed();
		}
	}

	public void updateSpeed () {
		// Speed grows linearly with life: with initialSpeed 10 and life 60, SPEED = 10 +
		// 60*10*0.8/100 = 14.8; at life 0 it falls back to initialSpeed.
		movementLogic.SPEED = initialSpeed + ((life * initialSpeed * FACTOR_LIFE_SPEED) / 100);
	}
}
