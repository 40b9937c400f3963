public class GameWorld
{
    public int m_Turn;

    // [0] plays the USSR, [1] the US; -1 while a seat is empty
    public int[] m_PlayerID = new int[] { -1, -1 };

    public GameData.Superpowers GetSuperpowerFromPlayerID(int playerID)
    {
        return (playerID == m_PlayerID[1]) ? GameData.Superpowers.SP_US : GameData.Superpowers.SP_USSR;
    }
}
