using UnityEngine;

// The menu scene is not part of this project: only the flag that the train-selection page clears.
public class MenuPageHandler : MonoBehaviour {

	public static bool IntrainUnlockShare;
}
