using UnityEngine;

public class SoundController : MonoBehaviour {

	public static SoundController Instance;

	void Awake ()
	{
		Instance = this;
	}

	// Plays the click sound of the AudioSource on this object.
	public void OnButtonClick ()
	{
		GetComponent<AudioSource> ().Play ();
	}
}
