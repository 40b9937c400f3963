/*
 * Builds in code the objects Unity would load: the TwilightStruggle root with a log-item prefab,
 * and a GameLog object holding a ScrollRect and a Grid child. Every GameLog field is set before
 * Start is sent, so Start finds them filled.
 */
using UnityEngine;
using UnityEngine.UI;

// Does Unity's part: builds the game-log scene as Unity loads it, then calls Start
public static class Scene
{
    public static GameLog Load()
    {
        TwilightLib.Clear();
        // Program finds this object by the path "/TwilightStruggle", so its name must stay as it
        // is.
        TwilightStruggle twilightStruggle = new GameObject("TwilightStruggle").AddComponent<TwilightStruggle>();
        twilightStruggle.m_Prefab_LogItem = CreateLogItemPrefab();

        GameObject gameLogObject = new GameObject("GameLog");
        GameLog gameLog = gameLogObject.AddComponent<GameLog>();
        gameLog.m_scrollRect = gameLogObject.AddComponent<ScrollRect>();
        GameObject grid = new GameObject("Grid");
        // This RectTransform replaces the Grid's default Transform, so m_gridTransform and
        // grid.transform are the same object.
        gameLog.m_gridTransform = grid.AddComponent<RectTransform>();
        gameLog.m_grid = grid.AddComponent<HorizontalLayoutGroup>();
        grid.transform.SetParent(gameLogObject.transform, false);

        // The message reaches only the behaviours on the GameLog object itself, GameLog and
        // ScrollRect.
        gameLogObject.SendMessage("Start");
        return gameLog;
    }

    private static GameObject CreateLogItemPrefab()
    {
        GameObject prefab = new GameObject("LogItem");
        prefab.AddComponent<RectTransform>();
        GameLogItem logItem = prefab.AddComponent<GameLogItem>();
        prefab.AddComponent<LayoutElement>().minWidth = 200;
        prefab.AddComponent<Image>();
        logItem.m_colorizer = prefab.AddComponent<ColorBySuperPower>();
        logItem.m_LogItemName = CreateText(prefab, "Name");
        logItem.m_LogItemDesc = CreateText(prefab, "Desc");
        logItem.m_LogItemDetail = CreateText(prefab, "Detail");
        logItem.m_detalisRect = (RectTransform)logItem.m_LogItemDetail.transform;
        logItem.m_UpperLocalPosition = 120;
        logItem.m_LowerLocalPosition = 0;
        return prefab;
    }

    private static Text CreateText(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // The RectTransform is added before SetParent, so it is the RectTransform, not the
        // Transform it replaces, that becomes the parent's child; the m_detalisRect cast relies on
        // this.
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<Text>();
    }
}
