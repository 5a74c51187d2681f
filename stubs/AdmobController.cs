// Stand-in for the AdMob interstitial component: no ad is fetched; a shown interstitial prints one line.
using UnityEngine;

public class AdmobController : MonoBehaviour
{
	bool ready;

	public void Init (bool isTesting) => ready = true;

	public void Show (float delay)
	{
		if (ready) {
			Debug.Log ("ad: interstitial");
		}
	}
}
