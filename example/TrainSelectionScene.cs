/*
 * Stands in for a loaded Unity scene of the train-selection screen. Build clears the engine loop,
 * creates every object the handler reads, and wires them into its public fields and, by
 * reflection, its private serialized ones; no frame runs yet, so the handler's Awake and Start
 * wait for the first RunUntilIdle. Press turns a button's name into the handler call that the
 * scene's click would make, and Screen reads the labels back as text. Both search the buttons
 * list, which Build fills in creation order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// Does Unity's part for the train-selection screen: builds the scene's objects in code with the
// values that the scene sets on them, runs its frames, and turns a button's name into the click that
// the scene wires to it.
public class TrainSelectionScene {

	/// <summary>
	/// Seconds per simulated frame. EngineLoop adds it to its clock each frame, so an Invoke of one
	/// second falls due on the 20th frame (20 × 0.05), its small tolerance absorbing float drift.
	/// </summary>
	public const float FrameStep = 0.05f;
	public TrainSelectionHandler handler;
	public ButtonAnims trainPage, shopPage, sharePopup, unlockPopup;
	public GameObject storeContent, storeUnlockAllTrains;
	public Text trainCost, coins, stars;
	/// <summary>
	/// Every button in creation order. Names repeat (Close on the store and the unlock popup,
	/// UnlockAllTrains on the train page, in the store and on the popup), so Press takes the first
	/// pressable one of a name.
	/// </summary>
	List<GameObject> buttons = new List<GameObject> ();

	// A new scene; its Awake and Start run with the first frame.
	public static TrainSelectionScene Build ()
	{
		// Drops the objects, Invokes, clock and requested level of any earlier Build; without it a
		// second scene would run the old objects' frames too, and GameObject.Find could return
		// them.
		EngineLoop.Clear ();
		TrainSelectionScene s = new TrainSelectionScene ();
		TrainSelectionHandler h = s.handler = new GameObject ("TrainSelectionHandler").AddComponent<TrainSelectionHandler> ();
		h._cameraScr = new GameObject ("Main Camera").AddComponent<TrainSelectionCamera> ();
		h._centerPos = Child ("CenterPos", null, new Vector3 (0, 0, -40)).transform;
		h._CenterRotatingBase = Child ("CenterRotatingBase", null, new Vector3 (0, 0, -40)).transform;
		h._CenterRotatingBase.gameObject.AddComponent<CenterBaseRotation> ().enabled = false;
		h._selectionTrainScrs = new SelectionTrainScript[10];
		// Ten trains stand 30 units apart along x, with angles 36 degrees apart: i = 2 is Train3,
		// at x = 60 with angle 72.
		for (int i = 0; i < 10; i++) {
			SelectionTrainScript train = h._selectionTrainScrs [i] = Child ("Train" + (i + 1), null, new Vector3 (i * 30, 0, 0)).AddComponent<SelectionTrainScript> ();
			train.TrainFrontViewCameraPos = Child ("FrontViewCameraPos", train.transform, new Vector3 (0, 3, 14)).transform;
			train.TrainEngineTarget = Child ("EngineTarget", train.transform, new Vector3 (0, 1.5f, 5)).transform;
			train.mf_AngleForTrain = i * 36;
		}

		// Only the train page's own object starts active; the other pages' components do not wake,
		// and their buttons are not pressable, until their page object is activated.
		Transform page = Page ("TrainSelectionPage", out s.trainPage, true);
		h._TrainSelectionUI = s.trainPage;
		h._trainselectionpage = s.trainPage.gameObject;
		h._NextButton = s.Button ("Next", page);
		h._PrevButton = s.Button ("Prev", page);
		Image play = s.Button ("Play", page);
		Image buy = s.Button ("Buy", page);
		Image priceTag = Child ("PriceTag", page).AddComponent<Image> ();
		s.Button ("Shop", page);
		s.Button ("Back", page);
		h.freeCash_btn = s.Button ("freeCash", page).gameObject;
		h.FreeCashText = Label ("FreeCashText", h.freeCash_btn.transform);
		h._fconnect_btn = s.Button ("fconnect", page).gameObject;
		Image unlockAll = s.Button ("UnlockAllTrains", page);
		h.Train_name_txt = Label ("TrainName", page);
		h.Train_name_txt.gameObject.AddComponent<UITextObserver> ();
		h.Train_pType_txt = Label ("TrainPowerType", page);
		h.Train_Guage_txt = Label ("TrainGauge", page);
		h.Train_pOut_txt = Label ("TrainOutput", page);
		// A field name that the handler lacks makes GetField return null, so Build stops with a
		// NullReferenceException instead of leaving the field unset.
		SetField (h, "_gPlayButton", play);
		SetField (h, "_gplayText", Label ("PlayText", play.transform));
		SetField (h, "_gBuyButton", buy);
		SetField (h, "_gBuyText", Label ("BuyText", buy.transform));
		SetField (h, "_gPriceTag", priceTag);
		SetField (h, "_tTrainCost", s.trainCost = Label ("TrainCost", priceTag.transform));
		SetField (h, "_tAvaliableCoinCount", s.coins = Label ("Coins", page));
		SetField (h, "_tAvaliableStarCount", s.stars = Label ("Stars", page));
		SetField (h, "_gUnlockAllTrainButton", unlockAll);
		SetField (h, "_AllTrainsText", Label ("AllTrainsText", unlockAll.transform));

		page = Page ("ShopCanvas", out s.shopPage, false);
		h._ShopPage = s.shopPage;
		h._Shoppage = s.shopPage.gameObject;
		s.Button ("Close", page);
		h.Next_btn = s.Button ("NextStore", page).gameObject;
		h.prev_btn = s.Button ("PrevStore", page).gameObject;
		s.Button ("BuyNow", page);
		// Made with a RectTransform so that anchoredPosition exists; an x of 254 is what Screen
		// and the tests read as the store's first page, and any negative x as the second.
		s.storeContent = h.contentViewer = new GameObject ("Content", typeof(RectTransform));
		s.storeContent.transform.parent = page;
		SetField (h, "_scrollContent", s.storeContent.transform);
		((RectTransform)s.storeContent.transform).anchoredPosition = new Vector2 (254, 0);
		foreach (string product in new[] { "Buy1", "Buy2", "Buy3", "Buy4", "Buy5", "Buy6", "NoAds", "UnlockAllLevels", "UnlockAllTrains", "UnlockAllLevelsAndTrains" })
			s.Button (product, s.storeContent.transform);
		// This works only because it runs before the unlock popup adds its own UnlockAllTrains; at
		// this point the last of that name is the store's.
		s.storeUnlockAllTrains = s.buttons.Last (b => b.name == "UnlockAllTrains");
		s.shopPage.gameObject.AddComponent<ButtonVisibilityForShopAndChangeText> ()._unlockAllTrainsButton = s.storeUnlockAllTrains;

		page = Page ("SharePopUp", out s.sharePopup, false);
		h._sharepop = s.sharePopup;
		h.sharePop_txt = Label ("ShareText", page);
		// The close button stands last among the popup's buttons.
		h.btnsShare = new[] { s.Button ("Share", page).GetComponent<Button> (), s.Button ("closeShare", page).GetComponent<Button> () };

		page = Page ("UnlockTrainsPopUp", out s.unlockPopup, false);
		h._UnlockPopUp = s.unlockPopup;
		s.Button ("Close", page);
		s.Button ("UnlockAllTrains", page);

		// The fade image starts disabled, so the screen begins clear. Each of these top-level
		// objects stores its Instance or myscript in Awake on the first frame.
		new GameObject ("Fade", typeof(Image), typeof(FadeInOutIn)).GetComponent<Image> ().enabled = false;
		new GameObject ("SoundController", typeof(AudioSource), typeof(SoundController));
		new GameObject ("AdsManager", typeof(AdsManager));
		new GameObject ("Purchaser", typeof(Purchaser));
		new GameObject ("FacebookHandler", typeof(FacebookHandler));
		return s;
	}

	// Runs frames until no Invoke is pending or a scene is loaded, as after each press.
	public void RunUntilIdle ()
	{
		// The do-while runs at least one frame, so the first call also wakes and starts the whole
		// scene; it stops once a level is asked for, even with Invokes still pending.
		do
			EngineLoop.Frame (FrameStep);
		while (EngineLoop.HasPendingInvokes && Application.loadedLevelName == null);
	}

	// Presses a button of that name where one is on screen now; the device's back key always reaches
	// the page.
	public bool Press (string name)
	{
		GameObject button = buttons.FirstOrDefault (b => b.name == name && IsPressable (b));
		// BuyNow alone goes to its own handler method. Any other pressable name goes to
		// OnButtonClick, as does the back key, which has no button. A false result means no
		// handler method was called.
		if (name == "BuyNow" && button != null)
			handler.OnBuyNowButtonClick ();
		else if (name == "UnityBackButton" || button != null)
			handler.OnButtonClick (name);
		return name == "UnityBackButton" || button != null;
	}

	public string Screen ()
	{
		TrainSelectionHandler h = handler;
		List<string> open = new List<string> ();
		if (IsOpen (trainPage))
			open.Add ("train selection");
		if (IsOpen (shopPage))
			open.Add ("store page " + (storeContent.transform.localPosition.x < 0 ? 2 : 1));
		if (IsOpen (sharePopup))
			open.Add ("share popup: " + h.sharePop_txt.text.Replace ("\n", " "));
		if (IsOpen (unlockPopup))
			open.Add ("unlock popup");
		StringBuilder screen = new StringBuilder ();
		// The selected index is 0-based, so index 0 shows as Train 1. An empty cost label shows as
		// a dash.
		screen.AppendLine ("Train " + (GlobalVariables.i_CurrentTrainSelected + 1) + ": " + h.Train_name_txt.text + ", " + h.Train_pType_txt.text + ", " + h.Train_Guage_txt.text + ", " + h.Train_pOut_txt.text + ", cost " + (trainCost.text == "" ? "-" : trainCost.text));
		screen.AppendLine ("Coins " + coins.text + ", stars " + stars.text);
		screen.AppendLine ("Open: " + string.Join (", ", open));
		screen.Append ("Pressable: " + string.Join (" ", buttons.Where (IsPressable).Select (b => b.name)));
		return screen.ToString ();
	}

	public static bool IsOpen (ButtonAnims page)
	{
		// The holder, which Page always makes as the first child, must be active, and so must the
		// page object, because activeInHierarchy walks up through the parents.
		return page.transform.GetChild (0).gameObject.activeInHierarchy;
	}

	public static bool IsPressable (GameObject button)
	{
		// All three must hold. Only objects made by Button carry both components; for any other
		// object GetComponent returns null and this throws.
		return button.activeInHierarchy && button.GetComponent<Image> ().enabled && button.GetComponent<Button> ().interactable;
	}

	/// <summary>
	/// The parent is set while the object still sits at the origin, and localPosition is then
	/// written directly, so the position is relative to the parent: FrontViewCameraPos (0, 3, 14)
	/// under Train2 at x = 30 lands at world (30, 3, 14).
	/// </summary>
	static GameObject Child (string name, Transform parent, Vector3 localPosition = default(Vector3))
	{
		GameObject child = new GameObject (name);
		child.transform.parent = parent;
		child.transform.localPosition = localPosition;
		return child;
	}

	// A page with its elements under one hidden holder, which ButtonAnims shows and hides.
	static Transform Page (string name, out ButtonAnims anims, bool active)
	{
		GameObject page = new GameObject (name);
		page.SetActive (active);
		anims = page.AddComponent<ButtonAnims> ();
		GameObject holder = Child ("Holder", page.transform);
		holder.SetActive (false);
		return holder.transform;
	}

	// A button is named with the string that its click sends.
	Image Button (string name, Transform parent)
	{
		GameObject button = Child (name, parent);
		buttons.Add (button);
		button.AddComponent<Button> ();
		return button.AddComponent<Image> ();
	}

	static Text Label (string name, Transform parent)
	{
		return Child (name, parent).AddComponent<Text> ();
	}

	// Sets a private [SerializeField] field, as Unity's loader does.
	static void SetField (object target, string field, object value)
	{
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (target, value);
	}
}
