/*
 * Runs the gun screen. Awake caches scene references and fills four per-weapon tables indexed by
 * choose − 1. SetChoose creates five skin copies of the chosen weapon, builds the shell pool and
 * selects skin 1. SetGun switches skins and shows the unlock popup for locked skins. Each frame,
 * Update handles Escape, slides the selection marker and bounces the smoke scrolls, while Reset
 * destroys all guns and shells. currentGun is 1-based, 0 means no gun is loaded, and guns are read
 * as allGuns[currentGun - 1].
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainController : MonoBehaviour {
	public GameObject ads;
	public GameObject silencerButton;
	public Image[] skinNums;
	public GameObject skinSelected;
	public ScrollRect smokeScroll;
	public ScrollRect smokeScrollChoose;

	/// <summary>
	/// CheckSelected moves the selection marker toward this position every frame.
	/// </summary>
	private Vector3 targetSkinSelectedPos;

	public Text currentBullets;
	public Text maxBullets;
	[HideInInspector]
	public AdmobController adMob;
	/// <summary>
	/// Assigned in Awake and used by other scripts to reach this controller.
	/// </summary>
	public static MainController instance;
	[HideInInspector]
	public int currentGun;
	[HideInInspector]
	public int lastGun;
	GameObject gunsLayout;
	GOStack shellStack;
	GameObject shells;
	/// <summary>
	/// CheckSmoke uses this flag for both smoke scrolls; true means the scroll is moving toward x =
	/// 1.
	/// </summary>
	bool isSmokeScrollLeft = true;
	/// <summary>
	/// Top speed of the marker, in units per second, for Vector3.MoveTowards.
	/// </summary>
	float selectSpeed = 1000;
	[HideInInspector]
	public int choose = 1;
	/// <summary>
	/// Holds one Gun per skin, indexed by skin number − 1; SetChoose fills it and Reset empties it.
	/// </summary>
	List<GameObject> allGuns = new List<GameObject>();
	/// <summary>
	/// Each of the four tables has eight entries indexed by choose − 1, so choose must be 1 to 8.
	/// </summary>
	List<int> bulletsCount = new List<int>();
	List<int> magForces = new List<int>();
	List<float> sliderDelta = new List<float>();
	List<float> sliderSpeed = new List<float>();

	/// <summary>
	/// Records every shell fired since the last Reset; pooled shells get reused, so the same object
	/// can appear more than once.
	/// </summary>
	List<GameObject> allShells = new List<GameObject>();
	/// <summary>
	/// Scales the ejection impulse applied in ShellShot.
	/// </summary>
	float bulletSpeed = 400;

	void Awake() {
		instance = this;
		adMob = ads.GetComponent<AdmobController> ();
		adMob.Init (true);

		// Reads ScreenController.instance, so that component's Awake must run before this one.
		gunsLayout = SFun.getChildGameObject (ScreenController.instance.gameMenu, "guns");
		shells = SFun.getChildGameObject (ScreenController.instance.gameMenu, "shells");
		// The marker's starting position is its first target, so it stays still until a gun is
		// selected.
		targetSkinSelectedPos = skinSelected.transform.position;

		// Magazine size for each weapon; for example, choose 4 loads 7 rounds.
		bulletsCount.Add (20);
		bulletsCount.Add (13);
		bulletsCount.Add (12);
		bulletsCount.Add (7);
		bulletsCount.Add (30);
		bulletsCount.Add (30);
		bulletsCount.Add (20);
		bulletsCount.Add (10);

		magForces.Add (200);
		magForces.Add (200);
		magForces.Add (200);
		magForces.Add (200);
		magForces.Add (0);
		magForces.Add (0);
		magForces.Add (0);
		magForces.Add (0);

		sliderDelta.Add (0.17f);
		sliderDelta.Add (0.17f);
		sliderDelta.Add (0.17f);
		sliderDelta.Add (0.17f);
		sliderDelta.Add (1f);
		sliderDelta.Add (1f);
		sliderDelta.Add (1f);
		sliderDelta.Add (0.8f);

		sliderSpeed.Add (1500f);
		sliderSpeed.Add (1500f);
		sliderSpeed.Add (1500f);
		sliderSpeed.Add (1500f);
		sliderSpeed.Add (2000f);
		sliderSpeed.Add (2000f);
		sliderSpeed.Add (2000f);
		sliderSpeed.Add (1000f);
	}

	void Start () {
		// Starts the scene with no gun loaded and the guns scroller turned off.
		Reset ();
	}

	public void SetChoose(int ch){
		choose = ch;
		GetComponent<ScreenController> ().showScreen (Enums.ScreenState.GameScreen);
		// i is the skin number from 1 to 5, so skinNums needs at least five entries; zero offsets
		// and unit scale make each copy fill the "Content" parent.
		for (int i = 1; i <= 5; i++) {
			GameObject go = Instantiate (Resources.Load<GameObject> ("Prefabs/gun" + choose), Vector3.zero, Quaternion.identity) as GameObject;
			go.transform.SetParent (SFun.getChildGameObject (ScreenController.instance.gameMenu, "Content").transform);
			go.GetComponent<RectTransform> ().offsetMin = new Vector2 (0,0);
			go.GetComponent<RectTransform> ().offsetMax = new Vector2 (0,0);
			go.GetComponent<RectTransform> ().localScale = new Vector3 (1,1,1);
			// For example, choose 8 passes 10 bullets, force 0, slider delta 0.8 and slider speed
			// 1000.
			go.GetComponent<Gun> ().SetSkin (choose, i, bulletsCount [choose-1], magForces [choose-1], sliderDelta[choose-1], sliderSpeed[choose-1]);
			allGuns.Add (go);
			skinNums [i-1].sprite = Resources.Load<Sprite>("Skins/gun_" + choose + "/button_skin/skin_"+i);
		}
		// The snap scroller is turned on only once the guns exist; Reset turns it off again.
		gunsLayout.GetComponent<HorizontalScrollSnap_Guns> ().enabled = true;
		currentGun = 1;
		// Skin 1 is chosen through SetGunStart rather than SetGun, so no lock check runs for it.
		SetGunStart ();
		// Places the marker on skin 1's button at once instead of sliding it there.
		skinSelected.transform.position = targetSkinSelectedPos;

		if (!allGuns [currentGun - 1].GetComponent<Gun> ().isSilencer ()) {
			silencerButton.GetComponent<Button> ().enabled = false;
			silencerButton.GetComponent<Image> ().color = SFun.HexToColor ("ffffff00");
		} else {
			silencerButton.GetComponent<Button> ().enabled = true;
			silencerButton.GetComponent<Image> ().color = SFun.HexToColor ("ffffffff");
		}
		// Builds a new pool of 20 shells for this weapon; Reset destroyed the previous pool's
		// objects, which sit as children of shells.
		shellStack = new GOStack (shells, Resources.Load<GameObject> ("Prefabs/shell" + choose), 20);

		SoundManager.instance.Play ("weapon_draw", false, true);
	}

	/// <summary>
	/// Points the marker at the current skin's button, moves the scroller to it, resets that gun
	/// and refreshes the bullet counters; currentGun must be 1 to 5.
	/// </summary>
	public void SetGunStart() {
		targetSkinSelectedPos = skinNums [currentGun - 1].transform.position;
		gunsLayout.GetComponent<HorizontalScrollSnap_Guns> ().SetGun (currentGun);
		allGuns [currentGun - 1].GetComponent<Gun> ().ResetGun ();
		UpdateBullets ();
	}

	public void ChangeType() {
		allGuns [currentGun - 1].GetComponent<Gun> ().ChangeType ();
	}

	public void ReloadGun() {
		allGuns [currentGun - 1].GetComponent<Gun> ().ReloadGun ();
	}

	public void SetGun(int gun) {
		// lastGun keeps the skin that was showing before the switch, so ClosePopup can go back to
		// it.
		if (gun != currentGun) {
			lastGun = currentGun;
			if (!allGuns [currentGun - 1].GetComponent<Gun> ().isSilencer ()) {
				allGuns [currentGun - 1].GetComponent<Gun> ().ChangeType ();
			}
			currentGun = gun;
			SetGunStart ();
			SoundManager.instance.Play ("button_skin", false, true);
		}

		// Skins 2, 4 and 5 stay locked while the PlayerPrefs key "choose_<choose>_gun_<skin>" is 0
		// or unset; for example, choose 3 with skin 4 reads "choose_3_gun_4", and UpdateLock sets
		// it to 1. The check runs even when the skin did not change, which is how ClosePopup and
		// UpdateLock re-run it.
		int[] lockGuns = { 2, 4, 5 };

		// The lock is hidden first, so it shows again only when the current skin is still locked.
		allGuns [currentGun - 1].GetComponent<Gun> ().HideLock ();
		for (int i = 0; i < lockGuns.Length; i++) {
			if (currentGun == lockGuns [i] && PlayerPrefs.GetInt ("choose_" + choose + "_gun_" + currentGun) == 0) {
				allGuns [currentGun - 1].GetComponent<Gun> ().ShowLock ();
				ScreenController.instance.ShowPopup ();
				// Stop, then Rebind, then Play restarts PopupAnim from the beginning even if it
				// was already playing.
				ScreenController.instance.popup.GetComponent<Animator> ().Stop ();
				ScreenController.instance.popup.GetComponent<Animator> ().Rebind();
				ScreenController.instance.popup.GetComponent<Animator> ().Play ("PopupAnim");
			}
		}
	}

	public void UpdateBullets(){
		// Skips the update after Reset, when there are no guns and currentGun is 0.
		if (allGuns.Count > 0 && currentGun > 0) {
			currentBullets.text = allGuns [currentGun - 1].GetComponent<Gun> ().currentBullets.ToString ();
			maxBullets.text = allGuns [currentGun - 1].GetComponent<Gun> ().maxBullets.ToString ();
		}
	}

	/// <summary>
	/// Places a pooled shell at shellPos and activates it, which marks it as taken. It then pushes
	/// the shell with an impulse of (-0.5, 1.5) × 400 = (-200, 600) and a spin of 360.
	/// </summary>
	public void ShellShot(GameObject shellPos){
		GameObject shell = shellStack.Get ();
		shell.transform.position = shellPos.transform.position;
		shell.SetActive (true);
		shell.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (-0.5f, 1.5f) * bulletSpeed, ForceMode2D.Impulse);
		shell.GetComponent<Rigidbody2D> ().AddTorque (360, ForceMode2D.Impulse);
		allShells.Add (shell);
	}

	void Update () {
		// Escape goes back one screen from anywhere except the start screen; on the start screen
		// it quits the app.
		if (Input.GetKeyUp(KeyCode.Escape)){
			if (!GetComponent<ScreenController>().startScreen.activeSelf){
				GetComponent<ScreenController>().Back();
			} else{
				Application.Quit();
			}
		}
		CheckSelected ();
		CheckSmoke ();
	}

	/// <summary>
	/// A shell that drops below world y = 0 is deactivated, which returns it to the pool.
	/// </summary>
	void FixedUpdate() {
		for (int i = 0; i < allShells.Count; i++) {
			if (allShells [i] != null) {
				if (allShells [i].transform.position.y < 0) {
					allShells [i].SetActive (false);
				}
			}
		}
	}

	void CheckSelected(){
		// The marker moves at most selectSpeed × deltaTime per frame; for example, 1000 × 0.016 =
		// 16 units at 60 fps.
		skinSelected.transform.position = Vector3.MoveTowards(skinSelected.transform.position, targetSkinSelectedPos, Time.deltaTime * selectSpeed);
	}

	/// <summary>
	/// Moves the visible smoke scroll back and forth by 0.0005 per frame, so one end-to-end pass
	/// takes 2000 frames, about 33 s at 60 fps. The direction flips only at exactly 0 or 1, and
	/// Clamp01 guarantees the scroll reaches those values.
	/// </summary>
	void CheckSmoke(){
		if (ScreenController.instance.gameMenu.activeSelf && !ScreenController.instance.chooseMenu.activeSelf){
			if (smokeScroll.normalizedPosition.x == 0f){
				isSmokeScrollLeft = true;
			} else if (smokeScroll.normalizedPosition.x == 1f){
				isSmokeScrollLeft = false;
			}
			float scroll;
			if (isSmokeScrollLeft){
				scroll = Mathf.Clamp01(smokeScroll.normalizedPosition.x + 0.0005f);
				smokeScroll.normalizedPosition = new Vector2(scroll, smokeScroll.normalizedPosition.y);
			} else{
				scroll = Mathf.Clamp01(smokeScroll.normalizedPosition.x - 0.0005f);
				smokeScroll.normalizedPosition = new Vector2(scroll, smokeScroll.normalizedPosition.y);
			}
		}

		// The choose-screen scroll runs only while the choose menu is visible and the start screen
		// is hidden.
		if (ScreenController.instance.chooseMenu.activeSelf && !ScreenController.instance.startScreen.activeSelf){
			if (smokeScrollChoose.normalizedPosition.x == 0f){
				isSmokeScrollLeft = true;
			} else if (smokeScrollChoose.normalizedPosition.x == 1f){
				isSmokeScrollLeft = false;
			}
			float scroll;
			if (isSmokeScrollLeft){
				scroll = Mathf.Clamp01(smokeScrollChoose.normalizedPosition.x + 0.0005f);
				smokeScrollChoose.normalizedPosition = new Vector2(scroll, smokeScrollChoose.normalizedPosition.y);
			} else{
				scroll = Mathf.Clamp01(smokeScrollChoose.normalizedPosition.x - 0.0005f);
				smokeScrollChoose.normalizedPosition = new Vector2(scroll, smokeScrollChoose.normalizedPosition.y);
			}
		}
	}

	public void Reset(){
		// Setting currentGun to 0 marks that no gun is loaded, which UpdateBullets checks for.
		currentGun = 0;
		lastGun = currentGun;
		for (int i = 0; i < allGuns.Count; i++) {
			if (allGuns [i] != null) {
				Destroy (allGuns [i]);
			}
		}
		allGuns.Clear ();

		for (int i = 0; i < allShells.Count; i++) {
			if (allShells [i] != null) {
				Destroy (allShells [i]);
			}
		}
		allShells.Clear ();
		// Also removes unfired pool copies, which never enter allShells; Destroy takes effect at
		// the end of the frame, so looping over the children while destroying them is fine.
		foreach (Transform shell in shells.transform) {
			Destroy (shell.gameObject);
		}

		StopAllCoroutines ();
		SoundManager.instance.StopAll ();
		gunsLayout.GetComponent<HorizontalScrollSnap_Guns> ().enabled = false;
	}
}
