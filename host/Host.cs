// Plays Unity's part for the scripts in src/: builds the scene in code as Unity loads one (built
// inactive, fields set, prefabs registered, then activated), runs the frames at 60 per game second
// and turns the commands typed on standard input into the player's taps and touches.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host {
	public const string Help = "commands: play, more, back, choose N (1-8), skin N (1-5), silencer, reload, fire [seconds], slide, yes, no, escape, wait S";
	public ScreenController screens;
	public MainController main;
	/// <summary>
	/// guns is the scroll object and content holds its pages; ShownGun picks the page whose world x
	/// equals the scroll's.
	/// </summary>
	GameObject guns, content;

	static void Main () {
		Host host = new Host ();
		Console.WriteLine (host.Status ());
		// Stops at the end of input, or once Application.Quit has set hasQuit, as an escape on the
		// start screen does.
		for (string line; !Application.hasQuit && (line = Console.ReadLine ()) != null;) {
			Console.WriteLine (host.Run (line));
		}
	}

	public Host () {
		// Engine.Reset clears the static object list, coroutines, assets, prefs and hasQuit, so
		// each new Host (and each test makes one) starts from nothing.
		Engine.Reset ();
		GameObject root = Make ("root", null);
		// Built inactive so that adding components wakes none of them: Awake and OnEnable wait
		// until every field below is set and root is activated.
		root.SetActive (false);
		screens = root.AddComponent<ScreenController> ();
		main = root.AddComponent<MainController> ();
		root.AddComponent<SoundManager> ();
		root.AddComponent<LanguageController> ();

		screens.startScreen = Make ("startScreen", root);
		screens.chooseMenu = Make ("chooseMenu", root);
		screens.gameScreen = Make ("gameScreen", root);
		GameObject menu = screens.gameMenu = Make ("gameMenu", screens.gameScreen);
		screens.tutorMenu = Make ("tutorMenu", root);
		screens.shareMenu = Make ("shareMenu", root);
		// An inactive child stays inactive when root is activated, because Toggle skips any child
		// whose activeSelf is false.
		screens.shareMenu.SetActive (false);
		screens.popup = Make ("popup", root);
		screens.popup.SetActive (false);
		screens.popup.AddComponent<Animator> ();
		// PopupText finds these three by name.
		foreach (string text in new[] { "oktext", "notext", "text" }) {
			Make (text, screens.popup).AddComponent<Text> ();
		}

		main.ads = Make ("ads", root);
		main.ads.AddComponent<AdmobController> ();
		main.ads.AddComponent<ShowUnityAd> ().unityAdId = "1000001";
		main.ads.AddComponent<AndroidExtras> ();
		main.silencerButton = Make ("silencerButton", menu, 1180, 60);
		main.silencerButton.AddComponent<Button> ();
		main.silencerButton.AddComponent<Image> ();
		// Skin buttons 1 to 5 sit at x 400, 520, 640, 760 and 880; skinSelected starts over the
		// first.
		main.skinNums = Enumerable.Range (1, 5).Select (i => Make ("skin" + i, menu, 280 + 120 * i, 60).AddComponent<Image> ()).ToArray ();
		main.skinSelected = Make ("skinSelected", menu, 400, 60);
		main.smokeScroll = Make ("smoke", menu).AddComponent<ScrollRect> ();
		main.smokeScrollChoose = Make ("smoke", screens.chooseMenu).AddComponent<ScrollRect> ();
		main.currentBullets = Bullets ("currentBullets", 1100);
		main.maxBullets = Bullets ("maxBullets", 1200);
		// The scroll sits at x 640, half the stub's 1280 screen width.
		// HorizontalScrollSnap_Guns.SetGun places page p at p × 1280 and the content at (1 − gun)
		// × 1280. For gun 3 the third page (p = 2) lands at 640 − 2560 + 2560 = 640, the only page
		// whose x matches the scroll's.
		guns = Make ("guns", menu, 640, 360);
		guns.AddComponent<ScrollRect> ();
		guns.AddComponent<HorizontalScrollSnap_Guns> ();
		content = Make ("Content", guns);
		Make ("shells", menu);

		// Resources.Load returns these objects by path. They stay inactive, so nothing in them
		// wakes until Instantiate makes an active clone.
		for (int type = 1; type <= 8; type++) {
			Resources.assets ["Prefabs/gun" + type] = GunPrefab (type);
			GameObject shell = Make ("shell" + type, null, 0, 0, 10, 30);
			shell.SetActive (false);
			shell.AddComponent<Image> ();
			// Gravity here is 9.81 × 200 = 1962 pixels per second squared.
			shell.AddComponent<Rigidbody2D> ().gravityScale = 200;
			Resources.assets ["Prefabs/shell" + type] = shell;
		}
		// Activation sends Awake once and then OnEnable to each component down the active part of
		// the tree.
		root.SetActive (true);
		// This is 30 frames, so Start and any coroutines begun while waking get to run before the
		// first status.
		Wait (0.5f);
	}

	/// <summary>
	/// Children are positioned relative to their parent. A width or height of 0 keeps the object
	/// out of every EventSystem.RaycastAll hit, since that test is a strict less-than against half
	/// the size.
	/// </summary>
	static GameObject Make (string name, GameObject parent, float x = 0, float y = 0, float width = 0, float height = 0) {
		GameObject go = new GameObject (name);
		if (parent != null) {
			go.transform.SetParent (parent.transform);
		}
		go.transform.localPosition = new Vector3 (x, y, 0);
		// Every GameObject gets a RectTransform first, so this lookup never returns null.
		go.GetComponent<RectTransform> ().rect = new Rect (0, 0, width, height);
		return go;
	}

	/// <summary>
	/// The bullet counters go on the game menu at y 680, 48 pixels high.
	/// </summary>
	Text Bullets (string name, float x) {
		GameObject bullets = Make (name, screens.gameMenu, x, 680, 100, 48);
		bullets.AddComponent<FontFitter> ();
		return bullets.AddComponent<Text> ();
	}

	/// Screen pixels about the gun's centre; the mag falls off the screen in under a second.
	static GameObject GunPrefab (int type) {
		// Built inactive, as a prefab; parts are placed relative to gun_inner, which sits 40
		// pixels left of gun_game. The mag's gravityScale of 100 gives 981 pixels per second
		// squared, about 500 pixels of fall in its first second from rest.
		GameObject gun = Make ("gun" + type, null);
		gun.SetActive (false);
		gun.AddComponent<EventTrigger> ();
		gun.AddComponent<Gun> ();
		GameObject game = Make ("gun_game", gun);
		GameObject inner = Make ("gun_inner", game, -40, 0);
		Make ("body", inner).AddComponent<Image> ();
		Make ("trigger", inner, -60, -70).AddComponent<Image> ();
		Make ("slider", inner, 120, 90, 80, 40).AddComponent<Image> ();
		GameObject mag = Make ("mag", inner, -20, -140, 60, 120);
		mag.AddComponent<Image> ();
		mag.AddComponent<Rigidbody2D> ().gravityScale = 100;
		Make ("muzzle", inner, 340, 60).AddComponent<Image> ();
		Make ("glow", inner, 340, 60);
		Make ("shellpos", inner, 120, 110);
		// Types 3 and 7 carry their silencer parts on gun_game, not gun_inner, so moving gun_inner
		// leaves them where they are.
		if (type == 3 || type == 7) {
			Make ("silencer", game, 380, 60, 160, 40).AddComponent<Image> ();
			Make ("muzzle2", game, 500, 60).AddComponent<Image> ();
			Make ("glow2", game, 500, 60);
		}
		if (type == 8) {
			Make ("bolt", inner, 120, 120).AddComponent<Image> ();
		}
		// Status reports a skin as locked from this lock child's activeSelf.
		Make ("lockimg", Make ("lock", gun)).AddComponent<Image> ();
		return gun;
	}

	/// A tap on what the screen shows, then about half a second; returns the screen line, or the
	/// command list for an unknown command.
	public string Run (string line) {
		// The second word is read with the invariant culture, so "0.5" parses on any system; a
		// missing or unreadable number gives 0.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float number = words.Length > 1 && float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0;
		bool start = screens.startScreen.activeSelf, popup = screens.popup.activeSelf;
		// The start screen wins over the rest, because chooseMenu is also active beneath it at
		// start; game means neither of them and no popup.
		bool choose = !start && screens.chooseMenu.activeSelf, game = !start && !choose && !popup;
		switch (words.FirstOrDefault ()) {
		case "play": if (start) screens.StartGame (); break;
		case "more": if (start) screens.More (); break;
		case "back": if (choose || game) screens.Back (); break;
		// number % 1 == 0 rejects fractions: "choose 2.5" changes nothing but still waits and
		// returns the status.
		case "choose": if (choose && number % 1 == 0 && number >= 1 && number <= 8) main.SetChoose ((int)number); break;
		case "skin": if (game && number % 1 == 0 && number >= 1 && number <= 5) main.SetGun ((int)number); break;
		case "silencer": if (game && main.silencerButton.GetComponent<Button> ().enabled) main.ChangeType (); break;
		case "reload": if (game) main.ReloadGun (); break;
		// A fire with no positive number holds for 0.05 seconds, which Wait rounds to 3 frames.
		case "fire": if (game) Fire (number > 0 ? number : 0.05f); break;
		case "slide": if (game) Slide (); break;
		case "yes": if (popup) screens.ShowVideo (); break;
		case "no": if (popup) screens.ClosePopup (); break;
		// This works on any screen; GetKeyUp turns true in the next frame, which the wait below
		// supplies.
		case "escape": Input.ReleaseKey (KeyCode.Escape); break;
		case "wait": Wait (number); break;
		// An empty line also lands here, since FirstOrDefault gives null; no time passes.
		default: return Help;
		}
		Wait (0.5f);
		return Status ();
	}

	public string Status () {
		string status = "screen: " + (screens.startScreen.activeSelf ? "start" : screens.chooseMenu.activeSelf ? "choose" : "game");
		// Gun details need a page on the scroll; after back the content is empty and ShownGun
		// gives null.
		if (!screens.chooseMenu.activeSelf && ShownGun () != null) {
			status += " | bullets " + main.currentBullets.text + "/" + main.maxBullets.text + " | skin " + main.currentGun
				+ (Part ("lock").activeSelf ? " locked" : "") + " | silencer button " + (main.silencerButton.GetComponent<Button> ().enabled ? "on" : "off");
		}
		if (screens.popup.activeSelf) {
			status += " | popup: " + PopupText ("text") + " [" + PopupText ("oktext") + "] [" + PopupText ("notext") + "]";
		}
		return status;
	}

	public string PopupText (string name) => SFun.getChildGameObject (screens.popup, name).GetComponent<Text> ().text;

	/// The skin that the guns scroll shows: the one whose page sits on the scroll.
	public GameObject ShownGun () => content.transform.Cast<Transform> ().Select (t => t.gameObject).FirstOrDefault (g => g.transform.position.x == guns.transform.position.x);

	/// <summary>
	/// Needs a shown gun: with none, the lookup starts from null and throws.
	/// </summary>
	public GameObject Part (string name) => SFun.getChildGameObject (ShownGun (), name);

	public void Wait (float seconds) {
		// Frames are seconds × 60, rounded: 0.5 gives 30, and zero or a negative number runs none.
		for (int frame = 0; frame < Math.Round (seconds * 60); frame++) {
			Engine.Frame ();
		}
	}

	/// Presses at the trigger, holds, and lets go.
	public void Fire (float seconds) {
		// EventTrigger.Execute reaches the gun's listeners whatever the position; the position
		// travels in the event data for scripts that raycast.
		Vector3 at = Part ("trigger").transform.position;
		Touch (EventTriggerType.PointerDown, at);
		Wait (seconds);
		Touch (EventTriggerType.PointerUp, at);
	}

	/// Presses at the slider, drags it left by one and a half of its widths, a step a frame, and lets go.
	public void Slide () {
		GameObject slider = Part ("slider");
		// For the 80-pixel slider each step is 12 pixels, so ten steps move it 120.
		Vector3 at = slider.transform.position, step = new Vector3 (slider.GetComponent<RectTransform> ().rect.width * 0.15f, 0, 0);
		Touch (EventTriggerType.PointerDown, at);
		Touch (EventTriggerType.BeginDrag, at);
		// A frame passes before each drag, so scripts see one step per frame.
		for (int i = 0; i < 10; i++) {
			Engine.Frame ();
			Touch (EventTriggerType.Drag, at = at - step);
		}
		Touch (EventTriggerType.PointerUp, at);
		Touch (EventTriggerType.EndDrag, at);
	}

	void Touch (EventTriggerType type, Vector3 at) {
		// Every touch goes to the shown gun's own EventTrigger.
		ShownGun ().GetComponent<EventTrigger> ().Execute (type, new PointerEventData { position = new Vector2 (at.x, at.y) });
	}
}
