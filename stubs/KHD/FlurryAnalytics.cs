// Stand-in for the Flurry analytics plug-in (KHD): prints each event with its parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace KHD
{
    public class FlurryAnalytics
    {
        static FlurryAnalytics instance;

        public static FlurryAnalytics Instance => instance ?? (instance = new FlurryAnalytics());

        public void LogEvent(string eventName)
        {
            // Events are only printed to the log, never sent to Flurry.
            Debug.Log("analytics: " + eventName);
        }

        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
        {
            Debug.Log("analytics: " + eventName + string.Concat(parameters.Select(pair => "; " + pair.Key + ": " + pair.Value)));
        }
    }
}
