/*
 * Runs the game through the console host's commands and checks both the status lines it returns
 * and what the stubs print. Each test gets a fresh Host, whose constructor resets the engine's
 * static objects, assets, prefs and quit flag. Console output is captured in a StringWriter, so
 * sounds, ads, toasts and URLs can be asserted as text. Run clears that capture before each batch
 * of commands, so an assertion sees only what the last call printed. Statics that the reset does
 * not touch, such as ShowUnityAd.isInternetConnected, are set by the tests that depend on them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's state is static, as in Unity: one scene at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the scene as the console program does and plays it with the program's commands.
/// </summary>
public class GameTests : IDisposable {
	/// <summary>
	/// Restored in Dispose so that later tests and the runner write to the real console.
	/// </summary>
	readonly TextWriter console = Console.Out;
	readonly StringWriter printed = new StringWriter ();
	Host host;

	public GameTests () {
		// Redirected before the Host is built, so the output from building the scene is captured
		// too.
		Console.SetOut (printed);
		host = new Host ();
	}

	public void Dispose () => Console.SetOut (console);

	string Run (params string[] commands) {
		printed.GetStringBuilder ().Clear ();
		// ToArray runs every command before Last takes the final status.
		return commands.Select (host.Run).ToArray ().Last ();
	}

	string Choose (int type) => Run ("play", "choose " + type);

	/// <summary>
	/// Counts only active direct children, so pooled objects that were deactivated do not count.
	/// </summary>
	int Children (string name) => SFun.getChildGameObject (host.screens.gameMenu, name).transform.Cast<Transform> ().Count (t => t.gameObject.activeSelf);

	[Theory]
	[InlineData ("en", "Yes", "No", "Open a case for viewing ads?")]
	[InlineData ("ru", "Да", "Нет", "Открыть новое оружие за просмотр рекламы?")]
	public void StartShowsTheStartScreenAndThePopupTextsInTheSystemLanguage (string culture, string yes, string no, string text) {
		CultureInfo before = CultureInfo.CurrentUICulture;
		// The culture is restored straight after construction, so the test relies on the popup
		// texts being set while the scene is built.
		CultureInfo.CurrentUICulture = new CultureInfo (culture);
		try {
			host = new Host ();
		} finally {
			CultureInfo.CurrentUICulture = before;
		}
		Assert.Equal ("screen: start", host.Status ());
		// The choose menu is active beneath the start screen, which Host.Run's screen test allows
		// for.
		Assert.True (host.screens.chooseMenu.activeSelf);
		Assert.False (host.screens.tutorMenu.activeSelf);
		Assert.Equal (new[] { yes, no, text }, new[] { "oktext", "notext", "text" }.Select (host.PopupText));
		Assert.DoesNotContain ("ad:", printed.ToString ());
		// A key with no text comes back as itself.
		Assert.Equal ("no_such_key", LanguageController.GetString ("no_such_key"));
	}

	[Fact]
	public void EverySecondScreenChangeAfterTheStartShowsAnInterstitial () {
		Assert.Equal ("screen: choose", Run ("play"));
		Assert.DoesNotContain ("ad:", printed.ToString ());
		Run ("choose 1");
		// The second screen change, choose, shows the interstitial; the third, back, shows none.
		Assert.Contains ("ad: interstitial", printed.ToString ());
		Run ("back");
		Assert.DoesNotContain ("ad:", printed.ToString ());
	}

	[Fact]
	public void MoreOpensTheStoreSearch () {
		Run ("more");
		Assert.Contains ("open url: market://search?q=pub:", printed.ToString ());
	}

	[Theory]
	[InlineData (2, "bullets 13/13 | skin 1 | silencer button off")]
	[InlineData (3, "bullets 12/12 | skin 1 | silencer button on")]
	public void ChoosingATypeShowsFiveSkinsOfItAtAFullMagazine (int type, string shown) {
		Assert.Equal ("screen: game | " + shown, Choose (type));
		Assert.Equal (5, Children ("Content"));
		// 48 is the height that Host gives the bullet counters.
		Assert.Equal (48, host.main.currentBullets.fontSize);
		Assert.True (host.main.smokeScroll.normalizedPosition.x > 0);
		Assert.Contains ("sound: Sounds/weapon_draw", printed.ToString ());
	}

	[Fact]
	public void ATapSpendsOneRoundAndEjectsAShellThatIsTakenBackBelowTheScreen () {
		Choose (1);
		Assert.Contains ("bullets 19/20", Run ("fire"));
		// Either of the two shot sounds may play.
		Assert.Matches ("sound: Sounds/gun_1/gun_[12]\n", printed.ToString ());
		Assert.Equal (1, Children ("shells"));
		// At 1962 pixels per second squared, a shell falls about 1000 pixels in this second.
		Run ("wait 1");
		Assert.Equal (0, Children ("shells"));
	}

	[Fact]
	public void HoldingAnAutomaticSpendsRoundsUntilRelease () {
		Choose (5);
		string held = Run ("fire 0.5").Split (" | ") [1];
		// held is "bullets N/M"; splitting on space and slash gives N at index 1.
		Assert.InRange (int.Parse (held.Split (' ', '/') [1]), 20, 27);
		// An unchanged count a second after release shows that firing stopped with the touch.
		Assert.Contains (held, Run ("wait 1"));
	}

	[Fact]
	public void TheBoltBlocksASecondTapUntilItHasCycled () {
		Choose (8);
		host.Fire (0.05f);
		// There is no wait between the taps, so the second lands while the bolt is still cycling
		// and spends nothing.
		host.Fire (0.05f);
		Assert.Contains ("bullets 9/10", Run ("wait 1"));
		Assert.Contains ("bullets 8/10", Run ("fire"));
		// Pulling the slider spends a round here too, as in the slider test below.
		Assert.Contains ("bullets 7/10", Run ("slide", "wait 1"));
	}

	[Fact]
	public void TheLastRoundDropsTheMagazineWhichComesBackFull () {
		Choose (4);
		// Six of the seven rounds are fired, leaving one.
		Run (Enumerable.Repeat ("fire", 6).ToArray ());
		Transform mag = host.Part ("mag").transform;
		Vector3 start = mag.position;
		Assert.Contains ("bullets 0/7", Run ("fire"));
		Assert.Contains ("sound: Sounds/gun_4/gun_clipout", printed.ToString ());
		Assert.True (mag.position.y < start.y);
		// Two seconds covers the mag's fall and return.
		Assert.Contains ("bullets 7/7", Run ("wait 2"));
		Assert.Contains ("sound: Sounds/gun_4/gun_clipin", printed.ToString ());
		Assert.Equal (start.y, mag.position.y);
	}

	[Fact]
	public void TheReloadButtonRefillsAtAnyCountAndNoShotGoesOffMeanwhile () {
		Choose (1);
		Run ("fire", "reload");
		// Called directly, so it lands during the reload and must not spend a round.
		host.Fire (0.05f);
		Assert.Equal (19, host.ShownGun ().GetComponent<Gun> ().currentBullets);
		Assert.Contains ("bullets 20/20", Run ("wait 2"));
	}

	[Fact]
	public void PullingTheSliderByHandSpendsOneRoundAndLetsItBack () {
		Choose (2);
		Vector3 start = host.Part ("slider").transform.localPosition;
		Assert.Contains ("bullets 12/13", Run ("slide"));
		Assert.Contains ("sound: Sounds/gun_2/gun_slideback", printed.ToString ());
		Assert.Equal (start.x, host.Part ("slider").transform.localPosition.x);
	}

	[Fact]
	public void TheSilencerIsFittedAtFirstAndTakenOffByItsButton () {
		Choose (3);
		Transform inner = host.Part ("gun_inner").transform;
		Vector3 start = inner.localPosition;
		Run ("fire");
		Assert.Matches ("gun_3/gun_[12]_s\n", printed.ToString ());
		Run ("silencer", "fire");
		Assert.Matches ("gun_3/gun_[12]\n", printed.ToString ());
		Assert.DoesNotContain ("_s\n", printed.ToString ());
		Assert.NotEqual (start.x, inner.localPosition.x);
		// Leaving the skin and coming back fits the silencer again and returns gun_inner to its
		// first place.
		Run ("skin 3", "skin 1");
		Assert.True (host.ShownGun ().GetComponent<Gun> ().isSilencer ());
		Assert.Equal (start.x, inner.localPosition.x);
	}

	[Fact]
	public void SwitchingSkinShowsItFull () {
		Choose (1);
		Run ("fire");
		Assert.Equal ("screen: game | bullets 20/20 | skin 3 | silencer button off", Run ("skin 3"));
		// The third page of Content is skin 3.
		Assert.Same (SFun.getChildGameObject (host.screens.gameMenu, "Content").transform.Cast<Transform> ().ElementAt (2).gameObject, host.ShownGun ());
	}

	[Fact]
	public void ALockedSkinShowsThePopupAndNoGoesBack () {
		Choose (1);
		Assert.Contains ("skin 2 locked | silencer button off | popup: Open a case for viewing ads? [Yes] [No]", Run ("skin 2"));
		Assert.Contains ("animation: PopupAnim", printed.ToString ());
		Assert.Equal ("screen: game | bullets 20/20 | skin 1 | silencer button off", Run ("no"));
	}

	[Fact]
	public void AVideoUnlocksTheSkinOfThatTypeForTheRun () {
		// Engine.Reset does not clear this flag, so each video test sets it.
		ShowUnityAd.isInternetConnected = true;
		Choose (1);
		Assert.Equal ("screen: game | bullets 20/20 | skin 5 | silencer button off", Run ("skin 5", "yes"));
		Assert.Contains ("ad: rewardedVideo", printed.ToString ());
		Assert.Equal ("screen: game | bullets 20/20 | skin 5 | silencer button off", Run ("skin 1", "skin 5"));
		Run ("back");
		// After back and a new type, skin 5 is locked again: the unlock held only for type 1.
		Assert.Contains ("skin 5 locked", Run ("play", "choose 2", "skin 5"));
	}

	[Fact]
	public void WithNoConnectionAToastSaysTheVideoFailed () {
		ShowUnityAd.isInternetConnected = false;
		Choose (1);
		Assert.Contains ("skin 2 locked", Run ("skin 2", "yes"));
		Assert.Contains ("toast: Failed to load the video. Check internet connection", printed.ToString ());
	}

	[Fact]
	public void BackAndEscapeReturnToTheStartScreenAndEscapeThereQuits () {
		Choose (1);
		Assert.Equal ("screen: start", Run ("back"));
		Assert.Equal (0, Children ("Content"));
		Choose (1);
		// Escape from the game returns to start and clears the page; a second escape quits.
		Assert.Equal ("screen: start", Run ("escape"));
		Assert.Null (host.ShownGun ());
		Assert.False (Application.hasQuit);
		Run ("escape");
		Assert.True (Application.hasQuit);
	}

	[Fact]
	public void ThePoolHandsOutAFreeObjectAndGrowsWhenAllAreActive () {
		// The test expects Get to hand back the same inactive object until that object is
		// activated, and a new one once all are active.
		GOStack stack = new GOStack (null, new GameObject ("template"), 2);
		GameObject first = stack.Get ();
		Assert.Same (first, stack.Get ());
		first.SetActive (true);
		GameObject second = stack.Get ();
		second.SetActive (true);
		GameObject grown = stack.Get ();
		Assert.NotSame (first, second);
		Assert.True (grown != first && grown != second);
	}
}
