/*
 * Drives TrainSelectionHandler through the example's scene and checks what it leaves in
 * PlayerPrefs, GlobalVariables and the scene's labels and buttons. xUnit builds a fresh instance,
 * and so a fresh scene, for each test. Open sets the train and coins before the first frame so
 * that the handler starts from them, and Press clicks only what is on screen, then runs frames
 * until idle. Shown and the Unlocked properties read results back, and Distance compares positions
 * within a tolerance.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// Each test runs the handler through the example's scene, from empty prefs and GlobalVariables as
// they start; the statics make the tests run one at a time, as one class.
public class TrainSelectionTests {

	TrainSelectionScene scene;
	TrainSelectionHandler handler;

	public TrainSelectionTests ()
	{
		Console.SetError (TextWriter.Null);
		NewScene ();
	}

	void NewScene ()
	{
		// Clears the prefs in memory only. The tests never call Save, so PlayerPrefs.txt may be
		// read on first use but is never written.
		PlayerPrefs.DeleteAll ();
		// What the handler changes of GlobalVariables, as it starts.
		GlobalVariables.i_CurrentTrainSelected = 0;
		GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
		GlobalVariables.sSceneToBeLoaded = null;
		scene = TrainSelectionScene.Build ();
		handler = scene.handler;
	}

	// Opens the screen on a train (0-based) with the given coins.
	void Open (int train = 0, int coins = 0)
	{
		// Set before any frame runs, so the handler's Awake and Start already see this train and
		// coin count.
		GlobalVariables.i_CurrentTrainSelected = train;
		PlayerPrefs.SetInt ("CoinsHave", coins);
		scene.RunUntilIdle ();
	}

	void Press (string name)
	{
		// Fails the test when the button is not pressable, then runs frames until no Invoke is
		// pending.
		Assert.True (scene.Press (name), name + " is not on screen");
		scene.RunUntilIdle ();
	}

	bool Shown (string name)
	{
		// For a repeated name, Find gives the first active object, which IsPressable may reject
		// even when another object of that name is pressable.
		GameObject button = GameObject.Find (name);
		return button != null && TrainSelectionScene.IsPressable (button);
	}

	/// <summary>
	/// One character per train: "1010000000" means trains 1 and 3 are unlocked.
	/// </summary>
	string Unlocked { get { return PlayerPrefs.GetString (GlobalVariables.sTrainsUnlockedString); } }
	int UnlockedCount { get { return PlayerPrefs.GetInt (GlobalVariables.sTotalTrainsUnlocked); } }

	static double Distance (Vector3 a, Vector3 b)
	{
		Vector3 d = a - b;
		return Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
	}

	[Fact]
	public void OpeningShowsTrain1AndTheCountsAndOpensInputOnceThePageHasShown ()
	{
		// 3 + 2 stars give the expected total of 5.
		PlayerPrefs.SetInt ("StarsGainedInLevel1", 3);
		PlayerPrefs.SetInt ("StarsGainedInLevel2", 2);
		GlobalVariables.i_CurrentTrainSelected = 0;
		PlayerPrefs.SetInt ("CoinsHave", 1234);
		// Twenty frames make one second. Input is still closed at that point, so the freeCash
		// click below opens nothing.
		for (int i = 0; i < 20; i++)
			EngineLoop.Frame (TrainSelectionScene.FrameStep);
		Assert.Equal (eMENU_STATE.LevelSelection, GlobalVariables.mMenuState);
		handler.OnButtonClick ("freeCash");
		Assert.False (TrainSelectionScene.IsOpen (scene.sharePopup));

		scene.RunUntilIdle ();
		Assert.Equal (eMENU_STATE.TrainSelection, GlobalVariables.mMenuState);
		Assert.Equal (new[] { "Lanceman Scot", "coal", "1800MM", "750KW" }, new[] { handler.Train_name_txt.text, handler.Train_pType_txt.text, handler.Train_Guage_txt.text, handler.Train_pOut_txt.text });
		Assert.Equal ("1234", scene.coins.text);
		Assert.Equal ("5", scene.stars.text);
		Assert.True (Shown ("Play"));
		Assert.False (Shown ("Buy"));
		Assert.Equal ("Share Train Simulator Uphill Drive\nto your friends", handler.sharePop_txt.text);
	}

	[Fact]
	public void TheShareTextTellsTheShareBonus ()
	{
		GameObject.Find ("AdsManager").GetComponent<AdsManager> ().shareBonus = 50;
		Open ();
		Assert.Equal ("Share Train Simulator Uphill Drive\nand get 50 coins free!", handler.sharePop_txt.text);
	}

	[Theory]
	[InlineData (25, "1100000000", 1)]
	[InlineData (23, "1000000000", 0)]
	public void Train2UnlocksAtStartOnce24HoursHavePassed (int hoursAgo, string unlocked, int count)
	{
		// Uses TimeCal's key and format. 25 hours ago unlocks train 2; 23 hours ago does not.
		PlayerPrefs.SetString ("FirstTimed", DateTime.Now.AddHours (-hoursAgo).ToString ("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
		Open ();
		Assert.Equal (unlocked, Unlocked);
		Assert.Equal (count, UnlockedCount);
	}

	[Fact]
	public void NextAndPrevShowTheNewTrainAndMoveTheCameraToIt ()
	{
		Open ();
		Assert.False (scene.Press ("Prev"));
		Press ("Next");
		Assert.Equal (1, GlobalVariables.i_CurrentTrainSelected);
		Assert.Equal (new[] { "Trains Riviera", "steam", "1970MM", "820KW" }, new[] { handler.Train_name_txt.text, handler.Train_pType_txt.text, handler.Train_Guage_txt.text, handler.Train_pOut_txt.text });
		Assert.True (Shown ("fconnect"));
		Assert.False (Shown ("Play"));
		Assert.False (Shown ("freeCash"));
		// Train 2 stands at x = 30, so its front-view point is at world (30, 3, 14).
		Assert.True (Distance (handler._selectionTrainScrs [1].TrainFrontViewCameraPos.position, handler._cameraScr.transform.position) < 0.001);

		Press ("Prev");
		Assert.Equal ("Lanceman Scot", handler.Train_name_txt.text);
		Assert.True (Distance (handler._selectionTrainScrs [0].TrainFrontViewCameraPos.position, handler._cameraScr.transform.position) < 0.001);
	}

	[Fact]
	public void NextIsNotOnScreenAtTheLastTrain ()
	{
		Open (9);
		Assert.False (scene.Press ("Next"));
		Assert.True (Shown ("Prev"));
		Assert.Equal ("1,50,000", scene.trainCost.text);
	}

	[Fact]
	public void BuyingWithEnoughCoinsUnlocksTheTrainAndTakesItsCost ()
	{
		// Exactly the cost of train 3: 10000 − 10000 leaves 0 coins, the third character turns to
		// 1, and the count goes from 0 to 1.
		Open (2, 10000);
		Assert.Equal ("10,000", scene.trainCost.text);
		Press ("Buy");
		Assert.Equal (0, PlayerPrefs.GetInt ("CoinsHave"));
		Assert.Equal ("1010000000", Unlocked);
		Assert.Equal (1, UnlockedCount);
		Assert.True (Shown ("Play"));
		Assert.False (Shown ("Buy"));
	}

	[Fact]
	public void BuyingWithTooFewCoinsTakesNothingAndOpensTheStore ()
	{
		// One coin short of the 10000 cost.
		Open (2, 9999);
		Press ("Buy");
		Assert.Equal (9999, PlayerPrefs.GetInt ("CoinsHave"));
		Assert.Equal ("1000000000", Unlocked);
		Assert.True (TrainSelectionScene.IsOpen (scene.shopPage));
		Assert.Equal (eMENU_STATE.Store, GlobalVariables.mMenuState);
	}

	[Fact]
	public void PlayLoadsLevelSelectionForAnUnlockedTrainAndDropsClicksMeanwhile ()
	{
		Open ();
		// Pressed without running frames, so the Shop click below arrives while the load is
		// pending and must come to nothing.
		Assert.True (scene.Press ("Play"));
		handler.OnButtonClick ("Shop");
		scene.RunUntilIdle ();
		Assert.Equal ("LevelSelection", Application.loadedLevelName);
		Assert.False (TrainSelectionScene.IsOpen (scene.shopPage));
	}

	[Fact]
	public void PlayOnALockedTrainLoadsNothing ()
	{
		Open (2);
		// Play is not pressable on a locked train, and calling the handler directly still loads
		// nothing.
		Assert.False (scene.Press ("Play"));
		handler.OnButtonClick ("Play");
		scene.RunUntilIdle ();
		Assert.Null (Application.loadedLevelName);
	}

	[Theory]
	[InlineData ("Back")]
	[InlineData ("UnityBackButton")]
	public void BackLoadsTheMenuThroughTheLoadingScene (string button)
	{
		Open ();
		Press (button);
		Assert.Equal ("MenuScene", GlobalVariables.sSceneToBeLoaded);
		Assert.Equal ("LoadingScene", Application.loadedLevelName);
	}

	[Fact]
	public void TheStoreOpensOnItsFirstPagePagesAndClosesBackToTheTrains ()
	{
		Open ();
		Press ("Shop");
		Assert.Equal (eMENU_STATE.Store, GlobalVariables.mMenuState);
		Assert.False (TrainSelectionScene.IsOpen (scene.trainPage));
		Press ("NextStore");
		// -732 is the second and last page, so NextStore is no longer pressable there.
		Assert.Equal (-732, scene.storeContent.transform.localPosition.x);
		Assert.False (scene.Press ("NextStore"));
		Press ("PrevStore");
		Assert.Equal (254, scene.storeContent.transform.localPosition.x);
		Press ("NextStore");
		Press ("Close");
		Assert.True (TrainSelectionScene.IsOpen (scene.trainPage));
		Assert.Equal (eMENU_STATE.TrainSelection, GlobalVariables.mMenuState);

		Press ("Shop");
		// Reopening the store starts again at the first page.
		Assert.Equal (254, scene.storeContent.transform.localPosition.x);
		Assert.True (Shown ("NextStore"));
		Assert.True (scene.storeUnlockAllTrains.activeInHierarchy);
		Press ("UnityBackButton");
		Assert.True (TrainSelectionScene.IsOpen (scene.trainPage));
	}

	[Fact]
	public void TheStoreHidesItsUnlockAllTrainsButtonOnceEveryTrainIsUnlocked ()
	{
		Open ();
		// Ten equals iTotalTrainsAvalaiable, the count at which CheckButtonVisibility hides the
		// store's button.
		PlayerPrefs.SetInt (GlobalVariables.sTotalTrainsUnlocked, 10);
		Press ("Shop");
		Assert.False (scene.storeUnlockAllTrains.activeInHierarchy);
	}

	[Fact]
	public void StorePurchasesAnswerUnpaidAndGrantNothing ()
	{
		Open (0, 100);
		Press ("UnlockAllTrains");
		Press ("Shop");
		foreach (string product in new[] { "BuyNow", "Buy1", "Buy2", "Buy3", "Buy4", "Buy5", "Buy6", "NoAds", "UnlockAllLevels", "UnlockAllTrains", "UnlockAllLevelsAndTrains" })
			Press (product);
		Assert.Equal (100, PlayerPrefs.GetInt ("CoinsHave"));
		Assert.Equal ("1000000000", Unlocked);
		Assert.Equal (0, UnlockedCount);
	}

	[Fact]
	public void TheSharePopupOpensInPlaceOfTheTrainPageAndClosesWithTheCoins ()
	{
		Open ();
		Press ("freeCash");
		Assert.True (TrainSelectionScene.IsOpen (scene.sharePopup));
		Assert.False (handler._trainselectionpage.activeInHierarchy);
		// Changed behind the handler's back, so the label can show 777 only if closing reads the
		// prefs again.
		PlayerPrefs.SetInt ("CoinsHave", 777);
		Press ("closeShare");
		Assert.False (TrainSelectionScene.IsOpen (scene.sharePopup));
		Assert.False (TrainSelectionScene.IsOpen (scene.unlockPopup));
		Assert.True (TrainSelectionScene.IsOpen (scene.trainPage));
		Assert.All (handler.btnsShare, button => Assert.False (button.interactable));
		Assert.Equal ("777", scene.coins.text);
		Assert.Equal (eMENU_STATE.TrainSelection, GlobalVariables.mMenuState);

		Press ("freeCash");
		PlayerPrefs.SetInt ("CoinsHave", 900);
		handler.SetCoinAndClose ();
		Assert.False (TrainSelectionScene.IsOpen (scene.sharePopup));
		Assert.Equal ("900", scene.coins.text);
		Assert.Equal (eMENU_STATE.TrainSelection, GlobalVariables.mMenuState);
	}

	[Fact]
	public void TheFacebookShareUnlocksTrain2ASecondLater ()
	{
		Open ();
		Press ("Next");
		// No frames run yet: the unlock is an Invoke, so nothing changes until RunUntilIdle plays
		// out its second.
		Assert.True (scene.Press ("fconnect"));
		Assert.Equal ("1000000000", Unlocked);
		scene.RunUntilIdle ();
		Assert.Equal ("1100000000", Unlocked);
		Assert.Equal (1, UnlockedCount);
		Assert.True (Shown ("Play"));
	}

	[Fact]
	public void UnlockAllTrainsUnlocksAndCountsTenAndHidesItsButton ()
	{
		Open ();
		handler.UnlockAllTrains ();
		Assert.Equal ("1111111111", Unlocked);
		Assert.Equal (10, UnlockedCount);
		Assert.False (scene.Press ("UnlockAllTrains"));
	}

	[Fact]
	public void UnlockingCountsATrainOnceAndNeverPastTen ()
	{
		Open ();
		// Unlocking the same train twice counts it once.
		handler.OnUnlockTrain (5);
		handler.OnUnlockTrain (5);
		Assert.Equal ("1000100000", Unlocked);
		Assert.Equal (1, UnlockedCount);

		// At the cap of ten, another unlock leaves the count at 10.
		PlayerPrefs.SetInt (GlobalVariables.sTotalTrainsUnlocked, 10);
		handler.OnUnlockTrain (3);
		Assert.Equal (10, UnlockedCount);
	}

	[Fact]
	public void AShareMadeUnlocksTrain2AtStartWithoutCountingIt ()
	{
		GameObject.Find ("AdsManager").GetComponent<AdsManager> ().IsShared = true;
		Open ();
		Assert.Equal ("1100000000", Unlocked);
		Assert.Equal (0, UnlockedCount);
	}

	[Theory]
	[InlineData ("1111111111", 3)]
	[InlineData ("1000000000", 10)]
	public void AwakeBringsTheUnlockStringAndCountInStep (string unlocked, int count)
	{
		// Either mismatch ends with all ten trains unlocked and counted.
		PlayerPrefs.SetString (GlobalVariables.sTrainsUnlockedString, unlocked);
		PlayerPrefs.SetInt (GlobalVariables.sTotalTrainsUnlocked, count);
		Open ();
		Assert.Equal ("1111111111", Unlocked);
		Assert.Equal (10, UnlockedCount);
	}

	[Fact]
	public void TheStarTotalAddsLevels1ToTheLast ()
	{
		// Levels 0 and 21 fall outside 1 to iTotalLevels (20), so only 3 + 2 are added.
		PlayerPrefs.SetInt ("StarsGainedInLevel0", 4);
		PlayerPrefs.SetInt ("StarsGainedInLevel1", 3);
		PlayerPrefs.SetInt ("StarsGainedInLevel20", 2);
		PlayerPrefs.SetInt ("StarsGainedInLevel21", 5);
		Open ();
		Assert.Equal (5, PlayerPrefs.GetInt (GlobalVariables.sTotalStarsGained));
		Assert.Equal ("5", scene.stars.text);
	}

	[Fact]
	public void CloseOnTheUnlockTrainsPopupBringsBackTheTrains ()
	{
		Open ();
		// No button opens this popup here, so the state is set by hand.
		GlobalVariables.mMenuState = eMENU_STATE.UnlockTrainsPopUp;
		handler.OnButtonClick ("Close");
		scene.RunUntilIdle ();
		Assert.Equal (eMENU_STATE.TrainSelection, GlobalVariables.mMenuState);
		Assert.True (TrainSelectionScene.IsOpen (scene.trainPage));
	}

	[Fact]
	public void TheCameraTurnsRoundTheTrainOnlyWhileRotationIsOn ()
	{
		Open ();
		Transform camera = handler._cameraScr.transform;
		Vector3 before = camera.position;
		// One frame at 10 degrees a second turns the camera 0.5 degrees round its target, keeping
		// its distance to three decimal places.
		EngineLoop.Frame (TrainSelectionScene.FrameStep);
		Assert.True (Distance (before, camera.position) > 0.01);
		Vector3 target = handler._selectionTrainScrs [0].TrainEngineTarget.position;
		Assert.Equal (Distance (before, target), Distance (camera.position, target), 3);

		// With rotation off, the camera's Update returns before moving it.
		handler.mb_IsCameraRotationEnable = false;
		before = camera.position;
		EngineLoop.Frame (TrainSelectionScene.FrameStep);
		Assert.Equal (0, Distance (before, camera.position));
	}
}
