// Stand-in for the Facebook service: no sign-in and no post. A share only logs that none was made.
using UnityEngine;

public class FacebookHandler : MonoBehaviour {

	public static FacebookHandler Instance;

	void Awake ()
	{
		Instance = this;
	}

	public void Share ()
	{
		Debug.Log ("FacebookHandler: no share was made (no Facebook service)");
	}
}
