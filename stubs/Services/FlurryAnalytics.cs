// Stand-in for Prime31's FlurryAnalytics (Flurry analytics plug-in): prints each session and event.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public static class FlurryAnalytics
    {
        /// <summary>
        /// Only prints; unlike the real plug-in, nothing is sent to Flurry.
        /// </summary>
        public static void startSession(string apiKey)
        {
            Debug.Log("Flurry: session started with key " + apiKey);
        }

        public static void logEvent(string eventName)
        {
            Debug.Log("Flurry: event " + eventName);
        }

        public static void logEvent(string eventName, Dictionary<string, string> parameters)
        {
            string text = string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Flurry: event " + eventName + " {" + text + "}");
        }
    }
}
