using System.Runtime.InteropServices;

public class GameData
{
    public enum Superpowers
    {
        SP_USSR,
        SP_US
    }

    public struct GameTurnLogEntry
    {
        public int logType;
        public int logSourceInstanceID;
        public int logTargetInstanceID;
        public int logData;
    }

    // A turn log as TwilightLib writes it into a GameLog.k_maxDataSize buffer
    public struct GameTurnLog
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = GameLog.k_maxDataSize / 16)]
        public GameTurnLogEntry[] entries;
    }
}
