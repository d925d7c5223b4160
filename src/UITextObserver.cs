using UnityEngine;
using UnityEngine.UI;

// Holds the localisation key of the Text on its object and puts each language's text into it.
public class UITextObserver : MonoBehaviour {

	public string key;

	public void OnLanguageChanged (string text)
	{
		GetComponent<Text> ().text = text;
	}
}
