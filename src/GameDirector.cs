/*
 * Runs the level as a state machine: START_PHASE, then PLAYING after three seconds or Return, then
 * END. While playing, the distance between the two tagged players drives a love meter. Love rises
 * only when they are within MIN_DISTANCE and the LineCapsule reports no block crossing the line,
 * and it falls otherwise. Love tints the camera background and, at 100, shows the elevator. The
 * director also splits totalQuantity into eyedrop amounts, drains player life each frame and draws
 * both life bars.
 */
using UnityEngine;
using System.Collections;

public class GameDirector : MonoBehaviour
{

	//Possible game states
	public const short INTRO = 1, START_PHASE = 2, PLAYING = 3, END = 6;

	//Possible player entities
	public const short PLAYER_1 = 1, PLAYER_2 = 2;

	//Colour types
	public const  short
		CSTART = 0,
        CEND = 1,
        CDURING = 3,
        CACTION = 4;

	public static string 
		PERSON_TAG = "Person", 
		FREE_POINT_TAG = "LaunchPoint", 
		OCCUPIED_POINT_TAG = "Occupied";

	public delegate void EventShort(short s);
	public event EventShort changeAllEntitiesState;
	
	public delegate void EventVoid();
	
	public delegate void EventShortTag(short s, string t);
	public event EventShortTag changeState;
	
	public delegate void EventVectorTag(Vector2 v, string t);

	public delegate void EventShortGameObject (GameObject g, short s);
	public event EventShortGameObject changeStateToGameObject;

	private short gameState;
	
	public int numEyedrops = 5;
	
	public float totalQuantity = 300f;
	
	private float time;
	
	public float eyeDropFreqBase = 5f;

	public GameObject[] destroyAtWin;
	private GameObject[] players;
	private EyeDropGenerator generator;
	private LineRenderer line;
	public float love;
	public float loveIncSpeed = 40f;
	public float loveDecSpeed = 0.025f;
	public float MIN_DISTANCE = 150f;
	private AudioPlayer audioPlayer;
	private Color startBackground = new Color(0.484375f,0,0.2734375f);
	private Color endBackground = new Color(0.87109375f,0.390625f, 0.6640625f);
	private Camera mainCamera;
	public bool timeRunning = false;
	//heart health bar
	private float incFactor;
	private bool together;

	private ArrayList quantities;
	private GUIText textTime;

	public GUIStyle myGUIStyle;
	public Texture barTexture;
	public Texture dropTexture;
	private Rect player1Bar;
	private Rect player2Bar;

	// Use this for initialization
	void Start () {
		
		timeRunning = false;
		line = gameObject.GetComponent<LineRenderer>();
		// line must be fetched first because the START_PHASE branch disables it.
		setGameState(START_PHASE);

		// decLove clamps any value at or below 0 to 0 without recoloring, so this only marks love
		// as unstarted.
		love = -1f;
		mainCamera = GameObject.Find("Main Camera").camera;
		mainCamera.backgroundColor = startBackground;
		
		player1Bar = new Rect(Screen.width * 0.1f,Screen.height*0.9f,Screen.width*0.35f,Screen.height * 0.025f);
		// Player 2's bar is anchored at its right edge, and OnGUI draws it leftward from x, so the
		// two bars fill from opposite sides.
		player2Bar = new Rect(Screen.width * 0.9f,Screen.height*0.9f,Screen.width*0.35f,Screen.height * 0.025f);

		//instantiate singleton "LevelsData"
		if(!GameObject.Find ("LevelsData")) {
			GameObject levelsDataObject = (GameObject)Instantiate(Resources.Load("LevelsData"));
			levelsDataObject.name = "LevelsData";
		}
		//instantiate singleton "AudioPlayer" to the static class
		if (!GameObject.Find("AudioPlayer"))
		{
			GameObject audioPlayerObject = (GameObject)Instantiate(Resources.Load("AudioPlayer"));
			audioPlayerObject.name = "AudioPlayer";
		}

		// Looked up only after the block above makes sure an object with this name exists.
		audioPlayer = GameObject.Find ("AudioPlayer").GetComponent<AudioPlayer>();
	}

