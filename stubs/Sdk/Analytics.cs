// Stand-ins for the analytics SDKs (Appsflyer, GoogleAnalyticsV3): each event is logged.
using UnityEngine;

public class Appsflyer
{
    public static Appsflyer Instance { get; } = new Appsflyer();
    public void SendMessage_AppsFlyer(string category, string action) => Debug.Log("Appsflyer: " + category + "/" + action);
}

public class GoogleAnalyticsV3
{
    static readonly GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();
    public static GoogleAnalyticsV3 getInstance() => instance;
    public void LogEvent(string category, string action, string label, long value) =>
        Debug.Log("GoogleAnalytics: " + category + "/" + action + "/" + label + "/" + value);
}
