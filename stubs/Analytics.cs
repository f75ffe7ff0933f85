// Stand-ins for the TalkingData and Umeng analytics SDKs: each call prints one line and is kept in
// Calls, which tests read. Nothing is sent.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public enum AccountType
{
    ANONYMOUS
}

public static class TalkingDataGA
{
    public static readonly List<string> Calls = new List<string>();

    internal static void Record(string call)
    {
        Calls.Add(call);
        Console.WriteLine(call);
    }

    public static void OnStart(string appId, string channelId)
    {
        Record("TalkingData OnStart " + appId + " " + channelId);
    }

    /// <summary>A stable id of this machine.</summary>
    public static string GetDeviceId()
    {
        // Unlike the SDK's device id, this one is a SHA-256 hash of the machine name, cut to its
        // first 8 bytes (16 hex digits).
        var hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
        return Convert.ToHexString(hash, 0, 8);
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        var values = parameters == null ? "" : " " + string.Join(",", parameters);
        Record("TalkingData OnEvent " + actionId + values);
    }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Record("TalkingData SetAccount " + accountId);
        return new TDGAAccount();
    }

    public void SetAccountType(AccountType type)
    {
        TalkingDataGA.Record("TalkingData SetAccountType " + type);
    }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        TalkingDataGA.Record("TalkingData OnBegin " + missionId);
    }

    public static void OnCompleted(string missionId)
    {
        TalkingDataGA.Record("TalkingData OnCompleted " + missionId);
    }

    public static void OnFailed(string missionId, string cause)
    {
        TalkingDataGA.Record("TalkingData OnFailed " + missionId + " " + cause);
    }
}

namespace Umeng
{
    public class Analytics
    {
        public static readonly List<string> Calls = new List<string>();

        protected static void Record(string call)
        {
            Calls.Add(call);
            Console.WriteLine(call);
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Record("Umeng Start " + appKey + " " + channelId);
        }

        public static void SetLogEnabled(bool value)
        {
            Record("Umeng SetLogEnabled " + value);
        }

        public static void Event(string eventId)
        {
            Record("Umeng Event " + eventId);
        }

        public static void Event(string eventId, string label)
        {
            Record("Umeng Event " + eventId + " " + label);
        }
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level)
        {
            Record("Umeng StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Record("Umeng FinishLevel " + level);
        }

        public static void FailLevel(string level)
        {
            Record("Umeng FailLevel " + level);
        }
    }
}
