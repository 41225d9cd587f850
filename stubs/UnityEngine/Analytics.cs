// Stands in for Unity Analytics (UnityEngine.Analytics): custom events are recorded in memory and logged.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<(string Name, IDictionary<string, object> Data)> Events = new List<(string, IDictionary<string, object>)>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add((customEventName, eventData));
            var data = new List<string>();
            foreach (var e in eventData) data.Add(e.Key + "=" + e.Value);
            Debug.Log("Analytics " + customEventName + ": " + string.Join(", ", data));
        }
    }
}
