using UnityEngine;

public class AudioPlayer : MonoBehaviour {

	public AudioClip startContact, looseContact;

	private AudioSource source;

	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void playStartContact()
	{
		// Stopping first lets a new contact sound cut off whichever clip is still playing.
		source.Stop ();
		source.clip = startContact;
		source.Play();
	}

	public void playLooseContact()
	{
		source.Stop ();
		source.clip = looseContact;
		source.Play();
	}
}
