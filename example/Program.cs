/*
 * Runs the game-log UI without Unity: Scene.Load builds the scene and starts GameLog, then each
 * input line is one command. The player, sides, turn and log commands only set data in TwilightLib
 * or the GameWorld and go straight to the next line. The update, click, show and reset commands
 * act on the GameLog and then leave the switch to print every grid item, so their effect can be
 * seen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Loads the game-log scene, then runs the commands typed on standard input (see README)
GameLog gameLog = Scene.Load();
GameWorld gameWorld = GameObject.Find("/TwilightStruggle").GetComponent<TwilightStruggle>().m_GameWorld;
Transform grid = gameLog.m_grid.transform;

string line;
while ((line = Console.ReadLine()) != null)
{
    // Empty entries are dropped, so extra spaces do no harm; blank lines and lines starting with #
    // are skipped.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith("#"))
    {
        continue;
    }
    switch (words[0])
    {
        case "player":
            // The words after the id are rejoined with single spaces, so "player 0x10 Blue  Team"
            // passes id 16 and "Blue Team".
            TwilightLib.SetGamePlayerInfo(Number(words[1]), string.Join(" ", words, 2, words.Length - 2));
            continue;
        case "sides":
            gameWorld.m_PlayerID[0] = Number(words[1]);
            gameWorld.m_PlayerID[1] = Number(words[2]);
            continue;
        case "turn":
            gameWorld.m_Turn = Number(words[1]);
            continue;
        case "log":
            GameEvent.EventType eventType;
            // The type word is tried as a GameEvent.EventType member first and is otherwise read
            // by Number.
            int logType = Enum.TryParse(words[2], out eventType) ? (int)eventType : Number(words[2]);
            TwilightLib.AddGameTurnLogEntry(Number(words[1]), logType, Number(words[3]), Number(words[4]), Number(words[5]));
            continue;
        case "update":
            gameLog.UpdateGameLog();
            // The UI commands use break rather than continue, so the grid is printed after them.
            break;
        case "click":
            // The index counts the grid's children in the order the dump prints them; an index
            // past the end throws.
            grid.GetChild(Number(words[1])).GetComponent<GameLogItem>().ToggleOpen();
            break;
        case "show":
            gameLog.DisplayTurnLog(Number(words[1]));
            break;
        case "reset":
            gameLog.ResetGameLog();
            break;
        default:
            Console.WriteLine("unknown command: " + line);
            continue;
    }

    // Prints the grid's items in order
    Console.WriteLine("== " + line);
    for (int i = 0; i < grid.childCount; ++i)
    {
        GameLogItem item = grid.GetChild(i).GetComponent<GameLogItem>();
        Color color = item.GetComponent<Image>().color;
        Console.WriteLine(i + (item.gameObject.activeSelf ? " shown  " : " hidden ") + item.m_LogItemName.text + " | " + item.m_LogItemDesc.text
            + " | RGBA(" + color.r + ", " + color.g + ", " + color.b + ", " + color.a + ") | y " + item.transform.localPosition.y);
        foreach (string detailLine in item.m_LogItemDetail.text.Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            Console.WriteLine("    " + detailLine);
        }
    }
}

// A decimal or 0x hex number
static int Number(string word)
{
    // "0x1F" gives 31 and "42" gives 42; anything int.Parse rejects, such as "0X1F", throws.
    return word.StartsWith("0x") ? Convert.ToInt32(word.Substring(2), 16) : int.Parse(word);
}
