// Stand-in for Unity Ads (UnityEngine.Advertisements): shows no ads; a placement is ready only once
// the host or a test made it ready with a result, and showing it prints a line and answers that result.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId) { return AdsStandIn.results.ContainsKey(placementId); }

		public static void Show(string placementId) { Show(placementId, null); }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result;
			if (!AdsStandIn.results.TryGetValue(placementId, out result)) result = ShowResult.Failed;
			Debug.Log("Ad (stand-in): " + placementId + " shown, " + result);
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
		}
	}

	// The host's and tests' side of the ads.
	public static class AdsStandIn
	{
		internal static readonly Dictionary<string, ShowResult> results = new Dictionary<string, ShowResult>();
		public static void MakeReady(string placementId, ShowResult result) { results[placementId] = result; }
		public static void MakeNotReady(string placementId) { results.Remove(placementId); }
		internal static void Reset() { results.Clear(); }
	}
}
