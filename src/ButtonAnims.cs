using UnityEngine;

// A page's elements stand under one holder, its first child: CallAllAnims brings them in and
// ReverseAll takes them out. The page's own object and single buttons are left as they are set.
public class ButtonAnims : MonoBehaviour {

	public void CallAllAnims ()
	{
		transform.GetChild (0).gameObject.SetActive (true);
	}

	public void ReverseAll ()
	{
		transform.GetChild (0).gameObject.SetActive (false);
	}
}
