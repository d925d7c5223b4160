/*
 * Runs the train selection scene. It shows one train at a time by pointing the camera at the
 * selected entry of _selectionTrainScrs, fills that train's name, power type, gauge and output
 * labels, and switches between play, buy and share buttons using a per-train unlock flag string
 * kept in PlayerPrefs. UI buttons report their names to OnButtonClick, which dispatches on
 * GlobalVariables.mMenuState. Moving between the train page, the shop and the popups parks that
 * state at LevelSelection, stores the target in _state, and restores it through a delayed
 * ChangeState. Many steps are chained with Invoke and fixed delays, so the order and timing of
 * those timers carry the flow.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainSelectionHandler : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so each load of this scene replaces the reference with the new handler.
	/// </summary>
	public static TrainSelectionHandler Instance;
	public bool IsResetData;
	public TrainSelectionCamera _cameraScr;
	public SelectionTrainScript[] _selectionTrainScrs;
	public ButtonAnims _TrainSelectionUI;
	public ButtonAnims _ShopPage;
	public ButtonAnims _sharepop;
	public ButtonAnims _UnlockPopUp;
	public Image _NextButton;
	public Image _PrevButton;
	public Transform _centerPos;
	public Transform _CenterRotatingBase;
	/// <summary>
	/// The four info arrays are indexed by trainID - 1 in SetVisibilityOfBuyButton. Each holds ten
	/// entries, so valid ids are 1 to 10.
	/// </summary>
	private string[] Train_names=new string[] {"lancemanScot","trainsRiviera","middingtonRail","tinnymanFlight","ornishScot","cathredalFlyer","doresetBelle","jetsetterDream","highlandTrack","lancastrianTrotdoresetBelle"};
	private string[] Train_ptype=new string[] {"coal","steam","coal","steam","electric","SOLAR","electric","solar","electric","steam"};
	private string[] Train_Guage=new string[] {"1800MM","1970MM","1625MM","1762MM","1824MM","1400MM","1600MM","1700MM","1865MM","1926MM"};
	private string[] Train_pOut = new string[] {"750","820","910","980","1050","1110","1200","1510","1715","1900"};
	public bool mb_IsCameraRotationEnable;
	/// <summary>
	/// OnPrevClick sets this to 1 and OnNextClick sets it to -1. The exit animation indexes
	/// i_CurrentTrainSelected + multiplyVal after the index has already moved, which is the train
	/// being left. For example, Next from 3 to 4 gives 4 + (-1) = 3.
	/// </summary>
	private int multiplyVal=1;//*** to decide the direction of movement
	/// <summary>
	/// Gates every call to OnButtonClick. Play and Back set it to Animating, and after that only a
	/// scene load follows.
	/// </summary>
	public e_TRAINSELECTIONPAGE_sSTATE mState;
	public Text Train_name_txt;
	public Text Train_pType_txt;
	public Text Train_Guage_txt;
	public Text Train_pOut_txt;
	public Text sharePop_txt;
	public Button[] btnsShare;
	/// <summary>
	/// True only between Start and the first SetButtonvisibilityInStart, which then takes the
	/// CheckForUnlockPopUp path instead of showing the UI directly.
	/// </summary>
	private bool isCallFromStart = false;
	void Awake ()
	{
		// Brings the unlock string and the unlocked-train counter into agreement before Start and
		// the button logic read them.
		CheckAllTrainsUnlocked();
		Instance = this;
		mState = e_TRAINSELECTIONPAGE_sSTATE.ButtonEnabled;
		GlobalVariables.mCurrentScene=eCURRENT_SCENE.TrainSelection;
		MenuPageHandler.IntrainUnlockShare=false;
	}
	
	private void enableCameraRotation()
	{
		mb_IsCameraRotationEnable=true;
	}

	/// <summary>
	/// Sets the flag for the second train by rebuilding the string with index 1 set to '1', so
	/// "1000000000" becomes "1100000000". It returns early if the flag is already set. It writes
	/// only the string, not the sTotalTrainsUnlocked counter or any button.
	/// </summary>
	public void OnUnlockTraina()
	{
		// A new player gets a default string in which only the first character, the first train,
		// is '1'.
		if (!PlayerPrefs.HasKey(GlobalVariables.sTrainsUnlockedString)) {
			PlayerPrefs.SetString(GlobalVariables.sTrainsUnlockedString, "1000000000");
		}
		string s = PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString);
		
		
		if (s.Substring (1, 1) == "1") {
			return;
		}
		string newS = string.Empty;
		
		for (int i=0; i<s.Length; i++) {
			if (i == 1) {
				newS = newS + "1";
			} else {
				newS = newS + s [i];
			}
		}
		s = newS;
		PlayerPrefs.SetString (GlobalVariables.sTrainsUnlockedString, s);
		Debug.Log(" aa :: : "+s);
	}
	public void OnBuyNowButtonClick() {
		Purchaser.Instance.BuyProductID (11);
	}
	void Start ()
	{	Debug.LogError(PlayerPrefs.GetInt (GlobalVariables.sTotalCoinsAvaliable));
		// When TimeCal.GetTimer returns 24 or more, train 2 is unlocked through OnUnlockTrain,
		// which also updates the counter and the buttons.
		double v = TimeCal.GetTimer();
		if (v >= 24) {
			OnUnlockTrain(2);
		}

		// If a share has already happened, train 2 is unlocked through the string-only path.
		if (AdsManager.Instance.IsShared) {
			OnUnlockTraina ();
		}
		// Must be set before the delayed SetButtonvisibilityInStart below reads it.
		isCallFromStart = true;
		SetCoinAndStarData ();
		SetCameraToCurrentlySelectedTrain ();
		// Button visibility and the UI animations run one second after Start. Camera rotation is
		// enabled one second after that.
		Invoke("SetButtonvisibilityInStart",1.0f);
		DisablePages (true, false);
		// A positive shareBonus puts the coin amount in the popup text. Zero or less shows the
		// plain message.
		if (AdsManager.Instance.shareBonus > 0)
			sharePop_txt.text = "Share Train Simulator Uphill Drive\nand get " + AdsManager.Instance.shareBonus + " coins free!";
		else
			sharePop_txt.text = "Share Train Simulator Uphill Drive\nto your friends";
	}
	[SerializeField] Image _gPlayButton;
	[SerializeField] Image _gBuyButton;
	[SerializeField] Text _gBuyText;
	[SerializeField] Text _gplayText;
	[SerializeField] Image _gPriceTag;
	[SerializeField] Text _tTrainCost;
	[SerializeField] Text _tAvaliableCoinCount;
	[SerializeField] Text _tAvaliableStarCount;
	public GameObject _fconnect_btn;
	public GameObject freeCash_btn;
	public GameObject _trainselectionpage,_Shoppage;
	public Text FreeCashText;
	public GameObject contentViewer,prev_btn,Next_btn;
	[SerializeField]
	Image _gUnlockAllTrainButton;
	[SerializeField]
	 RectTransform _scrollContent;
	[SerializeField]
	Text _AllTrainsText;
	/// <summary>
	/// Each page is active only when its flag is true, so calling this with the defaults hides
	/// both.
	/// </summary>
	void DisablePages(bool trainsele=false,bool Shoppage=false)
	{
	  _trainselectionpage.SetActive(trainsele);
		_Shoppage.SetActive(Shoppage);
	}

	void CheckForAchievements ()
	{
	
	}

	/// <summary>
	/// Recomputes the coin and star labels every frame. Through StarsCount this also re-sums and
	/// saves the star total each frame, so the work grows with iTotalLevels.
	/// </summary>
	void Update ()
	{
		SetCoinAndStarData ();
	}
	
	/// <summary>
	/// Runs after Start and 1.5 s after each Prev or Next. On the Start call it goes through
	/// CheckForUnlockPopUp, and later calls show the UI directly. Both paths end in ChangeState
	/// restoring TrainSelection.
	/// </summary>
	void SetButtonvisibilityInStart()
	{
		SetVisibilityOfButtons ();
		if (isCallFromStart) {
			CheckForUnlockPopUp ();
		} else
			trainSelectionUIVisibility (true);
		isCallFromStart = false;

		// Takes a 1-based id, so index 0 becomes train 1.
		SetVisibilityOfBuyButton (GlobalVariables.i_CurrentTrainSelected + 1);
		Invoke("enableCameraRotation",1.0f);
	}
	private eMENU_STATE _state;

	public void OnButtonClick (string _btnName)
	{
		if (mState != e_TRAINSELECTIONPAGE_sSTATE.ButtonEnabled)
						return;
		Debug.Log (_btnName+" mstate : "+GlobalVariables.mMenuState);
		// Each menu state only accepts its own buttons. Transitions park mMenuState at
		// LevelSelection, which has no case here, so clicks are ignored until ChangeState restores
		// _state after the animation.
		switch (GlobalVariables.mMenuState) {
		case eMENU_STATE.TrainSelection: 
			if (_btnName == "Next" || _btnName=="NextStore") {
			    SoundController.Instance.OnButtonClick();
				// The state leaves TrainSelection here so that repeated taps during the train swap
				// do nothing. It comes back through trainSelectionUIVisibility(true) and then
				// ChangeState.
				GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
				// FadeOut starts the fade and schedules FadeIn after 1.5 s, the same delay
				// OnNextClick uses before refreshing the buttons.
				FadeOut();

				OnNextClick ();
				
			} else if (_btnName == "Prev") {
				SoundController.Instance.OnButtonClick();
				GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
				FadeOut();
				OnPrevClick ();
				
			} else if (_btnName == "PrevStore") {
				SoundController.Instance.OnButtonClick();
				GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
				
				// Same as Prev but with no fade.
				OnPrevClick ();
				
			}else if (_btnName == "freeCash") {
				SoundController.Instance.OnButtonClick();
				openpopup ();
				
			} else if (_btnName == "Shop") {
				SoundController.Instance.OnButtonClick();
				mb_IsCameraRotationEnable=false;
				OnShopClick ();
				
			} else if (_btnName == "Play") {
				// A locked train ignores Play, and no click sound plays. The scene loads 0.5 s
				// later so FadeToLoading can run, and Animating blocks further clicks meanwhile.
				if(!CheckWhetherTrainUnlocked(GlobalVariables.i_CurrentTrainSelected + 1))
					return;
				SoundController.Instance.OnButtonClick();
				_cameraScr.FadeToLoading ();
				mb_IsCameraRotationEnable=false;
				mState=e_TRAINSELECTIONPAGE_sSTATE.Animating;
				Debug.Log(mState+ "          sam");
				Invoke ("OnPlayClick", .5f);
				
			} else if (_btnName == "Back" || _btnName == "UnityBackButton") {
				SoundController.Instance.OnButtonClick();
				// Blocks input, starts the loading fade, and returns to the menu 0.5 s later.
				mState=e_TRAINSELECTIONPAGE_sSTATE.Animating;
				_cameraScr.FadeToLoading ();
				Invoke ("OnBackButtonClick", .5f);
				
			} else if (_btnName == "Buy") {
				SoundController.Instance.OnButtonClick();
				OnBuyTrainClick ();
			} else if (_btnName == "UnlockAllTrains") {
				SoundController.Instance.OnButtonClick();
				Purchaser.Instance.BuyProductID (2);
				
			}else if(_btnName=="fconnect")
			{
                Debug.LogError("Fb clicking");
				SoundController.Instance.OnButtonClick();
				FacebookHandler.Instance.Share ();
				// One second after the share call, IINN unlocks train 2 through OnUnlockTrain. No
				// result from Share is read here.
				Invoke ("IINN", 1.0f);
			}
			break;
		case eMENU_STATE.Sharepop:
			if (_btnName == "closeShare") {
				// Refreshes the coin label, swaps the share popup for the unlock popup, disables
				// the share buttons and shows the train page again before returning to
				// TrainSelection.
				_tAvaliableCoinCount.text = PlayerPrefs.GetInt (GlobalVariables.sTotalCoinsAvaliable).ToString ();
				SoundController.Instance.OnButtonClick();
				_sharepop.gameObject.SetActive(false);
				_UnlockPopUp.gameObject.SetActive(true);
				for(int i=0;i<btnsShare.Length;i++)
				{
					btnsShare[i].interactable=false;
					_trainselectionpage.SetActive(true);
				}
				GlobalVariables.mMenuState = eMENU_STATE.TrainSelection;
			}
			break;
			
		case eMENU_STATE.Store:  
			
			if (_btnName == "Close" || _btnName == "UnityBackButton") {
				SoundController.Instance.OnButtonClick();
				OnShopclose ();
				
			} else if (_btnName == "NextStore") {
				SoundController.Instance.OnButtonClick();
				// The two store pages are local x positions -732 and 254. The value 254 matches
				// the start position that OnShopClick sets on _scrollContent, and only the arrow
				// for the other page is left visible.
				iTween.MoveTo(contentViewer,iTween.Hash("x",-732,"islocal",true));
				prev_btn.SetActive(true);
				Next_btn.SetActive(false);
				
			} else if (_btnName == "PrevStore") {
				SoundController.Instance.OnButtonClick();
				iTween.MoveTo(contentViewer,iTween.Hash("x",254,"islocal",true));
				Next_btn.SetActive(true);
				prev_btn.SetActive(false);
				
			} else if (_btnName == "Buy1") {
				SoundController.Instance.OnButtonClick();
				// Buy1 to Buy6 map to product ids 4 to 9 in order.
				Purchaser.Instance.BuyProductID (4);
				
			} else if (_btnName == "Buy2") {
				SoundController.Instance.OnButtonClick();
				Purchaser.Instance.BuyProductID (5);
				
			} else if (_btnName == "Buy3") {
				SoundController.Instance.OnButtonClick();
				Purchaser.Instance.BuyProductID (6);

			} else if (_btnName == "Buy4") {
				SoundController.Instance.OnButtonClick();
				Purchaser.Instance.BuyProductID (7);

			} else if (_btnName == "Buy5") {
				SoundController.Instance.OnButtonClick();
				Purchaser.Instance.BuyProductID (8);

			} else if (_btnName == "Buy6") {
				SoundController.Instance.OnButtonClick();
				Purchaser.Instance.BuyProductID (9);

			} else if (_btnName == "NoAds") {
				SoundController.Instance.OnButtonClick();
				Purchaser.Instance.BuyProductID (0);

			} else if (_btnName == "UnlockAllLevels") {
				SoundController.Instance.OnButtonClick();
				Purchaser.Instance.BuyProductID (1);

			} else if (_btnName == "UnlockAllTrains") {
				SoundController.Instance.OnButtonClick();
				Purchaser.Instance.BuyProductID (2);

			} else if (_btnName == "UnlockAllLevelsAndTrains") {
				SoundController.Instance.OnButtonClick();
				Purchaser.Instance.BuyProductID (3);
			}

			break;
		
		// This popup accepts only a close or an unlock-all purchase. Closing brings back the train
		// page after 0.75 s plus 1 s.
		case eMENU_STATE.UnlockTrainsPopUp:
			if (_btnName == "Close"||_btnName=="UnityBackButton") {
				SoundController.Instance.OnButtonClick();
								CloseUnlockTrainPopUp ();
				
						} else if (_btnName == "UnlockAllTrains") {
				SoundController.Instance.OnButtonClick();
								Purchaser.Instance.BuyProductID (2);

						
						}
			break;
		}
	}

	/// <summary>
	/// The star label is written here and then overwritten by StarsCount with the recomputed total.
	/// </summary>
	void SetCoinAndStarData ()
	{
		_tAvaliableCoinCount.text = "" + PlayerPrefs.GetInt (GlobalVariables.sTotalCoinsAvaliable);
		_tAvaliableStarCount.text = "" + PlayerPrefs.GetInt (GlobalVariables.sTotalStarsGained);
		StarsCount ();
	}
	
	/// <summary>
	/// Invoked by name one second after a share click starts.
	/// </summary>
	public void IINN(){
		OnUnlockTrain(2);
	}

	/// <summary>
	/// Public path that does the share-popup close without touching the share buttons or the train
	/// page.
	/// </summary>
	public void SetCoinAndClose()
	{
		_tAvaliableCoinCount.text = "" + PlayerPrefs.GetInt (GlobalVariables.sTotalCoinsAvaliable);
		_sharepop.gameObject.SetActive(false);
		_UnlockPopUp.gameObject.SetActive(true);
		GlobalVariables.mMenuState = eMENU_STATE.TrainSelection;
	}
	
	/// <summary>
	/// Sums the PlayerPrefs ints keyed by sStarsGainedInEachLevel plus each level number from 1 to
	/// iTotalLevels. Missing keys read as 0, so levels with 3, 2 and no key give 5. The sum is
	/// saved as sTotalStarsGained and shown.
	/// </summary>
	void StarsCount ()
	{
		string s = GlobalVariables.sStarsGainedInEachLevel + GlobalVariables.iCurrentLevel;
		int iCurrentStarsGained = PlayerPrefs.GetInt (s);
		int totalStarsGained = 0;
		for (int i=1; i<=GlobalVariables.iTotalLevels; i++) {
			s = GlobalVariables.sStarsGainedInEachLevel + i;
			totalStarsGained += PlayerPrefs.GetInt (s);
		}
		
		PlayerPrefs.SetInt (GlobalVariables.sTotalStarsGained, totalStarsGained);
		Debug.Log ("Total Stars : " + totalStarsGained);	
		
		_tAvaliableStarCount.text = PlayerPrefs.GetInt (GlobalVariables.sTotalStarsGained).ToString ();
	}

	/// <summary>
	/// Buys the selected train with coins from getTrainCost. With 12,000 coins and a cost of
	/// 10,000, the train is unlocked and 2,000 is saved. With fewer coins than the cost, nothing is
	/// deducted and the shop opens instead.
	/// </summary>
	void OnBuyTrainClick ()
	{
		int currentTrainID = GlobalVariables.i_CurrentTrainSelected + 1;
		int currentTrainCost = getTrainCost (GlobalVariables.i_CurrentTrainSelected + 1);
		int totalCoinsAvailable = PlayerPrefs.GetInt (GlobalVariables.sTotalCoinsAvaliable);
		
		if (totalCoinsAvailable >= currentTrainCost) {
			totalCoinsAvailable -= currentTrainCost;
			// The unlock is written before the reduced coin total is saved, and the labels and
			// buttons are refreshed after both.
			OnUnlockTrain (currentTrainID);
			
			
			PlayerPrefs.SetInt (GlobalVariables.sTotalCoinsAvaliable, totalCoinsAvailable);
			SetCoinAndStarData ();
			CheckWhetherTrainUnlocked (currentTrainID);
			SetVisibilityOfBuyButton (GlobalVariables.i_CurrentTrainSelected + 1);
			CheckAllTrainsUnlocked ();
		} else {
			OnShopClick ();
			
		}
		
	}
	
	/// <summary>
	/// Called by Invoke 0.5 s after Back. It records MenuScene as the destination in
	/// GlobalVariables and then loads LoadingScene.
	/// </summary>
	void OnBackButtonClick ()
	{
		GlobalVariables.sSceneToBeLoaded = "MenuScene";
		Application.LoadLevel ("LoadingScene");
	}
	
	
	/// <summary>
	/// Showing plays the page animations and restores the TrainSelection state after 0.75 s. Hiding
	/// only reverses them and leaves mMenuState unchanged.
	/// </summary>
	void trainSelectionUIVisibility (bool isVisible)
	{
		if (isVisible) {
			
			_TrainSelectionUI.CallAllAnims ();
			_state = eMENU_STATE.TrainSelection;
			Invoke("ChangeState", .75f);
		} else {	
			_TrainSelectionUI.ReverseAll ();
		}
	}
	
	void OnButtonClickForTrainChange ()
	{
		mb_IsCameraRotationEnable=false;
		Invoke ("SetCameraToCurrentlySelectedTrain",0);
		
	}
	
	/// <summary>
	/// Moves the camera to the front-view position and engine target of the selected train, then
	/// resets the neighbouring trains.
	/// </summary>
	void SetCameraToCurrentlySelectedTrain ()
	{
		mb_IsCameraRotationEnable=false;
		Debug.Log(GlobalVariables.i_CurrentTrainSelected+" --- : "+ _selectionTrainScrs [GlobalVariables.i_CurrentTrainSelected]);
		_cameraScr.ChangeTrainCamera (_selectionTrainScrs [GlobalVariables.i_CurrentTrainSelected].TrainFrontViewCameraPos,_selectionTrainScrs [GlobalVariables.i_CurrentTrainSelected].TrainEngineTarget);
		ResetToOriginalPos ();
	}
	
	/// <summary>
	/// Resets only neighbours that exist. An inner index resets both sides, index 0 resets 1, and
	/// the last index resets the one before it. For example, with 10 trains and index 9, only train
	/// 8 is reset.
	/// </summary>
	void ResetToOriginalPos ()
	{
		if (GlobalVariables.i_CurrentTrainSelected > 0 && GlobalVariables.i_CurrentTrainSelected < GlobalVariables.iTotalTrainsAvalaiable-1) {
			_selectionTrainScrs [GlobalVariables.i_CurrentTrainSelected - 1].ResetToOriginalPos ();
			_selectionTrainScrs [GlobalVariables.i_CurrentTrainSelected + 1].ResetToOriginalPos ();
		} else if (GlobalVariables.i_CurrentTrainSelected == 0) {
			_selectionTrainScrs [GlobalVariables.i_CurrentTrainSelected + 1].ResetToOriginalPos ();
		} else if (GlobalVariables.i_CurrentTrainSelected == GlobalVariables.iTotalTrainsAvalaiable - 1) {
			_selectionTrainScrs [GlobalVariables.i_CurrentTrainSelected - 1].ResetToOriginalPos ();
		}
	}
	
	/// <summary>
	/// Turns the base around y to the selected train's angle and keeps x and z. It then starts the
	/// tween that brings the train to the centre.
	/// </summary>
	void setRotatingBaseToProperEntryRotation ()
	{
		_CenterRotatingBase.localRotation = Quaternion.Euler (_CenterRotatingBase.localEulerAngles.x, _selectionTrainScrs [GlobalVariables.i_CurrentTrainSelected].mf_AngleForTrain, _CenterRotatingBase.localEulerAngles.z);
		MoveTrainToCenterpart();//*** move current train from spectator to the centerpart
	}
	
	/// <summary>
	/// The tween takes 3 s after a 0.25 s delay. At 3 s the train is parented to the base and the
	/// spin and UI are started.
	/// </summary>
	void MoveTrainToCenterpart ()
	{
		GameObject go = _selectionTrainScrs [GlobalVariables.i_CurrentTrainSelected].gameObject;
		iTween.MoveTo (go, iTween.Hash ("position", _centerPos, "time", 3.0f,"delay",.25f,"easetype",iTween.EaseType.easeInOutQuad));
		Invoke ("SetParentAndStartRotation", 3f);
	}
	
	
	void SetParentAndStartRotation ()
	{
		// Parenting makes the train turn with the base once CenterBaseRotation is enabled.
		_selectionTrainScrs [GlobalVariables.i_CurrentTrainSelected].setParent (_CenterRotatingBase);//*** set the position of the train in rotating base
		_CenterRotatingBase.GetComponent<CenterBaseRotation> ().enabled = true;//*** enabling the rotation on the base so that it rotates through 360.
		trainSelectionUIVisibility (true);
	}

	/// <summary>
	/// Starts the exit sequence. It stops the spin, turns the base to the angle of the train being
	/// left over 1 s, then sends that train home. It then chains into the entry steps above, and
	/// the UI comes back only at the end of SetParentAndStartRotation.
	/// </summary>
	void setRotationBaseToTrainProperExitAnimation ()
	{
		_CenterRotatingBase.GetComponent<CenterBaseRotation> ().enabled = false;
		iTween.RotateTo (_CenterRotatingBase.gameObject, iTween.Hash ("y", _selectionTrainScrs [GlobalVariables.i_CurrentTrainSelected + multiplyVal].mf_AngleForTrain, "time", 1.0f, "easetype", iTween.EaseType.linear,"islocal",true));
		Invoke ("MoveTrainToItsPosition", 1.0f);
	}
	
	/// <summary>
	/// Unparents the departing train so it no longer follows the base. It tweens the train back to
	/// its _startPos over 3 s plus a 0.25 s delay, and the entry rotation for the new train runs at
	/// 3.1 s.
	/// </summary>
	void MoveTrainToItsPosition ()
	{
		_selectionTrainScrs [GlobalVariables.i_CurrentTrainSelected + multiplyVal].setParent (null);
		GameObject go = _selectionTrainScrs [GlobalVariables.i_CurrentTrainSelected + multiplyVal].gameObject;
		iTween.MoveTo (go, iTween.Hash ("position", _selectionTrainScrs [GlobalVariables.i_CurrentTrainSelected + multiplyVal]._startPos, "time", 3.0f,"delay",.25f,"easetype",iTween.EaseType.easeInOutQuad));
		Invoke ("setRotatingBaseToProperEntryRotation", 3.1f);
	}
	
	/// <summary>
	/// At index 0 the index is restored to 0 and the method returns before any camera or UI work.
	/// Otherwise it points the camera at the new train, hides the page, and refreshes the buttons
	/// 1.5 s later.
	/// </summary>
	void OnPrevClick ()
	{
		GlobalVariables.i_CurrentTrainSelected--;
		if (GlobalVariables.i_CurrentTrainSelected < 0) {
			GlobalVariables.i_CurrentTrainSelected = 0;
			return;
		}
		multiplyVal = 1;
		OnButtonClickForTrainChange ();
		trainSelectionUIVisibility (false);
		Invoke("SetButtonvisibilityInStart",1.5f);
	}
	
	/// <summary>
	/// Mirror of OnPrevClick: the index is clamped at the last train and multiplyVal is set to -1.
	/// Here the UI is hidden before the camera change is queued.
	/// </summary>
	void OnNextClick ()
	{
		GlobalVariables.i_CurrentTrainSelected++;
		if (GlobalVariables.i_CurrentTrainSelected >= GlobalVariables.iTotalTrainsAvalaiable) {
			GlobalVariables.i_CurrentTrainSelected = GlobalVariables.iTotalTrainsAvalaiable - 1;
			return;
		}
		multiplyVal = -1;
		trainSelectionUIVisibility (false);
		Invoke("SetButtonvisibilityInStart",1.5f);
		OnButtonClickForTrainChange ();
	}

	
	/// <summary>
	/// Hides and disables Prev on the first train and Next on the last train, and enables both
	/// everywhere else. This keeps the index clamps in OnPrevClick and OnNextClick from being
	/// reached by a normal tap.
	/// </summary>
	void SetVisibilityOfButtons ()
	{
		if (GlobalVariables.i_CurrentTrainSelected == 0) {
			_NextButton.enabled = true;
			_PrevButton.enabled = false;
			
			_NextButton.gameObject.GetComponent<Button>().interactable=true;
			_PrevButton.gameObject.GetComponent<Button>().interactable=false;
		} else if (GlobalVariables.i_CurrentTrainSelected == GlobalVariables.iTotalTrainsAvalaiable - 1) {
			_NextButton.enabled = false;
			_PrevButton.enabled = true;
			
			_NextButton.gameObject.GetComponent<Button>().interactable=false;
			_PrevButton.gameObject.GetComponent<Button>().interactable=true;
		} else {
			_NextButton.enabled = true;
			_PrevButton.enabled = true;
			
			_NextButton.gameObject.GetComponent<Button>().interactable=true;
			_PrevButton.gameObject.GetComponent<Button>().interactable=true;

		}
	}
	
	/// <summary>
	/// Invoked 0.5 s after Play. mState is already Animating, so no click is handled before the
	/// scene changes.
	/// </summary>
	void OnPlayClick ()
	{
		mState=e_TRAINSELECTIONPAGE_sSTATE.Animating;
		Application.LoadLevel ("LevelSelection");
	}

	/// <summary>
	/// Writes one '1' per train, so 10 trains give "1111111111". It sets the counter to the total
	/// and refreshes the current train's buttons.
	/// </summary>
	public void UnlockAllTrains ()
	{
		PlayerPrefs.SetInt (GlobalVariables.sTotalTrainsUnlocked, GlobalVariables.iTotalTrainsAvalaiable);
		string s = string.Empty;
		for (int i=0; i<GlobalVariables.iTotalTrainsAvalaiable; i++) {
			s = s + "1";	
		}
		PlayerPrefs.SetString (GlobalVariables.sTrainsUnlockedString, s);
		CheckWhetherTrainUnlocked (GlobalVariables.i_CurrentTrainSelected + 1);
		SetVisibilityOfBuyButton (GlobalVariables.i_CurrentTrainSelected + 1);
		CheckAllTrainsUnlocked ();
	}
	
	/// <summary>
	/// Keeps the two stores in step in both directions. A string of ten '1' characters sets the
	/// counter to the total, and a counter at the total rewrites the string as ten '1' characters.
	/// </summary>
	void CheckAllTrainsUnlocked ()
	{
		if (PlayerPrefs.GetString (GlobalVariables.sTrainsUnlockedString) == "1111111111") {
			PlayerPrefs.SetInt (GlobalVariables.sTotalTrainsUnlocked, GlobalVariables.iTotalTrainsAvalaiable);
		}
		if (PlayerPrefs.GetInt (GlobalVariables.sTotalTrainsUnlocked) == GlobalVariables.iTotalTrainsAvalaiable) {
			
			PlayerPrefs.SetString (GlobalVariables.sTrainsUnlockedString, "1111111111");
		}
		CheckForAchievements ();
	}
	
	/// <summary>
	/// Takes a 1-based id and reads the character at id - 1. Id 3 on "1010000000" reads '1' and
	/// returns true. An id below 1 or past the string's end makes Substring throw
	/// ArgumentOutOfRangeException.
	/// </summary>
	public bool CheckWhetherTrainUnlocked (int trainID)
	{
		if (!PlayerPrefs.HasKey (GlobalVariables.sTrainsUnlockedString)) {
			PlayerPrefs.SetString (GlobalVariables.sTrainsUnlockedString, "1000000000");
		}
		
		bool canUnlock = false;
		string s = PlayerPrefs.GetString (GlobalVariables.sTrainsUnlockedString);
		
		if (s.Substring (trainID - 1, 1) == "1") {
			canUnlock = true;
		}
		
		return canUnlock;
	}
	
	/// <summary>
	/// Sets the flag at trainID - 1 and raises the counter by one, capped at
	/// iTotalTrainsAvalaiable. With "1000000000" and id 4, the string becomes "1001000000" and the
	/// counter goes from 1 to 2. An id that is already set returns before any write. The method
	/// ends by refreshing the buttons and labels for the same id.
	/// </summary>
	public void OnUnlockTrain (int trainID)
	{
		if (!PlayerPrefs.HasKey (GlobalVariables.sTrainsUnlockedString)) {
			PlayerPrefs.SetString (GlobalVariables.sTrainsUnlockedString, "1000000000");
		}
		string s = PlayerPrefs.GetString (GlobalVariables.sTrainsUnlockedString);

		
		if (s.Substring (trainID - 1, 1) == "1") {
			return;
		}
		string newS = string.Empty;
		
		for (int i=0; i<s.Length; i++) {
			if (i == trainID - 1) {
				newS = newS + "1";
			} else {
				newS = newS + s [i];
			}
		}
		s = newS;
		int iTotalTrainsUnlocked = PlayerPrefs.GetInt (GlobalVariables.sTotalTrainsUnlocked);
		iTotalTrainsUnlocked++;
		if (iTotalTrainsUnlocked > GlobalVariables.iTotalTrainsAvalaiable) {
			iTotalTrainsUnlocked = GlobalVariables.iTotalTrainsAvalaiable;
		}
		Debug.Log (s);
		PlayerPrefs.SetInt (GlobalVariables.sTotalTrainsUnlocked, iTotalTrainsUnlocked);
		PlayerPrefs.SetString (GlobalVariables.sTrainsUnlockedString, s);
		SetVisibilityOfBuyButton (trainID);
	}

	/// <summary>
	/// Makes the share buttons clickable, hides the train page and the unlock popup, and moves to
	/// Sharepop, where only closeShare is accepted.
	/// </summary>
	void openpopup(){
		for (int i=0; i<btnsShare.Length; i++) {
			btnsShare[i].interactable=true;
		}
		Debug.Log("open....");
		_trainselectionpage.SetActive(false);
		_sharepop.gameObject.SetActive(true);
		_UnlockPopUp.gameObject.SetActive(false);
		_sharepop.CallAllAnims();
		GlobalVariables.mMenuState = eMENU_STATE.Sharepop;
	}
	
	/// <summary>
	/// Picks one of three layouts. An unlocked train shows Play. Train 2, when not yet shared,
	/// shows the share button instead of Buy. Any other train shows Buy with a price label. The
	/// price labels are fixed strings, separate from getTrainCost, which sets the amount actually
	/// deducted.
	/// </summary>
	void SetVisibilityOfBuyButton (int trainID)
	{
		if (!PlayerPrefs.HasKey (GlobalVariables.popupRaised)) {
			PlayerPrefs.SetString (GlobalVariables.popupRaised, "qwe");
		}
		// These two defaults are reset on each call, and only the train 2 share case flips them.
		_fconnect_btn.SetActive (false);
		freeCash_btn.SetActive (true);
		if (CheckWhetherTrainUnlocked (trainID)) {
			_gBuyButton.enabled = false;
			_gBuyText.enabled = false;
			_gPlayButton.enabled = true;
			_gplayText.enabled = true;
			_gPriceTag.enabled = false;
			_gPlayButton.GetComponent<Button>().interactable=true;
			_gBuyButton.GetComponent<Button>().interactable=false;
			_tTrainCost.text = "";
		} else if (trainID == 2 && !AdsManager.Instance.IsShared) {
			Debug.LogError(AdsManager.Instance.IsShared);
			_gBuyButton.enabled = false;
			_gBuyText.enabled = false;
			_gPriceTag.enabled = false;
			_gPlayButton.enabled = false;
			_gplayText.enabled = false;
			_gPlayButton.GetComponent<Button>().interactable=false;
			_gBuyButton.GetComponent<Button>().interactable=false;
			_fconnect_btn.SetActive (true);
			freeCash_btn.SetActive (false);
			_tTrainCost.text = "";
			string s = PlayerPrefs.GetString (GlobalVariables.sTrainsUnlockedString);
			Debug.Log(s);
		} else {
			_gBuyButton.enabled = true;
			_gBuyText.enabled = true;
			_gPriceTag.enabled = true;
			_gPlayButton.enabled = false;
			_gplayText.enabled = false;
			_gPlayButton.GetComponent<Button>().interactable=false;
			_gBuyButton.GetComponent<Button>().interactable=true;
			string s = string.Empty;
			switch (trainID) {
			case 1:
				s = string.Empty;
				break;
			case 2:
				s = "5,000";
				break;
			case 3:
				s = "10,000";
				break;
			case 4:
				s = "15,000";
				break;
			case 5:
				s = "20,000";
				break;
			case 6:
				s = "30,000";
				break;
			case 7:
				s = "45,000";
				break;
			case 8:
				s = "60,000";
				break;
			case 9:
				s = "1,00,000";
				break;
			case 10:
				s = "1,50,000";
				break;
			default:
				break;
			}
			_tTrainCost.text = s;
		}
		
		Debug.Log("train id "+trainID);
		// The name goes through UITextObserver when one is attached, so it follows the current
		// language. The other labels are set directly, and the output gets a "KW" suffix, for
		// example "750KW".
		if (Train_name_txt.GetComponent<UITextObserver>()) {
			Train_name_txt.GetComponent<UITextObserver>().key=Train_names[trainID-1];
				Train_name_txt.GetComponent<UITextObserver>().OnLanguageChanged(LanguageHandler.GetCurrentLanguageText(Train_names[trainID-1]));
				}
		Train_pType_txt.text =Train_ptype[trainID-1];
		Train_Guage_txt.text =Train_Guage[trainID-1];
		Train_pOut_txt.text =Train_pOut[trainID-1]+"KW";
		
		
		// The unlock-all button is hidden once the counter reaches the total. Nothing in this
		// method shows it again.
		if (PlayerPrefs.GetInt (GlobalVariables.sTotalTrainsUnlocked) >= GlobalVariables.iTotalTrainsAvalaiable) {
			_gUnlockAllTrainButton.enabled = false;
			_gUnlockAllTrainButton.gameObject.GetComponent<Button>().interactable=false;
			_gUnlockAllTrainButton.GetComponentInChildren<Text> ().enabled = false;
		}
	}
	
	/// <summary>
	/// Maps ids 1 to 10 onto the GlobalVariables cost fields. Any other id returns 0.
	/// </summary>
	int getTrainCost (int trainID)
	{
		int cost=0;
		switch (trainID) {
		case 1:
			cost=GlobalVariables.iTrain1Cost;
			break;
		case 2:
			cost=GlobalVariables.iTrain2Cost;
			break;
		case 3:
			cost=GlobalVariables.iTrain3Cost;
			break;
		case 4:
			cost=GlobalVariables.iTrain4Cost;
			break;
		case 5:
			cost=GlobalVariables.iTrain5Cost;
			break;
		case 6:
			cost=GlobalVariables.iTrain6Cost;
			break;
		case 7:
			cost=GlobalVariables.iTrain7Cost;
			break;
		case 8:
			cost=GlobalVariables.iTrain8Cost;
			break;
		case 9:
			cost=GlobalVariables.iTrain9Cost;
			break;
		case 10:
			cost=GlobalVariables.iTrain10Cost;
			break;
		}
		return cost;
	}
	
	/// <summary>
	/// Finds ShopCanvas by name on each open, and the null check skips the refresh if the component
	/// is missing. The scroll position and the arrows are reset to the first store page.
	/// </summary>
	void OnShopClick ()
	{
		DisablePages (false, true);
	ButtonVisibilityForShopAndChangeText _btnVisibilityScr=GameObject.Find("ShopCanvas").GetComponent<ButtonVisibilityForShopAndChangeText>();
		if(_btnVisibilityScr)
		{
			_btnVisibilityScr.CheckButtonVisibility();
		}
		
		_scrollContent.anchoredPosition = new Vector2 (254, _scrollContent.anchoredPosition.y);
		// Input is blocked until SetShopSelectionAfterDelay and ChangeState switch to Store, 1.5 s
		// in total.
		GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
		_TrainSelectionUI.ReverseAll ();
		
		// After 0.5 s the shop animations play, and 1 s after that ChangeState sets Store.
		Invoke ("SetShopSelectionAfterDelay", 0.5f);
		prev_btn.SetActive(false);
		Next_btn.SetActive(true);
	}
	
	void SetShopSelectionAfterDelay ()
	{
		_ShopPage.CallAllAnims ();
		_state = eMENU_STATE.Store;
		Invoke ("ChangeState", 1f);
	}
	
	/// <summary>
	/// The one place that restores mMenuState. Each caller sets _state before invoking it.
	/// </summary>
	void ChangeState ()
	{
		GlobalVariables.mMenuState = _state;
	}
	
	/// <summary>
	/// The train page is active at once, but clicks stay blocked for 0.75 s plus the 1 s in
	/// SetTrainSelectionAfterDelay.
	/// </summary>
	void OnShopclose ()
	{
		DisablePages (true,false);
		GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
		_ShopPage.ReverseAll ();
		Invoke ("SetTrainSelectionAfterDelay", 0.75f);
	}
	
	void SetTrainSelectionAfterDelay ()
	{
		_state = eMENU_STATE.TrainSelection;
		
		_TrainSelectionUI.CallAllAnims ();
		Invoke ("ChangeState", 1f);
	}
	
	/// <summary>
	/// Counts showings in UnlockTrainPopUpCount only while some train is still locked. Both
	/// branches show the train page.
	/// </summary>
	void CheckForUnlockPopUp ()
	{

		if (PlayerPrefs.GetInt (GlobalVariables.sTotalTrainsUnlocked) == GlobalVariables.iTotalTrainsAvalaiable) {
			trainSelectionUIVisibility(true);
			return;
		}
		int i = PlayerPrefs.GetInt ("UnlockTrainPopUpCount");
		i++;
		PlayerPrefs.SetInt ("UnlockTrainPopUpCount", i);
			
			trainSelectionUIVisibility(true);

	}
	
	/// <summary>
	/// Hides the train page. The unlock popup opens 0.5 s later, and its state is accepted 1 s
	/// after that.
	/// </summary>
	void ShowUnlockTrainPopUP ()
	{
		GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
		_TrainSelectionUI.ReverseAll ();
		
		Invoke ("callTrainUnlockAfterDelay", .5f);	
	}
	
	void callTrainUnlockAfterDelay ()
	{
		_state = eMENU_STATE.UnlockTrainsPopUp;
		_UnlockPopUp.gameObject.SetActive (true);
		_UnlockPopUp.CallAllAnims ();
		Invoke ("ChangeState", 1f);
	}
	
	void CloseUnlockTrainPopUp ()
	{
		GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
		_UnlockPopUp.ReverseAll ();
		
		Invoke ("SetTrainSelectionAfterDelay", 0.75f);
	}
	/// <summary>
	/// Pairs the fade-out with a fade-in 1.5 s later on the shared FadeInOutIn script.
	/// </summary>
	public void FadeOut() {
		FadeInOutIn.myscript.FadeOut ();
		Invoke ("FadeIn", 1.5f);
	}
	void FadeIn()
	{
		FadeInOutIn.myscript.FadeIn ();
	}
		}
