using UnityEngine;

public class LevelsLogic : MonoBehaviour {

	public int currentLevel;

	private int TOTAL_LEVELS = 10;

	// Use this for initialization
	void Start () {
		// Scene names must be five characters then the level number, e.g. "Nivel3" gives 3.
		currentLevel = int.Parse (Application.loadedLevelName.Substring(5));
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void loadNextLevel(){
		if(currentLevel == TOTAL_LEVELS)
		{
			Debug.Log("Loading main menu");
			Application.LoadLevel("MainMenu");
		}
		else
		{
			Application.LoadLevel("Nivel" + (currentLevel + 1));
		}
	}

}
