using UnityEngine;

// The game's root object, "/TwilightStruggle"
public class TwilightStruggle : MonoBehaviour
{
    public GameWorld m_GameWorld = new GameWorld();
    public GameObject m_Prefab_LogItem;
}
