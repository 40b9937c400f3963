/*
 * Displays one log entry: a title coloured by superpower, a subtitle, and detail text whose area
 * grows to fit. Turn headers use a click toggle to ask the owning GameLog to expand their turn and
 * to move between two fixed heights.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameLogItem : MonoBehaviour
{
    /// <summary>
    /// Counter shared by all instances and never reset; it only feeds the placeholder names set in
    /// Create.
    /// </summary>
    private static int m_ItemNumber = 0;

    [HideInInspector]
    public List<GameLogItem> m_logItemChildren;

    /// <summary>
    /// Set only for turn headers; ToggleOpen reads it only when isTurnRoot is true.
    /// </summary>
    private GameLog m_logItemParent;

    public Text m_LogItemName;
    public Text m_LogItemDesc;
    public ColorBySuperPower m_colorizer;
    public Text m_LogItemDetail;

    /// <summary>
    /// The two y positions ToggleOpen switches between, for open and closed.
    /// </summary>
    public int m_UpperLocalPosition;
    public int m_LowerLocalPosition;

    public RectTransform m_detalisRect;

    private bool m_bOpen = false;
    private int m_turnNumber;
    /// <summary>
    /// Defaults to true, so a regular item must have isTurnRoot cleared, as GameLog does, to avoid
    /// the parent call in ToggleOpen.
    /// </summary>
    private bool m_bIsTurnRoot = true;

    public GameLog parent
    {
        get
        {
            return m_logItemParent;
        }
        set
        {
            m_logItemParent = value;
        }
    }

    public int turnNumber
    {
        get
        {
            return m_turnNumber;
        }
        set
        {
            m_turnNumber = value;
        }
    }

    public bool isTurnRoot
    {
        get
        {
            return m_bIsTurnRoot;
        }
        set
        {
            m_bIsTurnRoot = value;
        }
    }

    // Use this for initialization
    void Awake()
    {
    }

    /// <summary>
    /// Instantiates the log-item prefab held by the scene's TwilightStruggle object and gives it a
    /// numbered placeholder name.
    /// </summary>
    public static GameObject Create(GameObject parent)
    {
        TwilightStruggle twilightStruggle = GameObject.Find("/TwilightStruggle").GetComponent<TwilightStruggle>();
        GameObject go = Instantiate(twilightStruggle.m_Prefab_LogItem) as GameObject;
        ++m_ItemNumber;

        GameLogItem logItem = go.GetComponent<GameLogItem>();
        logItem.m_LogItemName.text = "Log Item " + m_ItemNumber;
        logItem.m_LogItemDetail.text = string.Empty;
        logItem.m_bOpen = false;

        return go;
    }

    /// <summary>
    /// -1 colours with Colorize(false) and 1 with Colorize(true); any other value keeps the current
    /// colour.
    /// </summary>
    public void SetItemName(string name, int playerID)
    {
        m_LogItemName.text = name;
        if (playerID == -1)
        {
            m_colorizer.Colorize(false);
        }
        else if(playerID == 1)
        {
            m_colorizer.Colorize(true);
        }
    }

    public void SetItemDesc(string desc)
    {
        m_LogItemDesc.text = desc;
    }
     
    public void SetItemDetail(string detail)
    {
        m_LogItemDetail.text = detail;
        CalculateBounds();
    }

    public void AppendDetail(string detail)
    {
        m_LogItemDetail.text += detail;
        m_LogItemDetail.text += "\n";
        CalculateBounds();
    }

    /// <summary>
    /// The detail area only grows to fit the text and never shrinks when the text gets shorter.
    /// </summary>
    private void CalculateBounds()
    {
        if (m_LogItemDetail.preferredHeight > m_detalisRect.sizeDelta.y)
        {
            m_detalisRect.sizeDelta = new Vector2(m_detalisRect.sizeDelta.x, m_LogItemDetail.preferredHeight);
        }
    }

    /// <summary>
    /// Headers first ask the parent to show their turn; then any item flips its open flag and moves
    /// to the matching height.
    /// </summary>
    public void ToggleOpen()
    {
        if( m_bIsTurnRoot )
        {
            m_logItemParent.DisplayTurnLog(m_turnNumber);
        }

        if( m_bOpen )
        {
            m_bOpen = false;
            Vector3 pos = this.gameObject.transform.localPosition;
            pos.y = m_LowerLocalPosition;
            this.gameObject.transform.localPosition = pos;
        }
        else
        {
            m_bOpen = true;
            Vector3 pos = this.gameObject.transform.localPosition;
            pos.y = m_UpperLocalPosition;
            this.gameObject.transform.localPosition = pos;
        }
    }
}
