/*
 * Tests for GameLog that run the whole flow. Each test writes turn-log entries into TwilightLib,
 * four ints per entry. It then calls UpdateGameLog, DisplayTurnLog or ResetGameLog, reads the
 * GameLogItem children of the log's grid, and checks their texts, turn numbers, colours, activity
 * and positions. Player names in the expected texts come from the display names that the
 * constructor registers in TwilightLib.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using E = GameEvent.EventType;

// The stand-ins keep static state: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameLogTests
{
    /// <summary>
    /// Player IDs for the two seats. GetSuperpowerFromPlayerID treats only m_PlayerID[1] as US and
    /// any other ID as USSR.
    /// </summary>
    private const int k_ussr = 1;
    private const int k_us = 2;

    private GameLog m_gameLog;
    private GameWorld m_gameWorld;

    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts with this scene, these
    /// seats, turn 1 and these names.
    /// </summary>
    public GameLogTests()
    {
        m_gameLog = Scene.Load();
        m_gameWorld = GameObject.Find("/TwilightStruggle").GetComponent<TwilightStruggle>().m_GameWorld;
        // Replaces the whole array rather than its elements, so a test can edit single seats after
        // this without touching another array.
        m_gameWorld.m_PlayerID = new int[] { k_ussr, k_us };
        m_gameWorld.m_Turn = 1;
        // GetGamePlayerInfo later writes these names as UTF-8 into a 64-byte field, cutting a
        // longer name to 63 bytes and ending it with a NUL.
        TwilightLib.SetGamePlayerInfo(k_ussr, "Nikita");
        TwilightLib.SetGamePlayerInfo(k_us, "Jack");
    }

    /// <summary>
    /// A logIndex equal to the current log count starts a new log, and a lower one appends to that
    /// log. A higher index fails in the List indexer, so tests must add logs in order 0, 1, 2 and
    /// so on.
    /// </summary>
    private static void Log(int logIndex, E type, int source, int target, int data)
    {
        TwilightLib.AddGameTurnLogEntry(logIndex, (int)type, source, target, data);
    }

    /// <summary>
    /// Collects the grid's children in sibling order, so the indexes in the assertions follow the
    /// display order.
    /// </summary>
    private List<GameLogItem> Items()
    {
        List<GameLogItem> items = new List<GameLogItem>();
        Transform grid = m_gameLog.m_grid.transform;
        for (int i = 0; i < grid.childCount; ++i)
        {
            items.Add(grid.GetChild(i).GetComponent<GameLogItem>());
        }
        return items;
    }

    /// <summary>
    /// The two updates with an empty seat add no items. Later, log 0 gains a second entry after it
    /// has been shown, yet it still yields a single item with both lines, so the last log is read
    /// again instead of being left as it was.
    /// </summary>
    [Fact]
    public void UpdateGameLogAddsOneItemPerTurnLogAndRereadsTheLast()
    {
        Log(0, E.LogCancelAction, 0, 0, 0);
        // Edits the array that the constructor set, leaving only the US seat filled.
        m_gameWorld.m_PlayerID[0] = -1;
        m_gameLog.UpdateGameLog();
        m_gameWorld.m_PlayerID = new int[] { k_ussr, -1 };
        m_gameLog.UpdateGameLog();
        Assert.Empty(Items());

        m_gameWorld.m_PlayerID[1] = k_us;
        m_gameLog.UpdateGameLog();
        Log(0, E.LogCancelAction, 0, 0, 0);
        Log(1, E.LogMilitaryOps, 0, 2, 0);
        m_gameLog.UpdateGameLog();
        List<GameLogItem> items = Items();
        Assert.Equal(2, items.Count);
        Assert.Equal("Action Cancelled.\nAction Cancelled.\n", items[0].m_LogItemDetail.text);
        Assert.Equal("USSR Military Ops to 2\n", items[1].m_LogItemDetail.text);
    }

    /// <summary>
    /// Both entries sit in log 0, so they land in one item named SETUP. The display names come from
    /// TwilightLib, not from GameWorld.
    /// </summary>
    [Fact]
    public void SetupNamesThePlayers()
    {
        Log(0, E.LogReportSides, 0, 0, -1);
        Log(0, E.LogBiddingResult, 2, 2, 0x03);
        m_gameLog.UpdateGameLog();
        GameLogItem item = Items()[0];
        Assert.Equal("SETUP", item.m_LogItemName.text);
        Assert.Equal("Nikita will play as USSR.\nJack will play as USA.\nAdditional Influence: USSR +1\n"
            + "Nikita bids 2 Influence for USA\nJack bids 2 Influence for USA\nTIE! Sides chosen randomly\n", item.m_LogItemDetail.text);
    }

    /// <summary>
    /// Three logs yield four items. A "TURN 1" root with turnNumber 1 is placed between the
    /// headline item and the first action round. The asserted colours equal ColorBySuperPower's
    /// default fields: red for the USSR round and blue for the US round.
    /// </summary>
    [Fact]
    public void ActionRoundsNameTheirSideRoundAndCard()
    {
        Log(0, E.LogBeginActionRound, k_ussr, 0, 0x0100);
        Log(0, E.LogRevealHeadline, k_us, 123, 0);
        Log(0, E.LogRevealHeadline, k_ussr, 107, 0);
        Log(1, E.LogBeginActionRound, k_ussr, 108, 0x0101);
        Log(2, E.LogBeginActionRound, k_us, 130, 0x0101);
        m_gameLog.UpdateGameLog();
        List<GameLogItem> items = Items();

        Assert.Equal("Turn 1, Headline Phase", items[0].m_LogItemName.text);
        Assert.Equal("Marshall Plan & Socialist Governments", items[0].m_LogItemDesc.text);
        Assert.Equal("US Headlines Marshall Plan\nUSSR Headlines Socialist Governments\n", items[0].m_LogItemDetail.text);
        Assert.True(items[1].isTurnRoot);
        Assert.Equal("TURN 1", items[1].m_LogItemName.text);
        Assert.Equal(1, items[1].turnNumber);
        Assert.Equal("Turn 1, USSR AR1", items[2].m_LogItemName.text);
        Assert.Equal("Fidel", items[2].m_LogItemDesc.text);
        Assert.Equal(Color.red, items[2].GetComponent<Image>().color);
        Assert.Equal("Turn 1, US AR1", items[3].m_LogItemName.text);
        Assert.Equal("Decolonization", items[3].m_LogItemDesc.text);
        Assert.Equal(Color.blue, items[3].GetComponent<Image>().color);
    }

    /// <summary>
    /// All entries share log 0, so their lines join in one item's detail. The blank line after
    /// "India [2][0]" follows LogEndOps, and the double spaces in the coup and war lines are part
    /// of the expected text.
    /// </summary>
    [Fact]
    public void OpsDescribeInfluenceCoupsRealignmentsWarsAndTheSpaceRace()
    {
        Log(0, E.LogBeginOps, 0, 3, 0);
        Log(0, E.LogInfluenceChange, 33, 1, 0x020102);
        Log(0, E.LogInfluenceChange, 33, 0, 0x020081);
        Log(0, E.LogEndOps, 0, 0, 0);
        Log(0, E.LogBeginOps, 0, 4, 1);
        Log(0, E.LogCoupResult, 0, 69, 0x03040003);
        Log(0, E.LogCoupResult, 0, 69, unchecked((int)0x81028102));
        Log(0, E.LogRealignmentResult, 27, 0, 0x05010382);
        Log(0, E.LogWarResult, 0, 23, 0x00048103);
        Log(0, E.LogMilitaryOps, 0, 4, 0);
        Log(0, E.LogBeginOps, 0, 3, 3);
        Log(0, E.LogSpaceRaceResult, 0, 3, 4);
        Log(0, E.LogSpaceRaceAdvance, k_us, 2, 0);
        m_gameLog.UpdateGameLog();
        Assert.Equal("Place Influence (3 Ops):\nUS +2 in India [2][1]\nUSSR -1 in India [2][0]\n\n"
            + "Coup (4 Ops):\nTarget: Cuba\nSUCCESS: 3 [ + 4 - 2x3 = 1 ]\nREROLL! FAILURE: 1 [ + 2 (-1)  - 2x2 = -2 ]\n"
            + "Target: Egypt\nUSSR rolls 5 (+1) = 6\nUS rolls 3 (-2) = 1\n"
            + "War in Israel\nVICTORY: 4 (-1)  >= 3\n"
            + "USSR Military Ops to 4\n"
            + "Space Race (3 Ops):\nDie roll: 3 -- Success! (Needed 4 or less)\nUS advances to 2 in the Space Race.\n",
            Items()[0].m_LogItemDetail.text);
    }

    /// <summary>
    /// A type outside GameEvent.EventType still yields a line: it is cast from 99 and reported as
    /// unknown with its number.
    /// </summary>
    [Fact]
    public void EventsAndStatusChangesAreDescribed()
    {
        Log(0, E.LogBeginCardEvent, 0, 140, 0);
        Log(0, E.LogCardInPlayStatus, 140, 0, 1);
        Log(0, E.LogCardInPlayStatus, 140, 0, 0);
        Log(0, E.LogEndCardEvent, 0, 0, 0);
        Log(0, E.LogDefconLevel, 2, 3, 0);
        Log(0, E.LogDefconLevel, 3, 2, 0);
        Log(0, E.LogVPTrack, 3, 1, 0);
        Log(0, E.LogVPTrack, -2, 0, 0);
        Log(0, E.LogVPTrack, 0, 0, 0);
        Log(0, E.LogDiscard, k_ussr, 0, 0);
        Log(0, E.LogDiscard, k_us, 104, 0);
        Log(0, E.LogRevealCard, k_us, 0, 0);
        Log(0, E.LogRevealCard, k_ussr, 150, 0);
        Log(0, E.LogPlayAdditionalCard, k_us, 173, 0);
        Log(0, E.LogTrapResult, k_ussr, 105, 4);
        Log(0, E.LogTrapResult, k_ussr, 105, 5);
        Log(0, E.LogGrainSalesResult, k_us, 0, 0);
        Log(0, E.LogGrainSalesResult, k_us, 114, 0);
        Log(0, E.LogGrainSalesResult, k_us, 114, 1);
        Log(0, E.LogChernobyl, k_us, 16, 0);
        Log(0, E.LogOlympics, k_ussr, 0, 0);
        Log(0, E.LogCancelAction, 0, 0, 0);
        // The only entry whose type is a raw number rather than an enum member.
        Log(0, (E)99, 0, 0, 0);
        m_gameLog.UpdateGameLog();
        Assert.Equal("Event: Cuban Missile Crisis\nCuban Missile Crisis is now in play.\nCuban Missile Crisis is no longer in play.\n\n"
            + "DEFCON degrades to 2\nDEFCON improves to 3\n"
            + "US gains 2 VP. Score is US 3.\nUSSR gains 2 VP. Score is USSR 2.\nNo VP awarded. Score is even.\n"
            + "USSR has no cards to discard\nUS discards Duck and Cover\n"
            + "US has no cards to reveal\nUSSR reveals \"We Will Bury You\"\nUS plays Shuttle Diplomacy\n"
            + "USSR discards Five Year Plan\nTrap Roll: 4 <= 4 -- Trap Escaped\n"
            + "USSR discards Five Year Plan\nTrap Roll: 5 > 4 -- Trap Remains in Effect\n"
            + "USSR has no cards in hand to reveal\n"
            + "USSR reveals COMECON from hand\nUS returns COMECON to USSR\n"
            + "USSR reveals COMECON from hand\nUS plays COMECON\n"
            + "US chooses Middle East\nUS chooses to boycott the Olympics\n"
            + "Action Cancelled.\nUNKNOWN LOG ENTRY, TYPE: 99\n",
            Items()[0].m_LogItemDetail.text);
    }

    /// <summary>
    /// Log 2 has no action-round entry and stays at turn 0. Once turn 2 begins, that item is
    /// renamed "Turn 1, Cleanup" and gets turnNumber 1.
    /// </summary>
    [Fact]
    public void AnItemStillAtTurnZeroIsRenamedCleanupWhenTheNextStarts()
    {
        Log(0, E.LogReportSides, 0, 0, 0);
        Log(1, E.LogBeginActionRound, k_ussr, 108, 0x0101);
        Log(2, E.LogVPTrack, 1, 0, 0);
        m_gameLog.UpdateGameLog();
        // The turn is raised before the second update, which creates the turn 2 round.
        m_gameWorld.m_Turn = 2;
        Log(3, E.LogBeginActionRound, k_ussr, 0, 0x0200);
        m_gameLog.UpdateGameLog();
        List<GameLogItem> items = Items();
        Assert.Equal("SETUP", items[0].m_LogItemName.text);
        Assert.Equal("Turn 1, Cleanup", items[2].m_LogItemName.text);
        Assert.Equal(1, items[2].turnNumber);
    }

    /// <summary>
    /// Five logs yield seven items because each turn gets a root item.
    /// </summary>
    [Fact]
    public void DisplayTurnLogShowsOneTurnAndAClickOpensAnItem()
    {
        Log(0, E.LogReportSides, 0, 0, 0);
        Log(1, E.LogBeginActionRound, k_ussr, 0, 0x0100);
        Log(2, E.LogBeginActionRound, k_ussr, 108, 0x0101);
        Log(3, E.LogBeginActionRound, k_ussr, 0, 0x0200);
        Log(4, E.LogBeginActionRound, k_ussr, 108, 0x0201);
        m_gameLog.UpdateGameLog();
        // setup, headline 1, TURN 1, AR1, headline 2, TURN 2, AR1
        List<GameLogItem> items = Items();

        // With turn 1 shown, setup, headline 1, turn 1's AR1 and the TURN 2 root stay active. Four
        // active items at 200 each give a grid width of 800 minus Screen.width.
        m_gameLog.DisplayTurnLog(1);
        Assert.Equal(new bool[] { true, true, false, true, false, true, false }, items.ConvertAll(item => item.gameObject.activeSelf));
        Assert.Equal(4 * 200 - Screen.width, m_gameLog.m_gridTransform.sizeDelta.x);

        // Opening the TURN 2 root folds turn 1 back to its root and shows headline 2 and AR1 of
        // turn 2. The root moves to y = 120 and returns to 0 when toggled again.
        items[5].ToggleOpen();
        Assert.Equal(new bool[] { true, false, true, false, true, false, true }, items.ConvertAll(item => item.gameObject.activeSelf));
        Assert.Equal(120, items[5].transform.localPosition.y);
        items[5].ToggleOpen();
        Assert.Equal(0, items[5].transform.localPosition.y);
    }

    /// <summary>
    /// Log 0 gains an entry after the first update. Reset must replace both old items and read that
    /// new line from TwilightLib.
    /// </summary>
    [Fact]
    public void ResetGameLogRebuildsTheItemsFromTwilightLib()
    {
        Log(0, E.LogCancelAction, 0, 0, 0);
        Log(1, E.LogCancelAction, 0, 0, 0);
        m_gameLog.UpdateGameLog();
        List<GameLogItem> oldItems = Items();
        Log(0, E.LogMilitaryOps, 1, 3, 0);

        m_gameLog.ResetGameLog();
        List<GameLogItem> items = Items();
        Assert.Equal(2, items.Count);
        Assert.DoesNotContain(oldItems[0], items);
        Assert.DoesNotContain(oldItems[1], items);
        Assert.Equal("Action Cancelled.\nUS Military Ops to 3\n", items[0].m_LogItemDetail.text);
    }

    /// <summary>
    /// The new line ends with a newline, and the detail rect's height is set to the text's
    /// preferredHeight, which is larger than before.
    /// </summary>
    [Fact]
    public void AppendDetailAddsALineAndGrowsTheDetailBox()
    {
        Log(0, E.LogCancelAction, 0, 0, 0);
        m_gameLog.UpdateGameLog();
        GameLogItem item = Items()[0];
        float height = item.m_detalisRect.sizeDelta.y;

        item.AppendDetail("Extra");
        Assert.Equal("Action Cancelled.\nExtra\n", item.m_LogItemDetail.text);
        Assert.Equal(item.m_LogItemDetail.preferredHeight, item.m_detalisRect.sizeDelta.y);
        Assert.True(item.m_detalisRect.sizeDelta.y > height);
    }
}
