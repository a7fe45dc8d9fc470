// Stand-in for the engine's analytics (UnityEngine.Analytics): events are recorded here, nothing
// is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		/// <summary>Every custom event, in order, with its parameters.</summary>
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, new Dictionary<string, object>(eventData)));
			return AnalyticsResult.Ok;
		}
	}
}
