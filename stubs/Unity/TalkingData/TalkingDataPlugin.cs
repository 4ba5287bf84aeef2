// Stands in for the TalkingData analytics plug-in (TalkingDataPlugin): every call is only logged.
using UnityEngine;

/// <summary>
/// Each call only writes a Debug.Log line; no analytics data is sent anywhere.
/// </summary>
public static class TalkingDataPlugin
{
    public static void SetLogEnabled(bool enable)
    {
        Debug.Log("TalkingData: log enabled " + enable);
    }

    public static void SetExceptionReportEnabled(bool enable)
    {
        Debug.Log("TalkingData: exception report enabled " + enable);
    }

    public static void SessionStarted(string appKey, string channelId)
    {
        Debug.Log("TalkingData: session started, app key " + appKey + ", channel " + channelId);
    }

    public static void SessionStoped()
    {
        Debug.Log("TalkingData: session stopped");
    }

    public static void TrackEvent(string eventId)
    {
        Debug.Log("TalkingData: event " + eventId);
    }
}
