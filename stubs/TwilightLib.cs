// Stand-in for TwilightLib, the game's native rules library, which the game calls through P/Invoke.
// The rules engine is not rebuilt: it holds the turn logs and players that it is fed,
// and writes them into the caller's buffer as the native calls do.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

public static class TwilightLib
{
    private const int k_entrySize = 16;
    private const int k_displayNameSize = 64;

    private static List<List<int>> s_turnLogs = new List<List<int>>();
    private static Dictionary<int, string> s_displayNames = new Dictionary<int, string>();

    public static int GetGameTurnLogCount()
    {
        return s_turnLogs.Count;
    }

    // Writes that log's entries, four ints each, as many as fit; returns how many it wrote
    public static int GetGameTurnLogBuffer(int logIndex, IntPtr buffer, int bufferSize)
    {
        List<int> log = s_turnLogs[logIndex];
        int entryCount = Math.Min(log.Count / 4, bufferSize / k_entrySize);
        Marshal.Copy(log.ToArray(), 0, buffer, entryCount * 4);
        return entryCount;
    }

    // Writes the player's display name, NUL-terminated, into a 64-byte field at the buffer's start
    public static void GetGamePlayerInfo(int playerID, IntPtr buffer, int bufferSize)
    {
        string displayName;
        s_displayNames.TryGetValue(playerID, out displayName);
        byte[] field = new byte[k_displayNameSize];
        byte[] bytes = Encoding.UTF8.GetBytes(displayName ?? string.Empty);
        Array.Copy(bytes, field, Math.Min(bytes.Length, k_displayNameSize - 1));
        Marshal.Copy(field, 0, buffer, k_displayNameSize);
    }

    // A logIndex equal to the count starts a new log
    public static void AddGameTurnLogEntry(int logIndex, int logType, int sourceID, int targetID, int data)
    {
        if (logIndex == s_turnLogs.Count)
        {
            s_turnLogs.Add(new List<int>());
        }
        s_turnLogs[logIndex].AddRange(new int[] { logType, sourceID, targetID, data });
    }

    public static void SetGamePlayerInfo(int playerID, string displayName)
    {
        s_displayNames[playerID] = displayName;
    }

    public static void Clear()
    {
        s_turnLogs.Clear();
        s_displayNames.Clear();
    }
}
