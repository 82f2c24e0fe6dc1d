/*
 * Spawns eyedrops at launch points tagged free, keeping at most two points occupied. The director
 * starts it. Update spawns once the timer passes the base frequency plus a random extra. Each
 * spawn or pickup recounts occupied points and, when there is room, resets the timer and draws a
 * new extra.
 */
using UnityEngine;

public class EyeDropGenerator : MonoBehaviour {

	private const short MAX_EYEDROPS_AT_SAME_TIME = 2;

	private float startEyedropTime;
	public GameObject eyeDropPrefab;
	private bool createEyedrops, canCreateMore;
	private GameObject[] launchPoints;
	private GameDirector director;
	private float freqVar;

	// Use this for initialization
	void Start () {
		startEyedropTime = Time.time;
		director = GameObject.Find("GameDirector").GetComponent<GameDirector>();
		createEyedrops = false;
	}


	public void startCreateEyedrops(){
		createEyedrops = true;
		startEyedropTime = Time.time;
		// With no free points no drop can be placed, so the director switches off the players'
		// life loss instead.
		if(GameObject.FindGameObjectsWithTag(GameDirector.FREE_POINT_TAG).Length == 0) //if we don't have options to put eyedrops on the scene
		{
			director.disableLife();
		}

	}

	public void stopCreateEyedrops(){
		createEyedrops = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (director.getGameState() == GameDirector.PLAYING && director.timeRunning)
		{
			// With base 5 and freqVar 2.3, a drop spawns once more than 7.3 seconds have passed
			// since the last reset.
			if(createEyedrops &&  canCreateMore && Time.time - startEyedropTime > director.eyeDropFreqBase + freqVar ) {
				createNewPrefab(eyeDropPrefab, 0);
				checkCanCreateMore();
			} 
		}
		else if(director.getGameState() == GameDirector.START_PHASE)
		{
			// The timer keeps resetting during the start phase, so the first spawn waits a full
			// interval after play begins.
			startEyedropTime = Time.time;
			canCreateMore = true;
		}
	}
	
	private void createNewPrefab(GameObject prefab, int tries)
	{
		launchPoints = GameObject.FindGameObjectsWithTag(GameDirector.FREE_POINT_TAG);
		int launcher = Random.Range(0,launchPoints.Length);
		// Integer Random.Range excludes its upper bound, so with no free points it returns 0 and
		// this check skips the spawn.
		if(launcher < launchPoints.Length){
			GameObject eyeDrop = (GameObject)Instantiate (prefab);	
			EyeDrop eyeDropScript = eyeDrop.GetComponent<EyeDrop>();
			eyeDropScript.placeAtPoint(launchPoints[launcher].transform.position);
			eyeDropScript.changeState(Entity.READY);
			eyeDropScript.changeState(Entity.ACTIVE);
			launchPoints[launcher].tag = GameDirector.OCCUPIED_POINT_TAG;
			eyeDropScript.launchPoint = launchPoints[launcher];
		}
	}

	public void checkCanCreateMore()
	{
		if(GameObject.FindGameObjectsWithTag (GameDirector.OCCUPIED_POINT_TAG).Length >= MAX_EYEDROPS_AT_SAME_TIME)
		{
			canCreateMore = false;
		}
		else
		{
			canCreateMore = true;
			startEyedropTime = Time.time;
			// Integer range 0 to 49, divided by 10, gives an extra delay of 0.0 to 4.9 seconds.
			freqVar = Random.Range(0,50)/10f;
		}
	}

}
