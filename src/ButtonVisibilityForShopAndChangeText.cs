using UnityEngine;

// On the store page (ShopCanvas): hides the store's unlock-all-trains button once every train is
// unlocked.
public class ButtonVisibilityForShopAndChangeText : MonoBehaviour {

	public GameObject _unlockAllTrainsButton;

	public void CheckButtonVisibility ()
	{
		if (PlayerPrefs.GetInt (GlobalVariables.sTotalTrainsUnlocked) >= GlobalVariables.iTotalTrainsAvalaiable) {
			_unlockAllTrainsButton.SetActive (false);
		}
	}
}
