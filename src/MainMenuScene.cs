/*
 * Title screen that quits on Escape and loads the scene Nivel1 on Return, drawing a full-screen
 * splash and prompt label every GUI pass.
 */
using UnityEngine;

public class MainMenuScene : MonoBehaviour {
	
	public Texture backgroundSplash;
	public GUIStyle myStyle;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		} else if(Input.GetKeyDown(KeyCode.Return))
		{
			Application.LoadLevel("Nivel1");
		}
	}

	void OnGUI(){
		GUI.DrawTexture(new Rect(0.5f, 0.5f, Screen.width, Screen.height),backgroundSplash);
		GUI.Label(new Rect(0.5f, 0.2f, Screen.width, Screen.height), "Pulsa INTRO para empezar", myStyle);
	}
}
