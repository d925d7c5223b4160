using UnityEngine;
using UnityEngine.UI;

// Fades through the full-screen Image on this object: shown to darken the screen, hidden to clear it.
public class FadeInOutIn : MonoBehaviour {

	public static FadeInOutIn myscript;

	void Awake ()
	{
		myscript = this;
	}

	public void FadeOut ()
	{
		GetComponent<Image> ().enabled = true;
	}

	public void FadeIn ()
	{
		GetComponent<Image> ().enabled = false;
	}
}
