/*
 * Plays a rewarded Unity video ad and unlocks content when it is watched to the end. Awake
 * initializes the ad service, and Start checks connectivity in a coroutine and stores the answer
 * in a static flag. WatchVideo, also reached through alertButtonYes, checks that flag and passes
 * showAd a callback for the outcome.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ShowUnityAd : MonoBehaviour {

	public string unityAdId;
	public bool isDebug;
	
	public delegate void UnityAdsCallback<T>(T value);

	/// <summary>
	/// Stays false until the Start coroutine reports back, so WatchVideo called earlier takes the
	/// failure branch.
	/// </summary>
	public static bool isInternetConnected = false;

	void Start () {

		//check internet connection
		StartCoroutine(SFun.checkInternetConnection((isConnected) => {
			isInternetConnected = isConnected;
		}));
	}
	
	void Awake () {
		//initialize Unity Ad service
		if (Advertisement.isSupported) {
			Advertisement.Initialize (unityAdId, isDebug);
		} else {
			Debug.Log ("Platform not supported");
		}
	}

	public void alertButtonYes(){
		WatchVideo ();
	}

	public void alertButtonNo(){

	}
	
	public void WatchVideo(){
		if (isInternetConnected) {
			// showAd reports 1 for a finished video, 2 for skipped and 0 for failed, and only 1
			// unlocks.
			showAd ((result) => {
				if (result == 1) {
					//Award
					ScreenController.instance.UpdateLock ();
				} else if (result == 0) {
					//failed
					if (Application.isEditor) {
						Debug.Log ("Unity AD Load failed");
					} else {
						gameObject.GetComponent<AndroidExtras> ().showToast (LanguageController.GetString ("unity_failed"));
					}
				} else {
					//skip
				}
			});
		} else {
			if (Application.isEditor) {
				Debug.Log ("Unity AD Load failed");
			} else {
				gameObject.GetComponent<AndroidExtras> ().showToast (LanguageController.GetString ("unity_failed"));
			}
		}
	}
	
	public void showAd (UnityAdsCallback<int> onVideoPlayed) {
		
		string placementId = "rewardedVideo";
		
		var options = new ShowOptions {                          
			resultCallback = result => {
				
				switch (result) {
				case ShowResult.Finished:
				//watch full
					onVideoPlayed(1);
					break;
				case ShowResult.Skipped:
				//skip
					onVideoPlayed(2);
					break;
				case ShowResult.Failed:
					onVideoPlayed(0);
					break;
				}
			}
		};
		
		// If no ad is ready, the callback never runs and this toast is the only feedback.
		if (Advertisement.IsReady (placementId)) {
			Advertisement.Show (placementId, options);
		} else {
			gameObject.GetComponent<AndroidExtras> ().showToast (LanguageController.GetString ("unity_failed"));
		}
	}
}
