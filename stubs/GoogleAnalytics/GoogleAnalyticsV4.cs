// Stand-in for the Google Analytics v4 plug-in (global namespace): records each hit in Logged and prints it.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public List<string> Logged = new List<string>();

    public void LogScreen(string title) { Log("screen " + title); }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Log("event " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }

    void Log(string hit)
    {
        Logged.Add(hit);
        Debug.Log("Analytics: " + hit);
    }
}
