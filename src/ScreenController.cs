/*
 * Switches among the start, choose and game screens by turning panels on and off, and keeps the
 * visited states in a static list. It counts screen changes and shows an ad on every second one,
 * never on the first start. It also runs the lock popup: closing it returns to the previous skin,
 * and unlocking stores the current skin in PlayerPrefs through MainController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenController : MonoBehaviour {
	public static List<Enums.ScreenState> screens = new List<Enums.ScreenState>();
	public GameObject startScreen, chooseMenu, gameScreen, gameMenu, tutorMenu, shareMenu, popup;
	int countGames;
	public static ScreenController instance;
	bool firstStart = true;

	void Awake(){
		instance = this;
	}

	void Start(){
		StartCoroutine (waitStart ());
	}

	IEnumerator waitStart(){
		// Continues on the next frame, after the other Start methods in the scene have run.
		yield return null;
		setSizes ();
		setText ();
		showScreen (Enums.ScreenState.StartScreen);
	}

	void setSizes(){
	}

	void setText(){
		SFun.getChildGameObject (popup, "oktext").GetComponent<Text>().text = LanguageController.GetString("yes");
		SFun.getChildGameObject (popup, "notext").GetComponent<Text>().text = LanguageController.GetString("no");
		SFun.getChildGameObject (popup, "text").GetComponent<Text>().text = LanguageController.GetString("video");
	}

	public void showScreen(Enums.ScreenState currentScreen){
		switch (currentScreen){
		case Enums.ScreenState.StartScreen:
			// Opening the start screen clears the history, so the list begins again from it.
			screens.Clear ();

			startScreen.SetActive (true);
			chooseMenu.SetActive (true);
			tutorMenu.SetActive (false);
			if (!firstStart) {
				showAd ();
			}
			break;
		case Enums.ScreenState.ChooseScreen:
			startScreen.SetActive (false);
			showAd ();
			break;
		case Enums.ScreenState.GameScreen:
			chooseMenu.SetActive (false);
			popup.SetActive (false);
			showAd ();
			break;
		}
		screens.Add (currentScreen);
		firstStart = false;
	}

	void showAd() {
		// Counts 0, 1, 2 and 3 give no ad, ad, no ad, ad: an ad is shown on every odd count.
		if (countGames % 2 != 0) {
			MainController.instance.adMob.Show (0f);
		}
		countGames++;
	}

	public void More() {
		Application.OpenURL("market://search?q=pub:Example+Studio");
		SoundManager.instance.Play ("button_play_more", false, true);
	}

	public void StartGame() {
		GetComponent<MainController> ().Reset ();
		showScreen(Enums.ScreenState.ChooseScreen);
		SoundManager.instance.Play ("button_play_more", false, true);
	}

	public void Back() {
		// Cancels any pending WaitAnim; the popup is then hidden directly below.
		StopAllCoroutines ();
		GetComponent<MainController> ().Reset ();
		showScreen (Enums.ScreenState.StartScreen);
		popup.SetActive (false);
		SoundManager.instance.Play ("button_play_more", false, true);
	}

	public void ShowPopup() {
		popup.SetActive (true);
	}

	public void ClosePopup() {
		// Switching back to lastGun re-runs the lock check, so the popup comes back if lastGun is
		// also locked; otherwise the popup plays its closing animation and hides after 0.2 s.
		MainController.instance.SetGun (MainController.instance.lastGun);
		popup.GetComponent<Animator> ().Stop ();
		popup.GetComponent<Animator> ().Rebind();
		popup.GetComponent<Animator> ().Play ("PopupAnimOut");
		StartCoroutine (WaitAnim ());
	}

	public IEnumerator WaitAnim() {
		yield return new WaitForSeconds (0.2f);
		popup.SetActive (false);
	}

	public void ShowVideo(){
		MainController.instance.ads.GetComponent<ShowUnityAd> ().WatchVideo ();
	}

	public void UpdateLock(){
		popup.SetActive (false);
		// Once this key is stored, calling SetGun on the same skin skips the switch and the lock
		// check hides the lock.
		PlayerPrefs.SetInt ("choose_" + MainController.instance.choose + "_gun_" + MainController.instance.currentGun, 1);
		MainController.instance.SetGun (MainController.instance.currentGun);
		SoundManager.instance.Play ("weapon_unlock", false, true);
	}
}
