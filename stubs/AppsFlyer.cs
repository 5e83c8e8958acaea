// Stand-in for the AppsFlyer analytics SDK: each call logs one line; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
        Debug.Log("AppsFlyer setAppsFlyerKey key=" + key);
    }

    public static void setAppID(string appID)
    {
        Debug.Log("AppsFlyer setAppID id=" + appID);
    }

    public static void init(string key, string callbackObject)
    {
        Debug.Log("AppsFlyer init key=" + key + " callbacks=" + callbackObject);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        string line = "AppsFlyer " + eventName;
        foreach (KeyValuePair<string, string> item in eventValues)
        {
            line += " " + item.Key + "=" + item.Value;
        }
        Debug.Log(line);
    }
}
