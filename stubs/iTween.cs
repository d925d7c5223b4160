// Stand-in for iTween, a tweening library for Unity that no registry serves: not the library, only
// the calls that this project makes. Each tween ends at once at its target, as a plain jump.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType {
		linear,
		easeInOutQuad
	}

	// Pairs of name and value, as iTween's Hash takes them.
	public static Hashtable Hash (params object[] args)
	{
		Hashtable hash = new Hashtable ();
		for (int i = 0; i < args.Length - 1; i += 2) {
			hash [args [i]] = args [i + 1];
		}
		return hash;
	}

	// "position" takes a Vector3 or a Transform; "x" moves along x alone. With "islocal" true the
	// target is in the parent's space.
	public static void MoveTo (GameObject target, Hashtable args)
	{
		bool isLocal = args.ContainsKey ("islocal") && (bool)args ["islocal"];
		Vector3 to = isLocal ? target.transform.localPosition : target.transform.position;
		if (args.ContainsKey ("position")) {
			Transform t = args ["position"] as Transform;
			to = t != null ? t.position : (Vector3)args ["position"];
		}
		if (args.ContainsKey ("x")) {
			to.x = Convert.ToSingle (args ["x"]);
		}
		if (isLocal) {
			target.transform.localPosition = to;
		} else {
			target.transform.position = to;
		}
	}

	// Turns to "y" in the parent's space ("islocal"), which for an object without a turned parent is
	// the world's too.
	public static void RotateTo (GameObject target, Hashtable args)
	{
		Vector3 angles = target.transform.localEulerAngles;
		angles.y = Convert.ToSingle (args ["y"]);
		target.transform.localEulerAngles = angles;
	}
}
