// Stand-in for Unity Analytics (UnityEngine.Analytics): sends nothing; each custom event is printed
// and kept in Events for tests to read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static AnalyticsResult CustomEvent(string customEventName) { return CustomEvent(customEventName, new Dictionary<string, object>()); }

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
			Debug.Log("Analytics (stand-in): " + customEventName + string.Concat(eventData.Select(d => ", " + d.Key + " = " + d.Value)));
			return AnalyticsResult.Ok;
		}

		internal static void Reset() { Events.Clear(); }
	}
}
