/*
 * Builds a horizontal, scrollable game log from the native turn log. UpdateGameLog walks the
 * native entry indexes and hands each one to UpdateSingleGameLogEntry. That method reads the
 * entry's packed records through a pinned buffer and turns them into a title, a subtitle and
 * detail text on one GameLogItem. Regular items live in m_logItemList, with one item per native
 * index. Per-turn header items live in m_logItemListTurns. DisplayTurnLog decides which of both
 * kinds are visible and resizes the grid to fit them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class GameLog : MonoBehaviour
{
    /// <summary>
    /// Byte size of the pinned buffer that the native library fills for one log index, and the size
    /// limit passed with it.
    /// </summary>
    public const int k_maxDataSize = 4096;

    public HorizontalLayoutGroup m_grid;
    public ScrollRect m_scrollRect;
    public RectTransform m_gridTransform;

    /// <summary>
    /// Regular entries, indexed exactly like the native log, so position N always shows native
    /// index N.
    /// </summary>
    private List<GameLogItem> m_logItemList = new List<GameLogItem>();
    /// <summary>
    /// One header item per turn number; NewLogItem refuses to add a second header for a turn
    /// already present.
    /// </summary>
    private List<GameLogItem> m_logItemListTurns = new List<GameLogItem>();
    /// <summary>
    /// Most recently created regular item; DisplayTurnLog reads its LayoutElement width, so it must
    /// be set before any DisplayTurnLog call.
    /// </summary>
    private GameLogItem m_logItemCurrent;
    /// <summary>
    /// Turn currently expanded; reapplied whenever a new regular item is added so the visible set
    /// does not change.
    /// </summary>
    private int m_displayTurn;

    // Use this for initialization
    void Start()
    {
        // With zero sensitivity, scroll-wheel input no longer moves the log; position changes come
        // from the code below setting horizontalNormalizedPosition.
        m_scrollRect.scrollSensitivity = 0;
    }
	
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Shows the entries of one turn and collapses the others behind their headers, then scrolls to
    /// the newest end. Regular items stay visible if they match the turn or still carry turn 0, the
    /// marker for an item not yet tied to a turn. Headers do the opposite: every header except the
    /// one for the expanded turn is shown, since that turn's own entries take its place.
    /// </summary>
    public void DisplayTurnLog(int turnNumber)
    {
        m_displayTurn = turnNumber;
        int numLogs = 0;
        foreach(GameLogItem item in m_logItemList)
        {
            if( item.turnNumber == 0 || item.turnNumber == turnNumber )
            {
                ++numLogs;
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
        foreach(GameLogItem item in m_logItemListTurns)
        {
            if (item.turnNumber != turnNumber)
            {
                ++numLogs;
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }

        // Every visible item is assumed to share the current item's minimum width. For example, 12
        // visible items at 200 wide on a 1920 screen give a width delta of 2400 - 1920 = 480.
        LayoutElement layoutElement = m_logItemCurrent.gameObject.GetComponent<LayoutElement>();
        Vector2 delta = m_gridTransform.sizeDelta;
        m_gridTransform.sizeDelta = new Vector2(layoutElement.minWidth * numLogs - Screen.width, delta.y);
        // A value of 1 scrolls to the right end, where the newest items sit.
        m_scrollRect.horizontalNormalizedPosition = 1;
    }

    /// <summary>
    /// Adds either a turn header (bIsTurn) or a regular entry, puts it under the grid, and
    /// refreshes visibility.
    /// </summary>
    private void NewLogItem(bool bIsTurn, int turnNumber)
    {
        // Turn header path: a header for this turn that already exists makes the call a no-op,
        // which is why repeated headline records for one turn add nothing.
        if( bIsTurn == true )
        {
            foreach (GameLogItem item in m_logItemListTurns)
            {
                if( item.turnNumber == turnNumber )
                {
                    return;
                }
            }

            GameObject go = GameLogItem.Create(null);
            GameLogItem logItem = go.GetComponent<GameLogItem>();
            // Only headers get a parent, because GameLogItem.ToggleOpen only calls back into the
            // parent for turn roots.
            logItem.parent = this;
            m_logItemListTurns.Add(logItem);
            logItem.turnNumber = turnNumber;
            logItem.isTurnRoot = true;
            logItem.SetItemName("TURN " + turnNumber, 0);
            logItem.SetItemDesc("Click to Expand");
            
            Transform trans = logItem.gameObject.transform;
            trans.SetParent(m_grid.transform,false);
            trans.localPosition = Vector3.zero;

            // Adding a header switches the view to the new turn.
            DisplayTurnLog(turnNumber);
        }
        else
        {
            GameObject go = GameLogItem.Create(null);

            // The previous item is still unassigned (turn 0), so it is relabelled as the tail of
            // the previous turn. For example, turnNumber 3 renames it "Turn 2, Cleanup". The Count
            // > 1 test means the very first item keeps its label when the second one is added.
            if (m_logItemCurrent != null &&
                m_logItemCurrent.turnNumber == 0 && m_logItemList.Count > 1 )
            {
                m_logItemCurrent.turnNumber = turnNumber - 1;
                m_logItemCurrent.SetItemName("Turn " + (turnNumber - 1) + ", Cleanup", 0);
            }

            m_logItemCurrent = go.GetComponent<GameLogItem>();
            m_logItemList.Add(m_logItemCurrent);
            m_logItemCurrent.isTurnRoot = false;
            // Starts at turn 0 so DisplayTurnLog keeps it visible whatever turn is expanded, until
            // an action-round record or the relabelling above assigns a turn.
            m_logItemCurrent.turnNumber = 0;
            m_logItemCurrent.SetItemName("...", 0);
            m_logItemCurrent.SetItemDesc(string.Empty);

            // Keeps the turn that was already being shown, rather than switching to the new item's
            // turn.
            DisplayTurnLog(m_displayTurn);

            Transform trans = m_logItemCurrent.gameObject.transform;
            trans.SetParent(m_grid.transform, false);
            trans.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Rebuilds the text of the regular item at log_index from the native records for that index.
    /// Missing items up to that index are created first, each tagged with the game's current turn.
    /// Title and SubTitle keep the last value any record assigns to them. Detail collects one or
    /// more lines per record, in record order.
    /// </summary>
    public void UpdateSingleGameLogEntry(int log_index)
    {
        TwilightStruggle twilightStruggle = GameObject.Find("/TwilightStruggle").GetComponent<TwilightStruggle>();

        // Creates items until the index exists, so a jump from 3 items to index 6 creates four
        // items (indexes 3 to 6).
        while (log_index >= m_logItemList.Count)
        {
            NewLogItem(false, twilightStruggle.m_GameWorld.m_Turn);
        }
        
        GameLogItem logItem = m_logItemList[log_index];
        if (logItem == null)
        {
            return;
        }
        
        byte[] byteBuffer = new byte[k_maxDataSize];
        // The buffer is pinned so its address stays fixed while the native call writes into it and
        // while it is marshalled. The handle is released at the end of the method.
        GCHandle pinnedPacket = GCHandle.Alloc(byteBuffer, GCHandleType.Pinned);
        System.IntPtr pointer = pinnedPacket.AddrOfPinnedObject();
        // The return value is the number of records to read from logData.entries.
        int entryCount = TwilightLib.GetGameTurnLogBuffer(log_index, pointer, k_maxDataSize);

        string Title = string.Empty;
        string SubTitle = string.Empty;
        string Detail = string.Empty;
        // Colour selector for SetItemName: -1 and 1 pick a side, and any other value leaves the
        // item's colour unchanged. Only action-round and headline records set it, and the last one
        // wins.
        int superpowerID = 0;

        // Copies the raw bytes into the managed GameTurnLog structure once; every record below is
        // read from this copy.
        GameData.GameTurnLog logData = (GameData.GameTurnLog)Marshal.PtrToStructure(pointer, typeof(GameData.GameTurnLog));

        for (int entryIdx = 0; entryIdx < entryCount; ++entryIdx)
        {
            GameEvent.EventType eventType = (GameEvent.EventType)logData.entries[entryIdx].logType;

            switch (eventType)
            {
                case GameEvent.EventType.LogBeginTurn:
                    break;
                case GameEvent.EventType.LogEndTurn:
                    break;
                case GameEvent.EventType.LogBeginActionRound:
                    {
                        int playerID = logData.entries[entryIdx].logSourceInstanceID;
                        int cardID = logData.entries[entryIdx].logTargetInstanceID;
                        int chitList = logData.entries[entryIdx].logData;
                        // logData packs the turn in bits 8-15 and the action round in bits 0-7.
                        // For example, 0x0305 is turn 3, AR5.
                        int turnNumber = (chitList >> 8) & 0xFF;
                        int actionRound = chitList & 0xFF;

                        // Ties the current item to its turn, so it is filtered by DisplayTurnLog
                        // from now on and is not relabelled as cleanup.
                        m_logItemCurrent.turnNumber = turnNumber;
                        // Action round 0 is the headline phase, which also makes sure a header
                        // exists for the turn.
                        if (actionRound == 0)
                        {
                            Title = "Turn " + turnNumber + ", Headline Phase";
                            SubTitle = string.Empty;
                            NewLogItem(true, turnNumber);
                        }
                        else
                        {
                            // USSR maps to -1 and any other superpower to 1, which matches what
                            // SetItemName's colour switch expects.
                            superpowerID = (twilightStruggle.m_GameWorld.GetSuperpowerFromPlayerID(playerID) == GameData.Superpowers.SP_USSR) ? -1 : 1;
                            Title = "Turn " + turnNumber + ", " + ((superpowerID == -1) ? "USSR " : "US ") + "AR" + actionRound;

                            // Card lookups take the instance id minus 100, so instance 107 is
                            // looked up as card 7. The same offset is applied in every card case
                            // below.
                            int rcardID = cardID - 100;
                            SubTitle = TwilightCardDefinitions.GetCardName(rcardID);
                        }
                    }
                    break;
                case GameEvent.EventType.LogEndActionRound:
                    break;
                case GameEvent.EventType.LogBeginCardEvent:
                    {
                        int cardID = logData.entries[entryIdx].logTargetInstanceID;
                        int rcardID = cardID - 100;
                        Detail += "Event: " + TwilightCardDefinitions.GetCardName(rcardID) + "\n";
                    }
                    break;
                case GameEvent.EventType.LogEndCardEvent:
                    Detail += "\n";
                    break;
                case GameEvent.EventType.LogBeginOps:
                    {
                        // logData indexes the four labels, so 1 yields "Coup"; the value in
                        // logTargetInstanceID is the ops count.
                        int sourceType = logData.entries[entryIdx].logData;
                        int value = logData.entries[entryIdx].logTargetInstanceID;
                        string[] sources = new string[] { "Place Influence", "Coup", "Realignment", "Space Race" };
                        Detail += sources[sourceType] + " (" + value + " Ops):\n";
                    }
                    break;
                case GameEvent.EventType.LogEndOps:
                    Detail += "\n";
                    break;
                case GameEvent.EventType.LogInfluenceChange:
                    {
                        int countryID = logData.entries[entryIdx].logSourceInstanceID;
                        int playerID = logData.entries[entryIdx].logTargetInstanceID;
                        int amount = logData.entries[entryIdx].logData;
                        // logData packs the change in bits 0-6, a negative flag in bit 7, the USSR
                        // total in bits 8-15 and the US total in bits 16-23. The line shows the US
                        // total first.
                        int value = amount & 0x7F;
                        int sign = (amount >> 7) & 0x01;
                        int ussr = (amount >> 8) & 0xFF;
                        int us = (amount >> 16) & 0xFF;
                        // playerID 0 is printed as USSR and any other id as US.
                        Detail += ((playerID == 0) ? "USSR" : "US") + ((sign == 1) ? " -" : " +") + value + " in " + Country.GetCountryDisplayName(countryID) + " [" + us + "][" + ussr + "]\n";
                    }
                    break;
                case GameEvent.EventType.LogRevealHeadline:
                    {
                        int playerID = logData.entries[entryIdx].logSourceInstanceID;
                        int cardID = logData.entries[entryIdx].logTargetInstanceID;

                        superpowerID = (int)twilightStruggle.m_GameWorld.GetSuperpowerFromPlayerID(playerID);
                        
                        int rcardID = cardID - 100;
                        string cardname = TwilightCardDefinitions.GetCardName(rcardID);

                        // Headline card names are joined with " & " in arrival order, so two
                        // reveals give "CardA & CardB".
                        SubTitle = SubTitle + ((SubTitle == string.Empty) ? string.Empty : " & ") + cardname;

                        // superpowerID now holds the enum value itself (0 printed as USSR). It
                        // stays as the colour selector unless a later record overwrites it.
                        Detail += ((superpowerID == 0) ? "USSR" : "US") + " Headlines " + cardname + "\n";
                    }
                    break;
                case GameEvent.EventType.LogCoupResult:
                    {
                        int target = logData.entries[entryIdx].logTargetInstanceID;
                        int rollData = logData.entries[entryIdx].logData;
                        // Packed layout: reroll flag in bit 31, die in bits 24-30, modifier in
                        // bits 16-23, ops negative flag in bit 15, ops in bits 8-14 and stability
                        // in bits 0-7.
                        int rerollFlag = (rollData >> 31) & 0x01;
                        int rollValue = (rollData >> 24) & 0x7F;
                        int rollMod = (rollData >> 16) & 0xFF;
                        int rollOps = (rollData >> 8) & 0x7F;
                        int rollModSign = (rollData >> 15) & 0x01;
                        int rollStability = (rollData) & 0xFF;
                        // A reroll line replaces the target line, so the earlier record has
                        // already named the country.
                        if (rerollFlag == 0)
                        {
                            Detail += "Target: " + Country.GetCountryDisplayName(target) + "\n";
                        }
                        else
                        {
                            Detail += "REROLL! ";
                        }
                        int rollOpsModded = (rollModSign == 1) ? -rollOps : rollOps;
                        // The coup succeeds only when the result is above zero. For example, die
                        // 4, modifier 1, ops +3 and stability 2 give 4 + 1 + 3 - 4 = 4, which is a
                        // SUCCESS.
                        int success = rollValue + rollMod + rollOpsModded - (2 * rollStability);
                        Detail += ((success > 0) ? "SUCCESS: " : "FAILURE: ") + rollValue + " [ + " + rollMod;
                        if (rollOps != 0)
                        {
                            Detail += " (" + ((rollModSign == 1) ? "-" : "+") + rollOps + ") ";
                        }
                        Detail += " - 2x" + rollStability + " = " + success + " ]\n";
                    }
                    break;
                case GameEvent.EventType.LogRealignmentResult:
                    {
                        int target = logData.entries[entryIdx].logSourceInstanceID;
                        // Both rolls come from the same logData word. The USSR roll uses bits
                        // 24-31 for the die, 16-22 for the modifier and 23 for its sign. The US
                        // roll uses bits 8-15, 0-6 and 7.
                        int roll0 = logData.entries[entryIdx].logData;
                        int roll0_value = (roll0 >> 24) & 0xFF;
                        int roll0_mod = (roll0 >> 16) & 0x7F;

                        int roll1 = logData.entries[entryIdx].logData;
                        int roll0_op_sign = (roll0 >> 23) & 0x01;
                        int roll1_value = (roll1 >> 8) & 0xFF;
                        int roll1_mod = (roll1) & 0x7F;
                        int roll1_op_sign = (roll1 >> 7) & 0x01;

                        // For example, 0x05830401 gives a USSR roll of 5 with -3 = 2, and a US
                        // roll of 4 with +1 = 5.
                        int roll0_op = (roll0_op_sign == 1) ? -roll0_mod : roll0_mod;
                        int roll1_op = (roll1_op_sign == 1) ? -roll1_mod : roll1_mod;
                        Detail += "Target: " + Country.GetCountryDisplayName(target) + "\n";
                        Detail += "USSR rolls " + roll0_value;
                        // The arithmetic is printed only when a modifier exists; otherwise only
                        // the die shows.
                        if( roll0_mod != 0 )
                        {
                            Detail += " (" + ((roll0_op_sign == 1) ? "-" : "+") + roll0_mod +") = " + (roll0_value + roll0_op);
                        }
                        Detail += "\n";
                        Detail += "US rolls " + roll1_value;
                        if (roll1_mod != 0)
                        {
                            Detail += " (" + ((roll1_op_sign == 1) ? "-" : "+") + roll1_mod +") = " + (roll1_value + roll1_op);
                        }
                        Detail += "\n";
                    }
                    break;
                case GameEvent.EventType.LogWarResult:
                    {
                        int target = logData.entries[entryIdx].logTargetInstanceID;
                        int rollData = logData.entries[entryIdx].logData;
                        // Packed layout: die in bits 16-23, modifier in bits 8-14, its negative
                        // flag in bit 15 and stability in bits 0-7.
                        int rollValue = (rollData >> 16) & 0xFF;
                        int rollMod = (rollData >> 8) & 0x7F;
                        int rollModSign = (rollData >> 15) & 0x01;
                        int stability = (rollData) & 0xFF;

                        int rollModded = (rollModSign == 1) ? -rollMod : rollMod;
                        // The war is won when the modified die reaches stability. For example, die
                        // 3 with -1 against stability 3 gives 2 < 3, a DEFEAT.
                        int successValue = rollValue + rollModded;

                        Detail += "War in " + Country.GetCountryDisplayName(target) + "\n";
                        Detail += ((successValue >= stability) ? "VICTORY: " : "DEFEAT: ") + rollValue;
                        if (rollMod != 0)
                        {
                            Detail += " (" + ((rollModSign == 1) ? "-" : "+") + rollMod + ") ";
                        }
                        Detail += ((successValue >= stability) ? " >= " : " < ") + stability + "\n";
                    }
                    break;
                case GameEvent.EventType.LogMilitaryOps:
                    {
                        int playerID = logData.entries[entryIdx].logSourceInstanceID;
                        int ops = logData.entries[entryIdx].logTargetInstanceID;

                        Detail += ((playerID == 0) ? "USSR " : "US ") + "Military Ops to " + ops + "\n";
                    }
                    break;
                case GameEvent.EventType.LogDefconLevel:
                    {
                        int newLevel = logData.entries[entryIdx].logSourceInstanceID;
                        int oldLevel = logData.entries[entryIdx].logTargetInstanceID;

                        // A higher new number is reported as an improvement and anything else as
                        // degrading, including an unchanged level.
                        Detail += "DEFCON " + ((newLevel > oldLevel) ? "improves to " : "degrades to ") + newLevel + "\n";
                    }
                    break;
                case GameEvent.EventType.LogVPTrack:
                    {
                        int newVictoryScore = logData.entries[entryIdx].logSourceInstanceID;
                        int oldVictoryScore = logData.entries[entryIdx].logTargetInstanceID;

                        // The score is signed: positive means a US lead and negative a USSR lead.
                        // For example, going from 2 to -1 prints "USSR gains 3 VP. Score is USSR
                        // 1."
                        if (oldVictoryScore == newVictoryScore)
                        {
                            Detail += "No VP awarded. ";
                        }
                        else
                        {
                            Detail += ((newVictoryScore > oldVictoryScore) ? "US gains " : "USSR gains ") + Mathf.Abs(newVictoryScore - oldVictoryScore) + " VP. ";
                        }


                        if (newVictoryScore > 0)
                        {
                            Detail += "Score is US " + newVictoryScore + ".\n";
                        }
                        else if (newVictoryScore < 0)
                        {
                            Detail += "Score is USSR " + (-newVictoryScore) + ".\n";
                        }
                        else
                        {
                            Detail += "Score is even.\n";
                        }
                    }
                    break;
                case GameEvent.EventType.LogSpaceRaceResult:
                    {
                        int roll = logData.entries[entryIdx].logTargetInstanceID;
                        int neededRoll = logData.entries[entryIdx].logData;
                        // The roll succeeds when it is at or below the needed value, so 3 against
                        // 4 is a success.
                        Detail += "Die roll: " +  roll + ((roll <= neededRoll) ? " -- Success! " : " -- Failed! ") + "(Needed " + neededRoll + " or less)\n";
                    }
                    break;
                case GameEvent.EventType.LogSpaceRaceAdvance:
                    {
                        int playerID = logData.entries[entryIdx].logSourceInstanceID;
                        int rank = logData.entries[entryIdx].logTargetInstanceID;
                        int superPower = (int)twilightStruggle.m_GameWorld.GetSuperpowerFromPlayerID(playerID);
                        Detail += ((superPower == 0) ? "USSR " : "US ") + "advances to " + rank + " in the Space Race.\n";
                    }
                    break;
                case GameEvent.EventType.LogDiscard:
                    {
                        int playerID = logData.entries[entryIdx].logSourceInstanceID;
                        int discardedCardID = logData.entries[entryIdx].logTargetInstanceID;
                        int superPower = (int)twilightStruggle.m_GameWorld.GetSuperpowerFromPlayerID(playerID);
                        // A card id of 0 means the player had no card.
                        if( discardedCardID == 0 )
                        {
                            Detail += ((superPower == 0) ? "USSR" : "US") + " has no cards to discard\n";
                        }
                        else
                        {
                            int rdiscardedCardID = discardedCardID - 100;
                            Detail += ((superPower == 0) ? "USSR" : "US") + " discards " + TwilightCardDefinitions.GetCardName(rdiscardedCardID) + "\n";
                        }
                    }
                    break;
                case GameEvent.EventType.LogCardInPlayStatus:
                    {
                        int cardID = logData.entries[entryIdx].logSourceInstanceID;
                        int inPlay = logData.entries[entryIdx].logData;
                        int rcardID = cardID - 100;
                        // Any non-zero logData counts as now in play.
                        Detail += TwilightCardDefinitions.GetCardName(rcardID) + ((inPlay != 0) ? " is now in play.\n" : " is no longer in play.\n");
                    }
                    break;
                case GameEvent.EventType.LogCancelAction:
                    Detail += "Action Cancelled.\n";
                    break;
                case GameEvent.EventType.LogReportSides:
                    {
                        int influenceChange = logData.entries[entryIdx].logData;
                        // A scratch buffer, pinned so the native player-info call can write into
                        // it; it is reused for both players and freed after the last read.
                        byte[] playerInfo = new byte[512];
                        GCHandle pinnedInfo = GCHandle.Alloc(playerInfo, GCHandleType.Pinned);
                        System.IntPtr ptr = pinnedInfo.AddrOfPinnedObject();

                        Title = "SETUP";
                        // A player id of -1 is an empty seat, and no line is written for it.
                        if (twilightStruggle.m_GameWorld.m_PlayerID[0] != -1)
                        {
                            TwilightLib.GetGamePlayerInfo(twilightStruggle.m_GameWorld.m_PlayerID[0], ptr, k_maxDataSize);
                            GamePlayerInfo gpInfo0 = (GamePlayerInfo)Marshal.PtrToStructure(ptr, typeof(GamePlayerInfo));
                            Detail += gpInfo0.displayName + " will play as USSR.\n";
                        }
                        if (twilightStruggle.m_GameWorld.m_PlayerID[1] != -1)
                        {
                            TwilightLib.GetGamePlayerInfo(twilightStruggle.m_GameWorld.m_PlayerID[1], ptr, k_maxDataSize);
                            GamePlayerInfo gpInfo1 = (GamePlayerInfo)Marshal.PtrToStructure(ptr, typeof(GamePlayerInfo));
                            Detail += gpInfo1.displayName + " will play as USA.\n";
                        }
                        if (influenceChange != 0)
                        {
                            // The sign picks the side: a positive value goes to the US, a negative
                            // one to the USSR, and the magnitude is shown either way.
                            Detail += "Additional Influence: " + ((influenceChange > 0) ? "US +" : "USSR +") + Mathf.Abs(influenceChange) + "\n";
                        }
                        pinnedInfo.Free();
                    }
                    break;
                case GameEvent.EventType.LogRevealCard:
                    {
                        int playerID = logData.entries[entryIdx].logSourceInstanceID;
                        int revealedCardID = logData.entries[entryIdx].logTargetInstanceID;
                        int superPower = (int)twilightStruggle.m_GameWorld.GetSuperpowerFromPlayerID(playerID);
                        if (revealedCardID == 0)
                        {
                            Detail += ((superPower == 0) ? "USSR " : "US ") + "has no cards to reveal\n";
                        }
                        else
                        {
                            int rrevealedCardID = revealedCardID - 100;
                            Detail += ((superPower == 0) ? "USSR " : "US ") + "reveals " + TwilightCardDefinitions.GetCardName(rrevealedCardID) + "\n";
                        }
                    }
                    break;
                case GameEvent.EventType.LogPlayAdditionalCard:
                    {
                        int playerID = logData.entries[entryIdx].logSourceInstanceID;
                        int playCardID = logData.entries[entryIdx].logTargetInstanceID;
                        int superPower = (int)twilightStruggle.m_GameWorld.GetSuperpowerFromPlayerID(playerID);
                        int rplayCardID = playCardID - 100;
                        Detail += ((superPower == 0) ? "USSR" : "US") + " plays " + TwilightCardDefinitions.GetCardName(rplayCardID) + "\n";
                    }
                    break;
                case GameEvent.EventType.LogTrapResult:
                    {
                        int playerID = logData.entries[entryIdx].logSourceInstanceID;
                        int discardedCardID = logData.entries[entryIdx].logTargetInstanceID;
                        int trapRoll = logData.entries[entryIdx].logData;
                        int superPower = (int)twilightStruggle.m_GameWorld.GetSuperpowerFromPlayerID(playerID);
                        int rdiscardedCardID = discardedCardID - 100;
                        Detail += ((superPower == 0) ? "USSR " : "US ") + "discards " + TwilightCardDefinitions.GetCardName(rdiscardedCardID) + "\n";
                        // Rolls of 5 and above keep the trap in effect, and 4 or below escape it.
                        Detail += "Trap Roll: " + trapRoll + ((trapRoll > 4) ? " > 4 -- Trap Remains in Effect\n" : " <= 4 -- Trap Escaped\n");
                    }
                    break;
                case GameEvent.EventType.LogBiddingResult:
                    {
                        int player0bid = logData.entries[entryIdx].logSourceInstanceID;
                        int player1bid = logData.entries[entryIdx].logTargetInstanceID;
                        // Bit 0 of logData is set when player 0 takes the US, and bit 1 when
                        // player 1 does.
                        bool player0takesUS = (logData.entries[entryIdx].logData & 0x01) != 0;
                        bool player1takesUS = (logData.entries[entryIdx].logData & 0x02) != 0;
                        int p0id = twilightStruggle.m_GameWorld.m_PlayerID[0];
                        int p1id = twilightStruggle.m_GameWorld.m_PlayerID[1];

                        // One pinned 256-byte buffer serves both lookups. Each result is
                        // marshalled into its own struct before the next call overwrites the
                        // bytes.
                        byte[] playerData = new byte[256];
                        GCHandle pinnedData = GCHandle.Alloc(playerData, GCHandleType.Pinned);
                        System.IntPtr ptr = pinnedData.AddrOfPinnedObject();
                        TwilightLib.GetGamePlayerInfo(p0id, ptr, 256);
                        GamePlayerInfo gpInfo0 = (GamePlayerInfo)Marshal.PtrToStructure(ptr, typeof(GamePlayerInfo));
                        Detail += gpInfo0.displayName + " bids " + player0bid.ToString() +" Influence for " + ((player0takesUS)? "USA" : "USSR") + "\n";
                        TwilightLib.GetGamePlayerInfo(p1id, ptr, 256);
                        GamePlayerInfo gpInfo1 = (GamePlayerInfo)Marshal.PtrToStructure(ptr, typeof(GamePlayerInfo));
                        Detail += gpInfo1.displayName + " bids " + player1bid.ToString() +" Influence for " + ((player1takesUS) ? "USA" : "USSR") + "\n";
                        // A tie is reported only when both players want the same side with equal
                        // bids.
                        if( player0takesUS == player1takesUS && player0bid == player1bid )
                        {
                            Detail += "TIE! Sides chosen randomly\n";
                        }
                        pinnedData.Free();
                    }
                    break;
                case GameEvent.EventType.LogGrainSalesResult:
                    {
                        int playerID = logData.entries[entryIdx].logSourceInstanceID;
                        int revealedCardID = logData.entries[entryIdx].logTargetInstanceID;
                        int succeeded = logData.entries[entryIdx].logData;
                        int superPower = (int)twilightStruggle.m_GameWorld.GetSuperpowerFromPlayerID(playerID);
                        // This case prints the side names the other way round from the other card
                        // cases: superpower 0 is printed as "US" when revealing and as "USSR" when
                        // playing.
                        if (revealedCardID == 0)
                        {
                            Detail += ((superPower == 0) ? "US" : "USSR") + " has no cards in hand to reveal\n";
                        }
                        else
                        {
                            int rrevealedCardID = revealedCardID - 100;
                            string cardName = TwilightCardDefinitions.GetCardName(rrevealedCardID);
                            Detail += ((superPower == 0) ? "US" : "USSR") + " reveals " + cardName + " from hand\n";
                            if( succeeded != 0)
                            {
                                Detail += ((superPower == 0) ? "USSR" : "US") + " plays " + cardName + "\n";
                            }
                            else
                            {
                                Detail += ((superPower == 0) ? "USSR" : "US") + " returns " + cardName + " to " + ((superPower == 0) ? "US" : "USSR") + "\n";
                            }
                        }
                    }
                    break;
                case GameEvent.EventType.LogChernobyl:
                    {
                        int playerID = logData.entries[entryIdx].logSourceInstanceID;
                        int region = logData.entries[entryIdx].logTargetInstanceID;
                        int superPower = (int)twilightStruggle.m_GameWorld.GetSuperpowerFromPlayerID(playerID);
                        // Regions are matched by fixed codes. A positive code outside the listed
                        // ones still prints "chooses " with no region name, and a code of 0 or
                        // below prints nothing.
                        if (region > 0)
                        {
                            Detail += ((superPower == 0) ? "USSR" : "US") + " chooses ";
                            switch (region)
                            {
                                case 3:
                                    Detail += "Europe\n";
                                    break;
                                case 12:
                                    Detail += "Asia\n";
                                    break;
                                case 16:
                                    Detail += "Middle East\n";
                                    break;
                                case 32:
                                    Detail += "Africa\n";
                                    break;
                                case 64:
                                    Detail += "Central America\n";
                                    break;
                                case 128:
                                    Detail += "South America\n";
                                    break;
                            }
                        }
                    }
                    break;
                case GameEvent.EventType.LogOlympics:
                    {
                        int playerID = logData.entries[entryIdx].logSourceInstanceID;
                        int boycott = logData.entries[entryIdx].logTargetInstanceID;
                        int superPower = (int)twilightStruggle.m_GameWorld.GetSuperpowerFromPlayerID(playerID);
                        // A target id of 1 prints "participate in", and any other value prints
                        // "boycott".
                        Detail += ((superPower == 0) ? "US" : "USSR") + " chooses to " + ((boycott == 1) ? "participate in" : "boycott") + " the Olympics\n";
                    }
                    break;
                default:
                    // Unhandled record types still leave a line showing their numeric type.
                    Detail += "UNKNOWN LOG ENTRY, TYPE: " + ((int)eventType).ToString() + "\n";
                    break;
            }
        }

        // Labels are written once after all records are read, so an entry with no title-setting
        // record gets an empty title.
        logItem.SetItemName(Title, superpowerID);
        logItem.SetItemDesc(SubTitle);
        logItem.SetItemDetail(Detail);
        pinnedPacket.Free();
    }

    /// <summary>
    /// Pulls any new native log entries into the UI. It does nothing until both seats hold a player
    /// id other than -1.
    /// </summary>
    public void UpdateGameLog()
    {
        TwilightStruggle twilightStruggle = GameObject.Find("/TwilightStruggle").GetComponent<TwilightStruggle>();
        if (twilightStruggle.m_GameWorld.m_PlayerID[0] == -1 ||
            twilightStruggle.m_GameWorld.m_PlayerID[1] == -1)
        {
            return;
        }

        int numLogEntries = TwilightLib.GetGameTurnLogCount();
        // Resumes at the last existing item so that entry is re-read, since it may have gained
        // records. For example, with 5 items and 8 native entries, indexes 4 to 7 are processed;
        // with no items, indexing starts at 0.
        for (int log_index = (m_logItemList.Count > 0)? m_logItemList.Count - 1 : 0; log_index < numLogEntries; ++log_index )
        {
            UpdateSingleGameLogEntry(log_index);
        }
    }

    /// <summary>
    /// Destroys the regular items and rebuilds them from the native log. Turn headers in
    /// m_logItemListTurns and m_logItemCurrent are not touched here.
    /// </summary>
    public void ResetGameLog()
    {
        foreach( GameLogItem logItem in m_logItemList)
        {
            GameObject go = logItem.gameObject;
            // Unity's Destroy takes effect at the end of the frame, but the list is cleared right
            // away, so the rebuild below creates fresh items.
            Destroy(go);
        }
        m_logItemList.Clear();
        UpdateGameLog();
    }
}
