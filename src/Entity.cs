using UnityEngine;

public abstract class Entity : MonoBehaviour {
	
	public delegate void EventCollision (Entity e, GameObject g);
	
	public const short LEFT = 1, RIGHT = 2, UP = 3, DOWN = 4, NONE = 6;

	public static short READY = 1, ACTIVE = 2, PAUSED = 3, FINISH = 4;
	//en el resto de tag de las entidades se les pone READY, despues todas a la vez se les pone ACTIVE
	
	protected short state; //estados ({READY, ACTIVE, PAUSED, FINISH}) aun no se si para el bloque se utilizaran
	private short orientation;
	private bool isMoving;

	protected string tagEnt;

	public string getTagEnt(){
		return tagEnt;
	}
	
	/// <summary>
	/// Overrides must call base.Start to subscribe to the director's events and set tagEnt.
	/// </summary>
	protected virtual void Start () {
				addListeners ();
				tagEnt = gameObject.tag;
				changeState (READY);
		}

	protected virtual void Update () {
	}
	
	/// <summary>
	/// Call before destroying an entity so the director's events stop reaching it.
	/// </summary>
	public void toDestroy(){
		removeListeners ();
	}
	
	private void addListeners()
	{
		// The director is found by the name "GameDirector". Unsubscribing looks it up the same way.
		GameDirector director = GameObject.Find ("GameDirector").GetComponent<GameDirector> ();
		director.changeAllEntitiesState += changeState;
		director.changeStateToGameObject += changeStateToGameObjectListener;
		director.changeState += changeStateListener;
	}
	
	private void removeListeners()
	{
		GameDirector director = GameObject.Find ("GameDirector").GetComponent<GameDirector> ();
		director.changeAllEntitiesState -= changeState;
		director.changeStateToGameObject -= changeStateToGameObjectListener;
		director.changeState -= changeStateListener;
	}
	
	public short getState(){
		return state;
	}
	
	public short getOrientation()
	{
		return orientation;
	}
	
	public void changeOrientation(short _orientation)
	{
		orientation = _orientation;
	}
	
	public bool getIsMoving()
	{
		return isMoving;
	}
	
	public void setIsMoving(bool _isMoving)
	{
		isMoving = _isMoving;
	}
	
	private void changeStateListener(short _state, string _tagEnt)
	{
		// Lets the director change the state of every entity that shares one tag.
		if (_tagEnt.Equals (tagEnt)) {
			changeState (_state);
		}
	}
	
	private void changeStateToGameObjectListener(GameObject g, short _state)
	{
		if (g == this.gameObject)
			changeState (_state);
	}
	
	/// <summary>
	/// Each entity decides what a state means. This method is also the target of the director's
	/// all-entities broadcast.
	/// </summary>
	public abstract void changeState (short _state);

}
