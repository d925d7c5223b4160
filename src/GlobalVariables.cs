public enum eMENU_STATE {
	TrainSelection,
	LevelSelection,
	Sharepop,
	Store,
	UnlockTrainsPopUp
}

public enum eCURRENT_SCENE {
	TrainSelection
}

public enum e_TRAINSELECTIONPAGE_sSTATE {
	ButtonEnabled,
	Animating
}

public static class GlobalVariables {

	// PlayerPrefs keys. A level's number is appended to sStarsGainedInEachLevel.
	public static string sTrainsUnlockedString = "TrainsUnlocked";
	public static string sTotalTrainsUnlocked = "TotalTrainsUnlocked";
	public static string sTotalCoinsAvaliable = "CoinsHave";
	public static string sTotalStarsGained = "TotalStarsGained";
	public static string sStarsGainedInEachLevel = "StarsGainedInLevel";
	public static string popupRaised = "popupRaised";

	public static int iTotalTrainsAvalaiable = 10;
	public static int i_CurrentTrainSelected = 0;
	public static int iTotalLevels = 20;
	public static int iCurrentLevel = 1;

	// The prices that SetVisibilityOfBuyButton shows, kept in step with it by hand.
	public static int iTrain1Cost = 0;
	public static int iTrain2Cost = 5000;
	public static int iTrain3Cost = 10000;
	public static int iTrain4Cost = 15000;
	public static int iTrain5Cost = 20000;
	public static int iTrain6Cost = 30000;
	public static int iTrain7Cost = 45000;
	public static int iTrain8Cost = 60000;
	public static int iTrain9Cost = 100000;
	public static int iTrain10Cost = 150000;

	public static string sSceneToBeLoaded;
	// Parked at LevelSelection until the train page has shown and ChangeState opens input.
	public static eMENU_STATE mMenuState = eMENU_STATE.LevelSelection;
	public static eCURRENT_SCENE mCurrentScene = eCURRENT_SCENE.TrainSelection;
}
