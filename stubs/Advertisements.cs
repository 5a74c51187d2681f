// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is fetched; a shown ad
// prints one line and reports a full view.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static bool isSupported => true;

		public static void Initialize (string gameId, bool testMode) => initialized = true;

		public static bool IsReady (string placementId) => initialized;

		public static void Show (string placementId, ShowOptions showOptions)
		{
			Console.WriteLine ("ad: " + placementId);
			showOptions.resultCallback (ShowResult.Finished);
		}
	}
}
