// Stand-in for the Firebase Analytics wrapper the game reports to: keeps the user properties and writes
// every event with Debug.Log (tests read them in Debug.Logs).
using System.Collections.Generic;
using UnityEngine;

public static class FireBaseControl
{
    public static readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();

    public static void SetUserProperties(string name, string value)
    {
        UserProperties[name] = value;
    }

    public static void LogEvent(string eventName)
    {
        Write(eventName);
    }

    public static void LogEventStartLevel(int level)
    {
        Write("start_level " + level);
    }

    public static void LogEventEndLevel(int level, string result, int time, int firstPlay)
    {
        Write("end_level " + level + " " + result + " time " + time + " first_play " + firstPlay);
    }

    private static void Write(string line)
    {
        Debug.Log("[Analytics] " + line);
    }
}