	public void endLevel(bool win)
	{
		// A win ends the level only once every player's Movement reports onElevator. A loss
		// reloads the current scene.
		if(win)
		{
			if(checkPlayersAreInElevator())
			{
				setGameState(END);
			}
		}  else {
			line.enabled = false;
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		} 
		if(gameState == START_PHASE){
			// Return only jumps to PLAYING early. Players can move only after startplaying runs
			// from the three-second Invoke.
			if(Input.GetKeyDown(KeyCode.Return))
			{
				setGameState(PLAYING);
			} 
		} else if (gameState == END){
			if(Input.GetKeyDown(KeyCode.Return))
			{
				Application.LoadLevel(0);
			} 
		} else if(gameState == PLAYING){
			updateGameLogic();

			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Application.Quit();
			} 
		}
	}

	void updateGameLogic()
	{
		
		if(gameState == PLAYING)
		{
			int playerNumber = 0;
			foreach(GameObject player in players){
				// Line vertices follow the order in which FindGameObjectsWithTag returned the
				// players.
				line.SetPosition(playerNumber, player.transform.position);
				playerNumber++;
			} 

			float distance = Vector3.Distance(players[0].transform.position,players[1].transform.position);
			// This equals loveIncSpeed/(1+distance). With speed 40, a distance of 39 adds 1 per
			// frame and a distance of 0 adds 40.
			incFactor = 1/( (1+distance) / loveIncSpeed );

			// together changes only when MIN_DISTANCE is crossed, so contact sounds play once per
			// crossing and not every frame.
			if(together && distance > MIN_DISTANCE ){
				line.enabled = false;
				together = false;
				decLove();
				if(!gameObject.GetComponent<LineCapsule>().colliding)
					audioPlayer.playLooseContact();
			} else if(!together && distance <= MIN_DISTANCE) {
				together = true;
				if (!line.enabled)
					line.enabled = true;
				if (!gameObject.GetComponent<LineCapsule>().colliding)
					audioPlayer.playStartContact();
			}

			if(together){
				// Width shrinks with distance: 0 gives 10, 75 of 150 gives 5, and 150 gives 0.
				float size = (1- (distance / MIN_DISTANCE)) * 10;
				line.SetWidth(size, size); 
				if(line.enabled && !gameObject.GetComponent<LineCapsule>().colliding)
					incLove();
				else 
					decLove();
			} else {
				decLove();
			}
			decPlayersLife();
		}
	}
	
	public void incLove()
	{
		if(love < 100){
			if(line.enabled && !gameObject.GetComponent<LineCapsule>().colliding)
			{
				love += incFactor;

				// Background blends linearly from the start colour to the end colour. At love 50,
				// red is 0.484375 + 0.5 × 0.38671875 = 0.677734375.
				float diff_r = endBackground.r - startBackground.r;
				float diff_g = endBackground.g - startBackground.g;
				float diff_b = endBackground.b - startBackground.b;
				
				mainCamera.backgroundColor = new Color(startBackground.r + (love/100)*diff_r, startBackground.g + (love/100)*diff_g, startBackground.b + (love/100)*diff_b);
			}
		
		} else {
			// One increment can push love past 100. The next call clamps it and calls showElevator
			// again on each call while love stays at 100.
			love = 100f;
			showElevator();
		}
	} 

	private void showElevator()
	{
		// The elevator's own Update scales it from love.
		GameObject.Find ("Elevator").GetComponent<ElevatorLogic>().startGrowing();
		foreach (GameObject g in destroyAtWin)
		Destroy (g);
		line.enabled = false;
	}

	public void decLove()
	{
		// Love can dip below 0 by one step, and the next call sets it to 0.
		if (love > 0){
			love -= loveDecSpeed;
			
			float diff_r = endBackground.r - startBackground.r;
			float diff_g = endBackground.g - startBackground.g;
			float diff_b = endBackground.b - startBackground.b;

			mainCamera.backgroundColor = new Color(startBackground.r + (love/100)*diff_r, startBackground.g + (love/100)*diff_g, startBackground.b + (love/100)*diff_b);
		}
		else
		{
			love = 0;
		}
	}



	public void decPlayersLife(){
		foreach (GameObject g in players){
			if(!g.GetComponent<PlayerLogic>().noLife)
		    g.GetComponent<PlayerLogic>().decLife();
		}
	}

	
	/// <summary>
	/// Pops from the front of the list, returning 0 once it is empty. initializePlayers must have
	/// filled the list first.
	/// </summary>
	public float nextEyedropQuantity(){
		if(quantities.Count > 0)
		{
			float q = (float)quantities[0];
			quantities.RemoveAt(0);
			return q;
		}
		return 0;
	}
	
	public short getGameState(){
		return gameState;
	}
	
	
	public void initializePlayers(){
		// Numbers follow the search order, 1 then 2. Movement appends this number to its input
		// axis names.
		short cont = 1;
		foreach (GameObject g in players){
			g.GetComponent<PlayerLogic>().playerNumber = cont;
			cont ++;
		}
		float remain =totalQuantity; 
		quantities = new ArrayList(0);
		for (int i = 0; i < numEyedrops; i ++)
		{
			// Each drop except the last takes a random share between one sixth and one half of
			// what remains, and the last takes the rest, so the sum is always totalQuantity. With
			// 300, the first drop gets 50 to 150. If it gets 120, 180 remains and the next gets 30
			// to 90.
			if( i == numEyedrops-1){
				quantities.Add(remain);
			}else{
				float q = Random.Range(remain/6, remain/2);
				quantities.Add(q);
				remain -= q;
			}
		}
	}

	
	public void setGameState(short _state)
	{
		gameState = _state;
		switch (gameState) 
		{
		case START_PHASE:
			// Players are found before startCreateEyedrops, since that call may reach disableLife,
			// which loops over them.
			players = GameObject.FindGameObjectsWithTag("Player");
			generator = GameObject.Find ("EyeDropGenerator").GetComponent<EyeDropGenerator>();
			timeRunning = true;
			line.enabled = false;
			generator.startCreateEyedrops();
			initializePlayers();
			// Invoked by name, so the string must match the method.
			Invoke("startplaying", 3);
			break;
		case PLAYING:
			break;
		case END:
			// The LevelsData object created in Start loads the following scene.
			GameObject.Find("LevelsData").GetComponent<LevelsLogic>().loadNextLevel();
			break;
		}
	}

	private void startplaying(){
		setGameState(PLAYING);
		foreach (GameObject g in players)
			g.GetComponent<Movement>().canMove();
	}

	public void disableLife()
	{
		foreach (GameObject g in players){
			g.GetComponent<PlayerLogic>().noLife = true;
		}
	}


	private bool checkPlayersAreInElevator(){
		foreach(GameObject p in players){
			// Movement sets onElevator while rolling toward its point.
			if(!p.GetComponent<Movement>().onElevator)
				return false;
		}
		return true;
	}

	private void OnGUI(){
		// Bars scale life as a percentage: life 50 fills half of the 35 % screen-width bar. Both
		// players' bars are drawn only while player 1 still loses life.
		if(players.Length > 0 && !players[0].GetComponent<PlayerLogic>().noLife)
		{
			//player 1 bar
			float barSize = player1Bar.width * (players[0].GetComponent<PlayerLogic>().life/100);
			GUI.DrawTexture(new Rect(player1Bar.x, player1Bar.y, barSize, player1Bar.height), barTexture);
			GUI.DrawTexture(new Rect(player1Bar.x + player1Bar.width*0.6f - Screen.width * 0.025f, player1Bar.y - player1Bar.height*3.1f, Screen.width*0.03f, Screen.width*0.043f), dropTexture);
			Rect rectLife = new Rect(player1Bar.x, player1Bar.y-player1Bar.height*2.9f, Screen.width * 0.05f, Screen.width * 0.045f);
			GUI.Label(rectLife, "PLAYER 1", myGUIStyle);
			// player 2 bar
			barSize = player2Bar.width * (players[1].GetComponent<PlayerLogic>().life/100);
			GUI.DrawTexture(new Rect(player2Bar.x - barSize, player2Bar.y, barSize, player2Bar.height), barTexture);
			GUI.DrawTexture(new Rect(player2Bar.x - player2Bar.width*0.55f - Screen.width * 0.025f, player2Bar.y - player2Bar.height*3.1f, Screen.width*0.03f, Screen.width*0.043f), dropTexture);
			Rect rectLife2 = new Rect(player2Bar.x - player2Bar.width*0.5f, player2Bar.y-player2Bar.height*2.9f, Screen.width * 0.05f, Screen.width * 0.045f);
			GUI.Label(rectLife2, "PLAYER 2", myGUIStyle);
		}
	}
}
