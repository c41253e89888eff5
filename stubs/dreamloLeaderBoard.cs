// Stand-in for dreamlo (a leaderboard web service) and its Unity component: the service is not rebuilt; its table is a
// JSON file (dreamlo.json) beside the PlayerPrefs file, read and written at each call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class dreamloLeaderBoard : MonoBehaviour
{
    public class Score { public string playerName; public int score; }

    class Table
    {
        public Dictionary<string, int> players = new Dictionary<string, int>();   // wins of players without a clan
        public Dictionary<string, int> clans = new Dictionary<string, int>();     // wins of clans
        public Dictionary<string, string> maps = new Dictionary<string, string>(); // map -> its last winner
        public int metanr = -1;                                                    // the online world-map number
    }

    static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

    public Score[] scoreList;   // null until loaded

    public static string FilePath => Path.Combine(Path.GetDirectoryName(PlayerPrefs.FilePath) ?? "", "dreamlo.json");

    public static dreamloLeaderBoard GetSceneDreamloLeaderboard()
    {
        GameObject go = GameObject.Find("dreamloPrefab");
        if (go == null) { Debug.LogError("Could not find dreamloPrefab in the scene."); return null; }
        return go.GetComponent<dreamloLeaderBoard>();
    }

    static Table Load() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Table>(File.ReadAllText(FilePath), json) : new Table();
    static void Save(Table t)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
        File.WriteAllText(FilePath, JsonSerializer.Serialize(t, json));
    }

    /// <summary>mode 1: a win on map for the player (or the player's clan); mode 2: the player's clan with its wins.
    /// Then scoreList holds the best max entries of that board, highest first.</summary>
    public void LoadScores(int max, string map, int mode)
    {
        var t = Load();
        var board = t.clans;
        if (mode == 1)
        {
            bool clan = Main.myclanid != 0 && !string.IsNullOrEmpty(Main.myclanname);
            string who = clan ? Main.myclanname : (string.IsNullOrEmpty(Main.playername) ? "player123" : Main.playername);
            if (!clan) board = t.players;
            board[who] = board.GetValueOrDefault(who) + 1;
            if (!string.IsNullOrEmpty(map)) t.maps[map] = who;
        }
        else if (mode == 2 && !string.IsNullOrEmpty(Main.myclanname))
            t.clans[Main.myclanname] = Math.Max(t.clans.GetValueOrDefault(Main.myclanname), Main.myclanwins);
        Save(t);
        scoreList = board.OrderByDescending(e => e.Value).ThenBy(e => e.Key, StringComparer.Ordinal).Take(max)
                         .Select(e => new Score { playerName = e.Key, score = e.Value }).ToArray();
    }

    /// <summary>Reads the stored world-map number into WorldMap.metanr, or stores the current one when none is.</summary>
    public void LoadOrSetMetaInfo()
    {
        var t = Load();
        if (t.metanr != -1) WorldMap.metanr = t.metanr;
        else if (WorldMap.metanr != -1) { t.metanr = WorldMap.metanr; Save(t); }
    }
}
