/*
 * Runs the garage screen: it spawns a preview of the selected car, shows its lock state and four
 * upgrade tracks, and lets the player preview, buy and apply paint, wheels, suspension and camber.
 * Choosing a car sets CarData.Current, and every later call reads and writes that object, saving
 * it before the next car replaces it. Preview methods change only the live car and remember their
 * choice in the lastXPreviewed fields; an ApplyRevert call then copies that choice into
 * CarData.Current or restores the saved values. Purchases go through ConfirmAction, which stores a
 * ConfirmationType that Confirm_YES later dispatches on, and a shortage of coins offers a rewarded
 * video through AdsManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[System.Serializable]
public class GarageManager: MonoBehaviour {

	private RCC_Settings RCCSettingsInstance;
	/// <summary>
	/// Fetches RCC_Settings.Instance on first use and reuses it afterwards; OnEnable and
	/// LoadLevelsLevel both change its runEngineAtAwake flag through this property.
	/// </summary>
	private RCC_Settings RCCSettings{
		get{
			if (RCCSettingsInstance == null)
				RCCSettingsInstance = RCC_Settings.Instance;

			return RCCSettingsInstance;

		}
	}

	// Levels colors
	private static Color ui_ColorGreen = new Color (95f / 256f, 125f / 256f, 65f / 256f, 1);
	/// <summary>
	/// Red marks locked items and BUY buttons at 0.7 alpha, green marks owned items, SELECT buttons
	/// and bought upgrade pips, and creme resets pips that are not bought yet.
	/// </summary>
	private static Color ui_ColorRed = new Color (184f / 256f, 115f / 256f, 100f / 256f, 0.7f);
	private static Color ui_ColorCreme = new Color (252f / 256f, 246f / 256f, 234f / 256f, 1);

	// Rewards
	public static int COINS_TO_EARN = 250;

	/// <summary>
	/// Indexed by GameData.CarID; PreviousCar and NextCar keep that index within Count, so the list
	/// must hold at least one car.
	/// </summary>
	[SerializeField]
	public List<CarData> cars;


    public Text dbg_DebugLog;

	[HeaderAttribute("CANVACES   =============================")]
	[SerializeField]
	private Canvas mainCanvas;
	[SerializeField]
	private Canvas garageCanvas;
	[SerializeField]
	private Canvas inputFieldCanvas;

	[HeaderAttribute("")]
	[HeaderAttribute("OTHERS     =============================")]

	[SerializeField]
	private GameObject unlockCarPanel;
	[SerializeField]
	private GameObject upgradePanel;

	[SerializeField]
	private Button btn_LoadLevels;
	[SerializeField]
	private Button btn_PrevCar;
	[SerializeField]
	private Button btn_NextCar;

	[SerializeField]
	private Button btn_BuyApplyPaintJob;
	[SerializeField]
	private Button btn_BuyApplyWheels;

	[SerializeField]
	private Text txt_CoinsCount;

	[SerializeField]
	private Text txt_CarUnlockPrice;

	[SerializeField]
	private Text txt_CarState;

	[SerializeField]
	private GameObject carNotAvailablePanel;

	[HeaderAttribute("")]

	[HeaderAttribute("UI UPGRADE =============================")]

	[SerializeField]
	private Text txt_PowerUpgradeLabel;
	[SerializeField]
	private Text txt_PowerUpgradePrice;
	[SerializeField]
	private Button btn_PowerUpgrade;
	[SerializeField]
	private Image[] img_PowerUpgrades;


	[SerializeField]
	private Text txt_SteeringUpgradeLabel;
	[SerializeField]
	private Text txt_SteeringUpgradePrice;
	[SerializeField]
	private Button btn_SteeringUpgrade;
	[SerializeField]
	private Image[] img_SteeringUpgrades;


	[SerializeField]
	private Text txt_StabilityUpgradeLabel;
	[SerializeField]
	private Text txt_StabilityUpgradePrice;
	[SerializeField]
	private Button btn_StabilityUpgrade;
	[SerializeField]
	private Image[] img_StabilityUpgrades;


	[SerializeField]
	private Text txt_NitroUpgradeLabel;
	[SerializeField]
	private Text txt_NitroUpgradePrice;
	[SerializeField]
	private Button btn_NitroUpgreade;
	[SerializeField]
	private Image[] img_NitroUpgrades;

	[HeaderAttribute("")]

	[HeaderAttribute("UI CUSTOMIZATION =======================")]

	[SerializeField]
	private Image img_CustomizationLock;

	[SerializeField]
	private Text txt_CustomizationLabel;

	[SerializeField]
	private Button btn_Customization;

	[SerializeField]
	private Button btn_CarColorCust;
	[SerializeField]
	private Button btn_SuspensionCust;
	[SerializeField]
	private Button btn_CamberCust;

	[SerializeField]
	private GameObject go_CustomizeCarColorPanel;
	[SerializeField]
	private GameObject go_CustomizeWheelsPanel;
	[SerializeField]
	private GameObject go_CustomizeSuspensionPanel;
	[SerializeField]
	private GameObject go_CustomizeCamberPanel;

	/// <summary>
	/// In each color slot, child 0 is the selection marker that PreviewCarColor moves between
	/// slots.
	/// </summary>
	[SerializeField]
	private List<Image> carColorsList;
	/// <summary>
	/// In each paint slot, child 0 holds the icon, child 1 the selection marker and child 2 the
	/// price tag, whose child 0 holds the label text. OnCarPaintsPreview fills exactly ten slots,
	/// so this list needs at least ten entries.
	/// </summary>
	[SerializeField]
	private List<Button> carPaintsList;

	/// <summary>
	/// In each wheel entry, child 0 is the tag image, child 1 the label and child 3 the selection
	/// marker; it needs at least CarWheels.GetWheelsCount entries.
	/// </summary>
	[SerializeField]
	private List<GameObject> carWheelsList;

	/// <summary>
	/// Expected order is distance, spring force, damper, which matches how OnSuspensionPreview and
	/// ApplyRevertSuspension index it.
	/// </summary>
	[SerializeField]
	private List<Slider> suspensionSlidersList;
	/// <summary>
	/// Expected order is front camber, then rear camber.
	/// </summary>
	[SerializeField]
	private List<Slider> camberSlidersList;


	[HeaderAttribute("")]


	private GameObject currentCar;
	/// <summary>
	/// Controller on the spawned preview car; every wheel, suspension and camber preview is applied
	/// to this instance.
	/// </summary>
	private RCC_CarControllerV3 currentCarRCC;

	private AdsManager adsManager;

	/// <summary>
	/// Index of the color slot being previewed. It can differ from CarData.Current.CarColorID until
	/// the choice is applied, and it also names the slot whose marker gets hidden next. It starts
	/// at zero.
	/// </summary>
	private int lastColorPreviewed;
	/// <summary>
	/// Paint counterpart of lastColorPreviewed; UnlockCarPaint and the apply path both read it.
	/// </summary>
	private int lastPaintPreviewed;
	/// <summary>
	/// Wheels counterpart of lastColorPreviewed; UnlockWheels and ApplyRevertWheels both read it.
	/// </summary>
	private int lastWheelsPreviewed;


	private ModalPanel modalPanel;
	private UnityAction noAction;
	private UnityAction yesAction;
	private UnityAction cancelAction;
	/// <summary>
	/// Only one pending confirmation exists. ConfirmAction sets it and the modal's answer reads it
	/// later, so a second ConfirmAction before the answer replaces the first.
	/// </summary>
	private ConfirmationType confrimType;

	private UnityAction rewardedVideoComplete;
	private UnityAction rewardedVideoFailed;
	/// <summary>
	/// Passed by ref to AdsManager.TryShowingAd.
	/// </summary>
	private VideoPlayFailReason failReason;


	/// <summary>
	/// AdsManager is looked up here once, and ShowAd searches again if it is still missing. The
	/// three action fields only hold the confirm handlers as delegates.
	/// </summary>
	void Awake(){

		adsManager = FindObjectOfType<AdsManager> ();
		noAction = Confirm_NO;
		yesAction = Confirm_YES;
		cancelAction = Confirm_CANCEL;
    }

	/// <summary>
	/// PreviewCar must run before the garage opens, because it sets CarData.Current, which every
	/// panel reads.
	/// </summary>
	void Start(){

		txt_CoinsCount.text = GameData.Coins.ToString ();

		PreviewCar (GameData.CarID);

		CineCam.LookAtTarget (LookTarget.carMain);

		// When GameData asks for the garage, the screen opens there directly; otherwise the main
		// canvas stays in front.
		if (GameData.Instance.menuToLoad == GoToMenu.garage) {
			GoToGarage ();
		} else {
			
		}

		if (GameData.RunsForFirstTime)
			FirstRun ();
	}

    void OnEnable()
    {
        // Keeps the engine of the spawned preview car from starting; LoadLevelsLevel sets the flag
        // back to true before it leaves for the levels scene.
        RCCSettings.runEngineAtAwake = false;
    }

    void OnDisable(){
		// The current car's data is saved both when this component is disabled and when the
		// application quits.
		CarData.Current.TrySave ();
	}

	void OnApplicationQuit(){
		CarData.Current.TrySave ();
    }



	private void FirstRun(){
		// Only logs; no first-run setup happens here.
		Debug.Log ("Runs for first time: " + GameData.RunsForFirstTime);
    }

	// Make a car available for drag in the garage
	private void PreviewCar(int id){
		

		// The outgoing car is saved before CarData.Current is replaced, so changes to it are
		// stored. On the first call nothing is current yet, so nothing is saved.
		if (CarData.Current)
			CarData.Current.TrySave ();
		
		CarData.Current = cars [id];

		// Only one preview car exists at a time; the previous instance is destroyed before the new
		// one is spawned.
		if (currentCar)
			Destroy (currentCar);

		// Spawns at a fixed spot with the prefab's own rotation.
		currentCar = Instantiate (CarData.Current.GetCar, new Vector3 (0f, 1.2f, 0f), CarData.Current.GetCar.transform.rotation);
		currentCarRCC = currentCar.GetComponent<RCC_CarControllerV3> ();
		// The Car component stays off on the preview; the RCC controller is the object that
		// customization works on.
		currentCar.GetComponent<Car> ().enabled = false;



		InitUpgradesAndCustomizations ();   // Init all upgrades, custimizations and lock/unlock any sections

    }

	// If user hasn't unlocked the car already buy it
	public void UnlockCar(){

		// If the player is short of coins nothing happens and no message is shown. Otherwise the
		// price is charged first, then the car is unlocked and the panels are rebuilt, which hides
		// the unlock panel and shows the upgrades.
		if (GameData.Coins >= CarData.Current.CarPrice) {
			
            SpendCoins (CarData.Current.CarPrice);
            CarData.Current.UnlockCar();
			InitUpgradesAndCustomizations ();

		} else {
			
		}
    }

	public void PreviousCar(){

		// Wraps downward: with 3 cars, ID 0 becomes -1 and is reset to 2.
		GameData.CarID--;
		if (GameData.CarID < 0) {
			GameData.CarID = cars.Count - 1;
		}
		
		PreviewCar (GameData.CarID);
	}

	public void NextCar(){

        // Wraps upward: with 3 cars, ID 2 becomes 3 and is reset to 0.
        GameData.CarID++;
		if (GameData.CarID == cars.Count) {
			GameData.CarID = 0;
		}

		PreviewCar (GameData.CarID);

	}

	public void TryUpgradeEnginePower(){
		
		int priceToPay;
		string result = string.Empty;

		// CarData decides the result from the current balance. Both "canUpgrade" and
		// "toBeMaxedOut" ask for confirmation, "noEnoughCash" offers a video, and any other result
		// does nothing. The price shown is priceToPay, while UpgradeEnginePower charges
		// EnginePowerUpgradePrice as read at confirmation time.
		CarData.Current.TryUpgradePowerEngine (GameData.Coins, out result, out priceToPay);

		if (result == "canUpgrade" || result == "toBeMaxedOut") {

			ConfirmAction ("UPGRADE ENGINE?\nPRICE " + Misc.FormatCash (priceToPay), ConfirmationType.upgradeEngine);

		} else if (result == "canUpgrade") {
			Debug.Log ("Was upgraded");
		} else if (result == "noEnoughCash") {

			ConfirmAction ("NOT ENOUGH COINS!\nWATCH A VIDEO TO GET " + COINS_TO_EARN.ToString() + " ?", ConfirmationType.watchVideoForCoins);

			Debug.Log ("Need more coins for this upgrade");
		}
	}

	/// <summary>
	/// Reached only from Confirm_YES with ConfirmationType.upgradeEngine. It charges, upgrades,
	/// then redraws the pips and price.
	/// </summary>
	private void UpgradeEnginePower(){
        SpendCoins(CarData.Current.EnginePowerUpgradePrice);
        CarData.Current.UpgradePowerEngine ();
		InitUpgradesAndCustomizations ();
		Debug.Log ("ENGINE POWER WAS UPGRADED");
    }

	public void TryUpgradeSteering(){

		int priceToPay;
		string result = string.Empty;

		// Same flow as TryUpgradeEnginePower, for steering.
		CarData.Current.TryUpgradeSteering (GameData.Coins, out result, out priceToPay);

		if (result == "canUpgrade" || result == "toBeMaxedOut") {
			
			ConfirmAction ("UPGRADE STEERING?\nPRICE " + Misc.FormatCash (priceToPay), ConfirmationType.upgradeSteering);

		} else if (result == "canUpgrade") {
			Debug.Log ("Was upgraded");
		} else if (result == "noEnoughCash") {

			ConfirmAction ("NOT ENOUGH COINS!\nWATCH A VIDEO TO GET " + COINS_TO_EARN.ToString() + " ?", ConfirmationType.watchVideoForCoins);

			Debug.Log ("Need more coins for this upgrade");
		}
	}

	/// <summary>
	/// Reached only from Confirm_YES with upgradeSteering.
	/// </summary>
	private void UpgradeSteering(){
		SpendCoins(CarData.Current.SteeringUpgradePrice);
		CarData.Current.UpgradeSteering ();
		InitUpgradesAndCustomizations ();
		Debug.Log ("STEERING WAS UPGRADED");
	}

	public void TryUpgradeStability(){

		int priceToPay;
		string result = string.Empty;

		// Same flow as TryUpgradeEnginePower, for stability.
		CarData.Current.TryUpgradeStability (GameData.Coins, out result, out priceToPay);

		if (result == "canUpgrade" || result == "toBeMaxedOut") {
			
			ConfirmAction ("UPGRADE STABILITY?\nPRICE " + Misc.FormatCash (priceToPay), ConfirmationType.upgradeStability);

		} else if (result == "canUpgrade") {
			Debug.Log ("Was upgraded");
		} else if (result == "noEnoughCash") {

			ConfirmAction ("NOT ENOUGH COINS!\nWATCH A VIDEO TO GET " + COINS_TO_EARN.ToString() + " ?", ConfirmationType.watchVideoForCoins);

			Debug.Log ("Need more coins for this upgrade");
		}
	}

	/// <summary>
	/// Reached only from Confirm_YES with upgradeStability.
	/// </summary>
	private void UpgradeStability(){
		SpendCoins(CarData.Current.StabilityUpgradePrice);
		CarData.Current.UpgradeStability ();
		InitUpgradesAndCustomizations ();
		Debug.Log ("STABILITY WAS UPGRADED");
	}

	public void TryUpgradeNitro(){

		int priceToPay;
		string result = string.Empty;

		// Same flow as TryUpgradeEnginePower, for nitro.
		CarData.Current.TryUpgradeNitro (GameData.Coins, out result, out priceToPay);

		if (result == "canUpgrade" || result == "toBeMaxedOut") {
			
			ConfirmAction ("UPGRADE NITRO?\nPRICE " + Misc.FormatCash (priceToPay), ConfirmationType.upgradeNitro);

		} else if (result == "canUpgrade") {
			Debug.Log ("Was upgraded");
		} else if (result == "noEnoughCash") {

			ConfirmAction ("NOT ENOUGH COINS!\nWATCH A VIDEO TO GET " + COINS_TO_EARN.ToString() + " ?", ConfirmationType.watchVideoForCoins);

			Debug.Log ("Need more coins for this upgrade");
		}

	}

	/// <summary>
	/// Reached only from Confirm_YES with upgradeNitro.
	/// </summary>
	private void UpgradeNitro(){
		SpendCoins(CarData.Current.NitroUpgradePrice);
		CarData.Current.UpgradeNitro ();
		InitUpgradesAndCustomizations ();
		Debug.Log ("NITRO WAS UPGRADED");
	}

	// Init all unlocked upgrades when preview a car in garage
	private void InitUpgradesAndCustomizations(){

		// Color, paint and wheels are applied even to a locked car, because they run before the
		// lock check.
		InitCarColorAndPaint ();
		InitWheels ();

		// A locked car shows the unlock panel and returns early, so the upgrade rows are not
		// redrawn and InitSuspension is skipped for it.
		if (!CarData.Current.CarIsUnlocked) {
			upgradePanel.SetActive (false);
			unlockCarPanel.SetActive (true);
			txt_CarUnlockPrice.gameObject.SetActive (false);
			carNotAvailablePanel.SetActive (true);
			txt_CarState.gameObject.SetActive (true);
			return;
		} else {
			txt_CarUnlockPrice.gameObject.SetActive (false);
			txt_CarState.gameObject.SetActive (false);
			carNotAvailablePanel.SetActive (false);

			upgradePanel.SetActive (true);
			unlockCarPanel.SetActive (false);
		}
    
		// ENGINE POWER
		if (CarData.Current.EnginePowerUpgradeID >= 0) {

			// All pips are reset to creme, then the first EnginePowerUpgradeID pips turn green.
			// For example, ID 3 with five images gives three green and two creme. The ID must not
			// exceed the array length, and a negative ID skips the whole section.
			for(int i = 0; i < img_PowerUpgrades.Length; i++){
				img_PowerUpgrades [i].color = ui_ColorCreme;
			}
			for(int j = 0; j < CarData.Current.EnginePowerUpgradeID; j++){
				
				img_PowerUpgrades [j].color = ui_ColorGreen;
			}

			// A maxed track shows a check mark, disables its button and replaces the price with
			// MAX.
			if (CarData.Current.EnginePowerMaxedOut) {
				
				btn_PowerUpgrade.GetComponentInChildren<Text> ().text = "✓";
				btn_PowerUpgrade.interactable = false;
				txt_PowerUpgradePrice.GetComponentInChildren<Text> ().text = "MAX";
			
			} else {

				btn_PowerUpgrade.GetComponentInChildren<Text> ().text = "+";
				btn_PowerUpgrade.interactable = true;

				// The price label's parent is activated here, so it reappears after an earlier car
				// left it hidden.
				txt_PowerUpgradePrice.GetComponentInChildren<Text> ().text = Misc.FormatCash(CarData.Current.EnginePowerUpgradePrice);
				txt_PowerUpgradePrice.transform.parent.gameObject.SetActive (true);
			}
		}

		// STEERING if available
		if (CarData.Current.SteeringUpgradeID >= 0) {

			// Same pip and button logic as the engine section, for steering.
			for(int i = 0; i < img_SteeringUpgrades.Length; i++){
				img_SteeringUpgrades [i].color = ui_ColorCreme;
			}
			for(int j = 0; j < CarData.Current.SteeringUpgradeID; j++){
				img_SteeringUpgrades [j].color = ui_ColorGreen;
			}

			if (CarData.Current.SteeringMaxedOut) {

				btn_SteeringUpgrade.GetComponentInChildren<Text> ().text = "✓";
				btn_SteeringUpgrade.interactable = false;
				txt_SteeringUpgradePrice.GetComponentInChildren<Text> ().text = "MAX";

			} else {

				btn_SteeringUpgrade.GetComponentInChildren<Text> ().text = "+";
				btn_SteeringUpgrade.interactable = true;

				txt_SteeringUpgradePrice.GetComponentInChildren<Text> ().text = Misc.FormatCash(CarData.Current.SteeringUpgradePrice);
				txt_SteeringUpgradePrice.transform.parent.gameObject.SetActive (true);

			}
		}

		// STABILITY if available
		if (CarData.Current.StabilityUpgradeID >= 0) {

			// Same pip and button logic, for stability.
			for(int i = 0; i < img_StabilityUpgrades.Length; i++){
				img_StabilityUpgrades [i].color = ui_ColorCreme;
			}
			for(int j = 0; j < CarData.Current.StabilityUpgradeID; j++){
				img_StabilityUpgrades [j].color = ui_ColorGreen;
			}

			if (CarData.Current.StabilityMaxedOut) {

				btn_StabilityUpgrade.GetComponentInChildren<Text> ().text = "✓";
				btn_StabilityUpgrade.interactable = false;
				txt_StabilityUpgradePrice.GetComponentInChildren<Text> ().text = "MAX";

			} else {

				btn_StabilityUpgrade.GetComponentInChildren<Text> ().text = "+";
				btn_StabilityUpgrade.interactable = true;

				txt_StabilityUpgradePrice.GetComponentInChildren<Text> ().text = Misc.FormatCash(CarData.Current.StabilityUpgradePrice);
				txt_StabilityUpgradePrice.transform.parent.gameObject.SetActive (true);

			}
		}

		// NITRO if available
		if (CarData.Current.NitroUpgradeID >= 0) {

			// Same pip and button logic, for nitro.
			for(int i = 0; i < img_NitroUpgrades.Length; i++){
				img_NitroUpgrades [i].color = ui_ColorCreme;
			}
			for(int j = 0; j < CarData.Current.NitroUpgradeID; j++){
				img_NitroUpgrades [j].color = ui_ColorGreen;
			}

			if (CarData.Current.NitroMaxedOut) {

				btn_NitroUpgreade.GetComponentInChildren<Text> ().text = "✓";
				btn_NitroUpgreade.interactable = false;
				txt_NitroUpgradePrice.GetComponentInChildren<Text> ().text = "MAX";

			} else {

				btn_NitroUpgreade.GetComponentInChildren<Text> ().text = "+";
				btn_NitroUpgreade.interactable = true;

				txt_NitroUpgradePrice.GetComponentInChildren<Text> ().text = Misc.FormatCash(CarData.Current.NitroUpgradePrice);
				txt_NitroUpgradePrice.transform.parent.gameObject.SetActive (true);


			}
		}

		// Saved suspension values are applied to the live car only on this unlocked path.
		InitSuspension ();

	}

	public void UnlockCustomiztion(){

		
		Debug.Log ("CUSTOMIZATION is currently deprecated");
    }

	// Buttons that show a specific car customization window
	public void ShowCustomizationPanel(string cust){

		Debug.Log (cust);

		// The argument must match one of these names exactly. An unknown name opens no panel, but
		// the input pause below still runs.
		if (cust == "CarColor") {
			go_CustomizeCarColorPanel.SetActive (true);
			OnCarPaintsPreview ();
		}
		if (cust == "Wheels") {
			go_CustomizeWheelsPanel.SetActive (true);
			OnWheelsPreview ();
		}
		if (cust == "Suspension") {
			go_CustomizeSuspensionPanel.SetActive (true);
			OnSuspensionPreview ();
		}
		if (cust == "Camber") {
			go_CustomizeCamberPanel.SetActive (true);
			OnCamberPreview ();
		}

		// The coroutine is started by name, so renaming ManageInput breaks this call without a
		// compile error.
		StartCoroutine ("ManageInput");
	}

	// Avoid interaction with UI buttons while a customization window is open
	IEnumerator ManageInput(){

		// Every EventSystem found is disabled, and the same array is re-enabled afterwards, so
		// input stays blocked for the whole wait.
		EventSystem[] evSys = FindObjectsOfType<EventSystem> ();

		foreach (EventSystem evSystem in evSys) {
			evSystem.enabled = false;
		}

		// WaitForSeconds counts scaled time, so input comes back only while Time.timeScale is
		// above zero.
		yield return new WaitForSeconds (0.2f);

		foreach (EventSystem evSystem in evSys) {
			evSystem.enabled = true;
		}

    }

    void UpdateCoinsUI(){
        txt_CoinsCount.text = GameData.Coins.ToString();
    }

	// Updates player coins balance
	void SpendCoins(int _value){
		// No balance check happens here. Callers compare GameData.Coins with the price before
		// confirming, or rely on CarData's upgrade result.
		GameData.CoinsSpent (_value);
		txt_CoinsCount.text = GameData.Coins.ToString ();
	}


	/// Used to enable / disable car selector preview buttons
	void EnableDisablePreveiewCarsButtons(bool state){
		// Hidden while a customization panel is open, and shown again when the panel is applied or
		// reverted.
		btn_PrevCar.gameObject.SetActive (state);
		btn_NextCar.gameObject.SetActive (state);
    }


    // Show the garage and enable disable the interface canvacess
    public void GoToGarage(){
  

		// The main canvas is only disabled, not deactivated, so LeaveGarage can enable it again.
		mainCanvas.enabled = false;

		// here need to disabled first as it's disabled in the editor initially and then enabled for some reason!!!
		garageCanvas.gameObject.SetActive (false);
		garageCanvas.enabled = true;
		garageCanvas.gameObject.SetActive(true);

		// Moves the camera from the main view to the garage view.
		CineCam.LookAtTarget (LookTarget.carGarage);
    }

	public void LeaveGarage(){


		// Any customization panel still open is reverted first, so a preview that was never
		// applied does not stay on the car. Color, wheels and suspension are covered here.
		if (go_CustomizeCarColorPanel.activeInHierarchy) {
			ApplyRevertCarColor ("revert");
		} 
		if (go_CustomizeWheelsPanel.activeInHierarchy) {
			ApplyRevertWheels ("revert");
		} 
		if (go_CustomizeSuspensionPanel.activeInHierarchy) {
			ApplyRevertSuspension ("revert");
		}


		garageCanvas.enabled = false;
		// Uses the same deactivate, enable, reactivate order that GoToGarage uses for the garage
		// canvas.
		mainCanvas.gameObject.SetActive (false);
		mainCanvas.enabled = true;
		mainCanvas.gameObject.SetActive (true);

		CineCam.LookAtTarget (LookTarget.carMain);
	}
		

	public void LoadLevelsLevel(){
		// The loading screen comes first, and runEngineAtAwake is set to true so cars in the
		// "Levels" scene start with their engine running. The scene is loaded by name, so that
		// name must exist in the build.
		LoadingScreen.ShowLoadingScreen ();
        RCCSettings.runEngineAtAwake = true;
        SceneManager.LoadScene ("Levels");
	}

	void OnLoadLevelsLevel(){
	}


	public void QuitGame(){
		Application.Quit ();
	}


	/// <summary>
	/// CUSTOMIZATIONS
	/// </summary>
	// Car Colors and Paints


	public void InitCarColorAndPaint(){
		// Applying the saved IDs also moves the selection markers and sets lastColorPreviewed and
		// lastPaintPreviewed to them.
		PreviewCarColor (CarData.Current.CarColorID);
		PreviewCarPaint (CarData.Current.CarPaintID);
	}

	public void OnCarPaintsPreview(){
		
		CineCam.LookAtTarget (LookTarget.paint);

		int carPaintsCount = CarData.Current.GetCarPaintS.Length;

		// Exactly ten slots are visited; slots beyond the car's paint count are hidden.
		for (int i = 0; i < 10; i++) {
			
				bool locked = false;
			// A locked paint shows its price on red, and an owned one shows STOCK for slot 0 or
			// OWN for any other slot on green.
			if (i < carPaintsCount) {

				CarPaint paint = CarData.Current.GetCarPaintS [i];

				// Active regaldless
				carPaintsList [i].gameObject.SetActive (true);

				carPaintsList [i].transform.GetChild(0).GetComponent<Image> ().sprite = paint.paintIcon;

				locked = paint.IsLocked;

				if (paint.IsLocked) {
					carPaintsList [i].transform.GetChild (2).GetChild (0).GetComponent<Text> ().text = Misc.FormatCash(paint.Price);
					carPaintsList [i].transform.GetChild (2).GetComponent<Image> ().color = ui_ColorRed;

				} else {
					
					// Make sure the stock paint job says "STOCK". All others must have "OWN"
					carPaintsList [i].transform.GetChild (2).GetChild (0).GetComponent<Text> ().text = (i == 0) ? "STOCK" : "OWN";
					carPaintsList [i].transform.GetChild (2).GetComponent<Image> ().color = ui_ColorGreen;

				}

			} else {
				
				carPaintsList [i].gameObject.SetActive (false);

			}
		}		

		btn_BuyApplyPaintJob.transform.GetComponent<Image> ().color = ui_ColorGreen;
		btn_BuyApplyPaintJob.transform.GetChild (0).GetComponent<Text> ().text = "SELECT";

		// Scale the panel vertically to fit all new bought paints
		RectTransform scroll = go_CustomizeCarColorPanel.transform.GetChild (3).GetChild(0).GetComponent<RectTransform>() ;
		Vector2 size = scroll.sizeDelta;
		Debug.Log (size);

		// Four or fewer paints keep a fixed height of 418.77; above that the height grows with the
		// count. For example, 6 paints give 104.6925 × 6 − 10 = 618.155.
		size = new Vector2(size.x, (carPaintsCount <= 4) ? 418.77f : (104.6925f * carPaintsCount)-10f);

		scroll.sizeDelta = size;

		// Car switching is blocked while the panel is open, so CarData.Current cannot change under
		// an unapplied preview.
		EnableDisablePreveiewCarsButtons (false);

		// The markers of the last previewed slots are hidden before the saved selection is marked,
		// so only one marker per list stays visible.
		carColorsList[lastColorPreviewed].transform.GetChild(0).gameObject.SetActive(false);
		carPaintsList[lastPaintPreviewed].transform.GetChild(1).gameObject.SetActive(false);
		lastColorPreviewed = CarData.Current.CarColorID;
		lastPaintPreviewed = CarData.Current.CarPaintID;

		carColorsList[CarData.Current.CarColorID].transform.GetChild(0).gameObject.SetActive(true);
		carPaintsList[CarData.Current.CarPaintID].transform.GetChild(1).gameObject.SetActive(true);

	}

	/// <summary>
	/// Changes only the preview and lastColorPreviewed; CarData keeps the saved color until
	/// ApplyRevertCarColor("apply") runs. The rim color follows the previewed color.
	/// </summary>
	public void PreviewCarColor(int colorID){
		
		ApplyRimsColor (CarData.Current.WheelsID, colorID);

		carColorsList[lastColorPreviewed].transform.GetChild(0).gameObject.SetActive(false);
		carColorsList[colorID].transform.GetChild(0).gameObject.SetActive(true);
		lastColorPreviewed = colorID;

		// The car color comes from a matcap texture that CarColors looks up by color index.
		SetPreviewCarColor(CarData.Current, CarColors.GetMatCap(lastColorPreviewed));
    }

	// Preview custom car
	private void SetPreviewCarColor (CarData carData, Texture2D matCapTexture){
        CarCustomization.UpdateCarColor (carData, matCapTexture);
    }

	/// <summary>
	/// Moves the paint marker, puts the paint's texture on the car, and sets the button to BUY on
	/// red or SELECT on green, depending on whether the previewed paint is locked.
	/// </summary>
	public void PreviewCarPaint(int paintID){
		carPaintsList[lastPaintPreviewed].transform.GetChild(1).gameObject.SetActive(false);
		carPaintsList[paintID].transform.GetChild(1).gameObject.SetActive(true);
		lastPaintPreviewed = paintID;

		SetPreviewCarPaint (CarData.Current, CarData.Current.GetCarPaintTexture(lastPaintPreviewed));

		if (CarData.Current.GetCarPaintS [lastPaintPreviewed].IsLocked) {
			btn_BuyApplyPaintJob.transform.GetComponent<Image> ().color = ui_ColorRed;
			btn_BuyApplyPaintJob.transform.GetChild (0).GetComponent<Text> ().text = "BUY";
		} else {
			btn_BuyApplyPaintJob.transform.GetComponent<Image> ().color = ui_ColorGreen;
			btn_BuyApplyPaintJob.transform.GetChild (0).GetComponent<Text> ().text = "SELECT";
		}
	}

	// Preview custom car
	private void SetPreviewCarPaint (CarData carData, Texture2D paintJob){
        CarCustomization.UpdateCarPaint (carData, paintJob);
    }


	// Panel button
	public void ApplyRevertCarColor(string apply){

		if (apply == "apply") {

			// Only the paint's lock is checked; color choices carry no price here.
			if (!CarData.Current.GetCarPaintS [lastPaintPreviewed].IsLocked) {

				// Both the previewed and the saved markers are hidden before the IDs are
				// committed, so the panel starts clean when it is opened again.
				carColorsList [lastColorPreviewed].transform.GetChild (0).gameObject.SetActive (false);
				carColorsList [CarData.Current.CarColorID].transform.GetChild (0).gameObject.SetActive (false);
				carPaintsList [lastPaintPreviewed].transform.GetChild (1).gameObject.SetActive (false);
				carPaintsList [CarData.Current.CarPaintID].transform.GetChild (1).gameObject.SetActive (false);

				// The choice is stored here, and it reaches disk through the next TrySave.
				CarData.Current.CarColorID = lastColorPreviewed;
				CarData.Current.CarPaintID = lastPaintPreviewed;
								
				go_CustomizeCarColorPanel.SetActive (false);
				EnableDisablePreveiewCarsButtons (true);
			
				CineCam.LookAtTarget (LookTarget.carGarage);
			} else {
				// Attemp to unlock the paint job or give user option to watch a video and gain the coins
				Debug.Log (GameData.Coins + " | " + CarData.Current.GetCarPaintPrice(lastPaintPreviewed));


				// Enough coins opens a buyPaint confirmation. UnlockCarPaint then charges and
				// unlocks the paint but leaves the panel open, so the player presses apply again
				// to select it. Otherwise a rewarded video is offered.
				if (GameData.Coins >= CarData.Current.GetCarPaintPrice(lastPaintPreviewed)) {
					ConfirmAction ("ARE YOU SURE YOU WANT TO BUY THE PAINT JOB?\nPRICE " + Misc.FormatCash(CarData.Current.GetCarPaintPrice(lastPaintPreviewed)), ConfirmationType.buyPaint);
				} else {
					ConfirmAction ("NOT ENOUGH COINS!\nWATCH A VIDEO TO GET " + COINS_TO_EARN.ToString() + " ?", ConfirmationType.watchVideoForCoins);
				}

			}
				
		} else {

			// Any string other than "apply" takes this revert path.
			Debug.Log ("Revert");

			carColorsList[lastColorPreviewed].transform.GetChild(0).gameObject.SetActive(false);
			carColorsList[CarData.Current.CarColorID].transform.GetChild(0).gameObject.SetActive(false);
			carPaintsList[lastPaintPreviewed].transform.GetChild(1).gameObject.SetActive(false);
			carPaintsList[CarData.Current.CarPaintID].transform.GetChild(1).gameObject.SetActive(false);

            // Set Wheels color back
            ApplyRimsColor(CarData.Current.WheelsID, CarData.Current.CarColorID);

            // Set car color back
            SetPreviewCarColor (CarData.Current, CarColors.GetMatCap(CarData.Current.CarColorID));
			SetPreviewCarPaint (CarData.Current, CarData.Current.GetCarPaintTexture(CarData.Current.CarPaintID));


			go_CustomizeCarColorPanel.SetActive (false);
			EnableDisablePreveiewCarsButtons (true);
			CineCam.LookAtTarget (LookTarget.carGarage);
		}
	}

	private void UnlockCarPaint(){
	
		// Charges the price first, then unlocks the paint and switches its tag and the button to
		// the owned look. It does not commit the paint as the car's choice.
		SpendCoins (CarData.Current.GetCarPaintPrice(lastPaintPreviewed));
		CarData.Current.UnlockPaintJob (lastPaintPreviewed);

		carPaintsList[lastPaintPreviewed].transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "OWN";
		carPaintsList[lastPaintPreviewed].transform.GetChild(2).GetComponent<Image> ().color = ui_ColorGreen;

		btn_BuyApplyPaintJob.transform.GetComponent<Image> ().color = ui_ColorGreen;
		btn_BuyApplyPaintJob.transform.GetChild (0).GetComponent<Text> ().text = "SELECT";

		Debug.Log ("The paint is unlocked");
	}



	/////////////
	// Wheels
	public void InitWheels(){

		// PreviewWheels also moves the marker and sets lastWheelsPreviewed to the saved wheels.
		PreviewWheels (CarData.Current.WheelsID);

		// Match rims color int eh backside with the car color
		CarWheels.Rim2Material (CarData.Current.WheelsID).color =  CarColors.Instance.colors [CarData.Current.CarColorID].carColor;
		// Two rim materials get the car color: Rim2Material for the current WheelsID on the line
		// above, and the material returned by Get_Rim_Material_2 inside ApplyRimsColor.
		ApplyRimsColor (CarData.Current.WheelsID, CarData.Current.CarColorID);
		
	}

	void OnWheelsPreview(){
		CineCam.LookAtTarget (LookTarget.wheels);

		for(int i = 0; i < CarWheels.GetWheelsCount; i++){
			
			// wheelLocked holds IsWheelUnlocked's result, so true takes the owned branch (green,
			// STOCK for index 0, OWN for the rest) and false shows the price on red.
			bool wheelLocked = CarData.Current.IsWheelUnlocked (i);
			int wheelPrice = CarWheels.GetWheelPrice (i);

			if (wheelLocked) {
				carWheelsList [i].transform.GetChild (0).GetComponent<Image> ().color = ui_ColorGreen;
				if (i == 0) {
					carWheelsList [i].transform.GetChild (1).GetComponent<Text> ().text = "STOCK";
				} else {
					carWheelsList [i].transform.GetChild (1).GetComponent<Text> ().text = "OWN";
				}
			}else {
				carWheelsList [i].transform.GetChild (0).GetComponent<Image> ().color = ui_ColorRed;
				carWheelsList [i].transform.GetChild (1).GetComponent<Text> ().text = Misc.FormatCash (wheelPrice);
			}
		}

		// Using instead of a lock on the show a SELECT label
		btn_BuyApplyWheels.transform.GetComponent<Image> ().color = ui_ColorGreen;
		btn_BuyApplyWheels.transform.GetChild (0).GetComponent<Text> ().text = "SELECT";

		// Scrolls the list so the saved wheels are in view. For example, with 5 entries and
		// WheelsID 2: scalar 0.2, t = 0.4, Lerp(1, −0.2, 0.4) = 0.52.
		float scalar = 1f / carWheelsList.Count;
		float centralIndex = (float)CarData.Current.WheelsID / carWheelsList.Count;

		centralIndex = Mathf.Lerp (1, -scalar, centralIndex);

		go_CustomizeWheelsPanel.transform.GetChild (4).GetComponent<Scrollbar> ().value = centralIndex;

		EnableDisablePreveiewCarsButtons (false);

		// Marks the saved wheels before PreviewWheels runs below, which hides the marker at
		// lastWheelsPreviewed and marks the same entry again.
		carWheelsList[CarData.Current.WheelsID].transform.GetChild(3).gameObject.SetActive(true);

		// Show current wheels
		PreviewWheels (CarData.Current.WheelsID);
	}

	/// <summary>
	/// Changes the live car and lastWheelsPreviewed only; CarData.Current.WheelsID stays the same
	/// until the apply path runs.
	/// </summary>
	public void PreviewWheels(int _wheelsID){

		// Init
		if (!CarData.Current.IsWheelUnlocked (_wheelsID)) {
			btn_BuyApplyWheels.transform.GetComponent<Image> ().color = ui_ColorRed;
			btn_BuyApplyWheels.transform.GetChild (0).GetComponent<Text> ().text = "BUY";
		} else {
			btn_BuyApplyWheels.transform.GetComponent<Image> ().color = ui_ColorGreen;
			btn_BuyApplyWheels.transform.GetChild (0).GetComponent<Text> ().text = "SELECT";
		}

		// The marker moves from the last previewed entry to the new one, so only one entry is
		// marked.
		carWheelsList[lastWheelsPreviewed].transform.GetChild(3).gameObject.SetActive(false);
		carWheelsList[_wheelsID].transform.GetChild(3).gameObject.SetActive(true);

        ApplyRimsColor(_wheelsID, CarData.Current.CarColorID);
        lastWheelsPreviewed = _wheelsID;

		// Swaps the wheel model on the preview car's controller.
		CarCustomization.ChangeWheels(currentCarRCC, _wheelsID);
	}

	public void ApplyRimsColor(int rimsID, int _ColorID){
        // This changes the color of the new rims

        CarWheels.Get_Rim_Material_2().color = CarColors.Instance.colors[_ColorID].carColor;
	}



	// Panel button
	public void ApplyRevertWheels(string apply){
		if (apply == "apply") {

			// Owned wheels are committed and the panel closes. Wheels that are not owned start the
			// buy or watch-video flow instead.
			if (CarData.Current.IsWheelUnlocked (lastWheelsPreviewed)) {
				
				carWheelsList[lastWheelsPreviewed].transform.GetChild(3).gameObject.SetActive(false);
				carWheelsList[CarData.Current.WheelsID].transform.GetChild(3).gameObject.SetActive(false);

				CarData.Current.WheelsID = lastWheelsPreviewed;
				go_CustomizeWheelsPanel.SetActive (false);
				EnableDisablePreveiewCarsButtons (true);
				CineCam.LookAtTarget (LookTarget.carGarage);
			
			}

			else {
				// Attemp to unlock the Rims or give user option to watch a video and gain the coins

				int priceToPay = CarWheels.GetWheelPrice (lastWheelsPreviewed);

				// A buyRims confirmation leads to UnlockWheels, which charges and unlocks the
				// wheels but keeps the panel open until apply is pressed again.
				if (GameData.Coins >= priceToPay) {
					ConfirmAction ("ARE YOU SURE YOU WANT TO BUY THE RIMS?\nPRICE " + Misc.FormatCash(priceToPay), ConfirmationType.buyRims);
				} else {
					ConfirmAction ("NOT ENOUGH COINS!\nWATCH A VIDEO TO GET " + COINS_TO_EARN.ToString() + " ?", ConfirmationType.watchVideoForCoins);
				}
			}
				
		} else {
			
			// Any string other than "apply" reverts. PreviewWheels with the saved ID restores the
			// model, the rim color, the button and lastWheelsPreviewed.
			carWheelsList[lastWheelsPreviewed].transform.GetChild(3).gameObject.SetActive(false);
			carWheelsList[CarData.Current.WheelsID].transform.GetChild(3).gameObject.SetActive(false);

			PreviewWheels (CarData.Current.WheelsID);

			go_CustomizeWheelsPanel.SetActive (false);
			EnableDisablePreveiewCarsButtons (true);
			CineCam.LookAtTarget (LookTarget.carGarage);
		}
	}

	void UnlockWheels(){
		
		// Charges first, then unlocks the wheels and switches their tag and the button to the
		// owned look; WheelsID is not changed here.
		SpendCoins (CarWheels.GetWheelPrice(lastWheelsPreviewed));
		CarData.Current.UnlockWheel (lastWheelsPreviewed);

		carWheelsList[lastWheelsPreviewed].transform.GetChild(0).GetComponent<Image>().color = ui_ColorGreen;
		carWheelsList[lastWheelsPreviewed].transform.GetChild(1).GetComponent<Text>().text = "OWN";

		btn_BuyApplyWheels.transform.GetComponent<Image> ().color = ui_ColorGreen;
		btn_BuyApplyWheels.transform.GetChild (0).GetComponent<Text> ().text = "SELECT";

		Debug.Log ("The new rims are now unlocked");
	}



	///////////////
	// Suspensions

	public void InitSuspension(){

		// Each saved value goes to both front and rear suspensions of the preview car.
		SetSuspensionsDistances (currentCarRCC, CarData.Current.SuspensionDistance);
		SetSuspensionsSpringForce (currentCarRCC, CarData.Current.SuspensionSpringForce);
		SetSuspensionsSpringDamper (currentCarRCC, CarData.Current.SuspensionSpringDamper);

    }

	void OnSuspensionPreview(){
		EnableDisablePreveiewCarsButtons (false);

		// Sliders start from the saved values, so an immediate apply stores them unchanged.
		suspensionSlidersList [0].value = CarData.Current.SuspensionDistance;
		suspensionSlidersList [1].value = CarData.Current.SuspensionSpringForce;
		suspensionSlidersList [2].value = CarData.Current.SuspensionSpringDamper;
	}

	public void PreviewSuspension(Slider _slider){
		
		// A slider is identified by its minValue: 0.05 means distance, 20000 spring force and 2000
		// damper. A slider with any other minValue changes nothing.
		if (_slider.minValue == 0.05f) {
			SetSuspensionsDistances (currentCarRCC, _slider.value);
		} else if (_slider.minValue == 20000) {
			SetSuspensionsSpringForce (currentCarRCC, _slider.value);
		} else if (_slider.minValue == 2000) {
			SetSuspensionsSpringDamper (currentCarRCC, _slider.value);
		}
    }

	public void ApplyRevertSuspension(string apply){

		if (apply == "apply") {
			// Slider values become the saved values; the live car already shows them from the
			// preview.
			CarData.Current.SuspensionDistance = suspensionSlidersList[0].value;
			CarData.Current.SuspensionSpringForce = suspensionSlidersList[1].value;
			CarData.Current.SuspensionSpringDamper = suspensionSlidersList[2].value;

			Debug.Log ("Applying suspension");
		} else {

			// Sliders and the live car both go back to the saved values.
			suspensionSlidersList[0].value = CarData.Current.SuspensionDistance;
			suspensionSlidersList[1].value = CarData.Current.SuspensionSpringForce;
			suspensionSlidersList[2].value = CarData.Current.SuspensionSpringDamper;
			SetSuspensionsDistances (currentCarRCC, suspensionSlidersList[0].value);
			SetSuspensionsSpringForce (currentCarRCC, suspensionSlidersList[1].value);
			SetSuspensionsSpringDamper (currentCarRCC, suspensionSlidersList[2].value);

			Debug.Log ("Reverting suspension");

		}

		// Both paths close the panel and allow car switching again.
		go_CustomizeSuspensionPanel.SetActive (false);
		EnableDisablePreveiewCarsButtons (true);
	}


	
	public void SetSuspensionsTargetPos(RCC_CarControllerV3 car, float targetPosition){
		
	}

	public void SetSuspensionsDistances(RCC_CarControllerV3 car, float distance){

		// The same distance goes to the front and rear axles; the spring force and damper setters
		// below follow the same pattern.
		CarCustomization.SetFrontSuspensionsDistances (car, distance);
		CarCustomization.SetRearSuspensionsDistances (car, distance);
	}

	public void SetSuspensionsSpringForce(RCC_CarControllerV3 car, float forceValue){

		CarCustomization.SetFrontSuspensionsSpringForce (car, forceValue);
		CarCustomization.SetRearSuspensionsSpringForce (car, forceValue);
    }

	public void SetSuspensionsSpringDamper(RCC_CarControllerV3 car, float dampleValue){

		CarCustomization.SetFrontSuspensionsSpringDamper (car, dampleValue);
		CarCustomization.SetRearSuspensionsSpringDamper (car, dampleValue);
	}




	//////////////
	// Camber
	private void InitCamber(){
		// Applies the saved front and rear camber to the preview car.
		SetFrontCamber (currentCarRCC, CarData.Current.CamberFront);
		 SetRearCamber (currentCarRCC, CarData.Current.CamberRear);

	}

	void OnCamberPreview(){
		EnableDisablePreveiewCarsButtons (false);

		// Sliders start from the saved camber values.
		camberSlidersList [0].value = CarData.Current.CamberFront;
		camberSlidersList [1].value = CarData.Current.CamberRear;

	}

	public void PreviewFrontCamber(Slider _slider){
		
		// Only the live car changes; CarData keeps its values until ApplyRevertCamber("apply").
		SetFrontCamber (currentCarRCC, _slider.value);
	}

	public void PreviewRearCamber(Slider _slider){
		
		SetRearCamber (currentCarRCC, _slider.value);
	}

	public void ApplyRevertCamber(string apply){

		if (apply == "apply") {
			// Slider values become the saved camber values.
			CarData.Current.CamberFront = camberSlidersList[0].value;
			CarData.Current.CamberRear = camberSlidersList[1].value;

			Debug.Log ("Applying camber");
		} else {

			// Sliders are reset to the saved values, which are then pushed back to the live car.
			camberSlidersList[0].value = CarData.Current.CamberFront;
			camberSlidersList[1].value = CarData.Current.CamberRear;

			SetFrontCamber (currentCarRCC, camberSlidersList [0].value);
			SetRearCamber (currentCarRCC, camberSlidersList [1].value);

			Debug.Log ("Reverting camber NOT WORKING");

		}

		go_CustomizeCamberPanel.SetActive (false);
		EnableDisablePreveiewCarsButtons (true);
	}

	public void SetFrontCamber(RCC_CarControllerV3 car, float camberAngle){
		CarCustomization.SetFrontCambers (currentCarRCC, camberAngle);
	}

	public void SetRearCamber(RCC_CarControllerV3 car, float camberAngle){
		CarCustomization.SetRearCambers (currentCarRCC, camberAngle);
	}




	/// <summary>
	/// MESSAGE BOXES, ADS, REWARDS AND OTHERS
	/// </summary>
	// Confrimations messages, ads, rewards dialog
	void ConfirmAction(string _message, ConfirmationType _confirmType){
		
		// The type must be stored before the modal opens, because the answer handlers switch on
		// it.
		confrimType = _confirmType;
		// The yes and no handlers are passed straight to the modal; no cancel handler is given.
		ModalPanel.Instance ().Confirm (_message, Confirm_YES, Confirm_NO);
    }


	void Confirm_YES(){
	
		// buyCar and unlockTrack only log. Purchases and upgrades run their charge method, and
		// watchVideoForCoins starts a rewarded ad.
		switch (confrimType) {
		case ConfirmationType.buyCar:
			Debug.Log ("NEW CAR BOUGHT!");
			break;

		case ConfirmationType.buyRims:
			UnlockWheels ();
			break;

		case ConfirmationType.buyPaint:
			UnlockCarPaint ();
			Debug.Log ("NEW PAINT BOUGHT!");
			break;

		case ConfirmationType.unlockTrack:
			Debug.Log ("NEW TRACK UNLOCKED!");
			break;

		case ConfirmationType.upgradeEngine:
			UpgradeEnginePower ();
			break;

		case ConfirmationType.upgradeSteering:
			UpgradeSteering ();
			break;

		case ConfirmationType.upgradeStability:
			UpgradeStability ();
			break;

		case ConfirmationType.upgradeNitro:
			UpgradeNitro ();
			break;

		case ConfirmationType.watchVideoForCoins:
			TryShowingAd ("rewarded");
			break;

		default:
			break;
		}
    }


	void Confirm_NO(){
		// Only logs; the upgrade types fall through to default and do nothing.
		switch (confrimType) {
		case ConfirmationType.buyCar:
			Debug.Log ("NEW CAR DENIED!");
			break;

		case ConfirmationType.buyRims:
			Debug.Log ("NEW RIMS DENIED!");
			break;

		case ConfirmationType.buyPaint:
			Debug.Log ("NEW PAINT DENIED!");
			break;

		case ConfirmationType.unlockTrack:
			Debug.Log ("NEW TRACK UNLOCKING DENIED!");
			break;

		case ConfirmationType.watchVideoForCoins:
			Debug.Log ("TO WATCH VIDEO FOR COINS DENIED!");
			break;

		default:
			break;
		}
	}


	void Confirm_CANCEL() {

		Debug.Log ("ACTION CANCELED!");
	}



	public void UI_AttemptWatchAVideo(){

		// Offers a video without any purchase attempt; yes leads to the same rewarded ad flow.
		ConfirmAction ("WATCH A VIDEO TO EARN " + COINS_TO_EARN.ToString() + " COINS ?", ConfirmationType.watchVideoForCoins);


	}


	// Show ads
	public void TryShowingAd(string _type){
		

		// Both "rewarded" and "video" show a rewarded video; any other string shows nothing.
		if (_type == "rewarded") {
			ShowAd (AdType.rewardedVideo);
		} else if (_type == "video") {
			ShowAd (AdType.rewardedVideo);
		}
	}

	// Ads
	public void ShowAd(AdType adType){
		
		// Searches again only if Awake found no AdsManager or it has since been destroyed.
		if (!adsManager)
			adsManager = FindObjectOfType<AdsManager> ();


		if (!adsManager) {
			Debug.Log ("Ads Manager is missing");
		} else {
			// One of the two callbacks runs when the ad finishes: completion grants coins, failure
			// reports the reason.
			rewardedVideoComplete = RewardedVideoComplete;
			rewardedVideoFailed = RewardedVideoFailed;

			// The ads manager sets its FailedReason before calling the failure callback, which then
			// reads it.
			adsManager.TryShowingAd (adType, rewardedVideoComplete, RewardedVideoFailed, ref failReason); // <-- For rewarded video ads use last two parameters

		}
	
	}

	void RewardedVideoComplete(){

		// Adds COINS_TO_EARN, redraws the balance and shows a notice for 3 seconds.
		GameData.Instance.AddCoint (COINS_TO_EARN);
		UpdateCoinsUI ();
		Notifier.Notify ("+ " + COINS_TO_EARN.ToString() + " COINS!", 3f);
    }

	void RewardedVideoFailed(){
		Debug.Log ("Video play failed");

		// The reason is read from the ads manager. A skipped video only logs, so the player gets
		// neither a notice nor coins.
		switch (adsManager.FailedReason) {

		case VideoPlayFailReason.noInternet:
			Notifier.Notify ("COULD NOT PLAY VIDEO !\nNO INTERNET CONNECTION!", 3f);
			break;

		case VideoPlayFailReason.noVideoLoaded:
			Notifier.Notify ("COULD NOT PLAY VIDEO !\nNO VIDEO LOADED!", 3f);
			break;

		case VideoPlayFailReason.videoSkipped:
			Debug.Log ("VIDEO WAS SKIPPED");
			break;

		case VideoPlayFailReason.videoFailed:
			Notifier.Notify ("COULD NOT PLAY VIDEO !\nUNKNOWN ERROR. TRY NEXT TIME!", 3f);
			break;

		case VideoPlayFailReason.notInitialized:
			Notifier.Notify ("COULD NOT PLAY VIDEO !\nAD SERVIES NOT INITIALIZED. TRY NEXT TIME!", 3f);
			break;
		default:
			break;
		}
	}


}
