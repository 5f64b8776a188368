// Stand-in for the Unity ad service, not the service: nothing is fetched; Initialize makes it
// ready, and a shown ad is printed and always ends as finished.
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool isInitialized { get; internal set; }

		/// <summary>True on each boot; a test may set it false.</summary>
		public static bool isSupported { get; set; }

		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }

		public static bool IsReady(string placementId) { return isInitialized; }

		public static void Show(string placementId, ShowOptions showOptions) {
			Host.Print("ad: " + placementId);
			if (showOptions.resultCallback != null) {
				showOptions.resultCallback(ShowResult.Finished);
			}
		}
	}
}
