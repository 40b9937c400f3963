using System.Runtime.InteropServices;

// A player's info as TwilightLib writes it
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct GamePlayerInfo
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string displayName;
}
