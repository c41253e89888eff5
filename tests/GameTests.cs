using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Clock, bots, win/lose, save/resume, info and chat, on saved 12x12 offline boards of land 0 (Coridor)
// resumed from the menu; the player is colour 3, bots take colours 17 and 16, others are free colours.
public class GameTests
{
    const int N = 12;
    const string Jackal = "Anna the Jackal", Vun = "Vun Rockhead"; // the bots on 17 and 16 (seeded by the map name)

    /// <summary>
    /// w bytes per cell at index (x*N+y)*w, low byte first when w is 2, so 300 becomes 44 then 1; a
    /// value too big for w bytes loses its high bits.
    /// </summary>
    static string A(Func<int, int, int> f, int w = 1)
    {
        var b = new byte[N * N * w];
        for (int x = 0; x < N; x++)
            for (int y = 0; y < N; y++) { int v = f(x, y), i = (x * N + y) * w; b[i] = (byte)v; if (w == 2) b[i + 1] = (byte)(v >> 8); }
        return Convert.ToBase64String(b);
    }

    // A cell function: value v at (x,y) for each triple, d elsewhere.
    static Func<int, int, int> At(Func<int, int, int> d, params int[] xyv) => (x, y) =>
    {
        // Triples are x, y, value, and the first one on the cell wins: At(0, 2, 2, 2, 8, 10, 1)
        // gives 2 at 2,2, 1 at 8,10 and 0 elsewhere.
        for (int i = 0; i < xyv.Length; i += 3) if (xyv[i] == x && xyv[i + 1] == y) return xyv[i + 2];
        return d(x, y);
    };
    static Func<int, int, int> At(int d, params int[] xyv) => At((x, y) => d, xyv);

    static Host Game(Func<int, int, int> id, Func<int, int, int> sols, Func<int, int, int> build = null, Func<int, int, int> def = null,
        Func<int, int, int> noord = null, Dictionary<string, object> more = null)
    {
        var p = new Dictionary<string, object>
        {
            ["myid"] = 1234567, ["playername"] = "Tester", ["hasseenhelp"] = "true", ["olmapname"] = "Coridor", ["olumode"] = 3,
            ["olcred"] = 750, ["olbosiz"] = N, ["olgamestep"] = 100, ["oldifficulty"] = 0, ["olfocx"] = -1, ["olfocy"] = 0,
            ["olid"] = A(id), ["olnosols"] = A(sols), ["olbuild"] = A(build ?? At(0)), ["oldef"] = A(def ?? At(0)), ["olnoord"] = A(noord ?? At(0)),
        };
        // Entries of more are written last, so they add keys such as olgold2 and olbot17 or
        // replace a default of the same key.
        foreach (var kv in more ?? new()) p[kv.Key] = kv.Value;
        var h = new Host();
        h.WritePrefs(p);
        h.Start();
        return h;
    }

    static int[] Saved(Host h, string key, int w = 1)
    {
        var b = Convert.FromBase64String(h.Prefs()[key]);
        // One byte per cell, or two joined low byte first, so 255 and 255 give 65535.
        return Enumerable.Range(0, b.Length / w).Select(i => w == 1 ? b[i] : b[2 * i] | b[2 * i + 1] << 8).ToArray();
    }

    static int I(int x, int y) => x * N + y;
    /// <summary>
    /// Counts non-overlapping literal matches; escaping keeps brackets and dots from being read as
    /// a pattern.
    /// </summary>
    static int Count(string s, string what) => Regex.Matches(s, Regex.Escape(what)).Count;

    // Player on columns 0..8 (1 soldier a cell, 40 on 8,10 in view), free colour 5 with one cell at 11,10.
    static readonly Func<int, int, int> Land = At((x, y) => x < 9 ? 3 : 0, 11, 10, 5), Sols = At((x, y) => x < 9 ? 1 : 0, 8, 10, 40, 11, 10, 1);
    /// <summary>
    /// Moves from the 40 on 8,10 to 8,9; the source then shows 30, so 10 march.
    /// </summary>
    static readonly string[] MoveTen = { "press resume", "wait 2", "tapcell 8 10", "tapcell 8 9" };

    [Fact]
    public void GameStepPaysIncomeProducesAdvancesClockAndLiftsFogNearTheEnd()
    {
        // A mine at 2,2 with 2 workers and 1000 gold, the player's castle at 8,10 with 5 orders,
        // and the free colour's castle at 11,10 with defence 5.
        var h = Game(Land, Sols, At(0, 2, 2, 2, 8, 10, 1, 11, 10, 1), At(0, 11, 10, 5), At(0, 2, 2, 2, 8, 10, 5),
            new() { ["olgold2"] = A(At(0, 2, 2, 1000), 2) });
        var s = h.Send("press resume", "wait 2");
        Assert.Contains("] time\n", s);
        Assert.Contains("Gold: 750 prod: 4\n", s);
        Assert.Contains("] 40(5)\n", s);
        Assert.Equal(1, Count(s, "casttexture")); // the enemy castle at 11,10 is under fog
        s = h.Send("wait 16");
        Assert.Contains("]  Day 2  2:00 [moon]", s); // step 101: hour 50
        Assert.Contains("Gold: 756 prod: 6\n", s); // 4 + the mine's 2 workers
        Assert.Contains("] 43(2)\n", s); // the castle turned 3 orders into soldiers
        Assert.Equal(2, Count(s, "casttexture")); // one enemy land left (< bosiz/2): the fog is lifted
        h.Send("pause");
        // The mine's gold fell by the 2 that production rose by: 1000 - 2 = 998, read as two
        // bytes.
        Assert.Equal(998, Saved(h, "olgold2", 2)[I(2, 2)]);
        Assert.Equal("101", h.Prefs()["olgamestep"]);
        h.Quit();
    }

    [Fact]
    public void BotsGiveUpGetProvokedMoveTheirCampAndBuildAndFreeColoursBuildCastles()
    {
        // Player columns 0..5, bot 17 columns 6..8 (saved: 400 gold, camp on 0,0 which it lost), mountains on 9,
        // free colour 5 on 10..11.
        var h = Game((x, y) => x < 6 ? 3 : x < 9 ? 17 : x < 10 ? 2 : 5, At((x, y) => x == 9 ? 0 : 5, 5, 6, 40),
            more: new() { ["olbot17"] = Convert.ToBase64String(new byte[] { 40, 0, 0, 0, 0, 50, 0, 0, 0, 0 }) });
        var s = h.Send("press resume", "wait 2", "tapcell 5 6", "tapcell 6 6");
        Assert.Contains("Your soldiers are on their way.", s);
        h.Send("pause");
        var bot = Convert.FromBase64String(h.Prefs()["olbot17"]);
        Assert.Equal(new byte[] { 40, 0, 4 }, bot.Take(3).ToArray()); // attacked: provokecount 0 + 4 + difficulty
        s = h.Send("press resume", "wait 40", "press chat");
        Assert.Contains(Vun + ": I am defeated...", s); // bot 16 has no land
        Assert.Matches(Jackal + ": .*(mov|Retreat|camp|Refocus|maneuvers|retreat)", s);
        h.Send("pause");
        int[] id = Saved(h, "olid"), b = Saved(h, "olbuild"), no = Saved(h, "olnoord"), def = Saved(h, "oldef"), sols = Saved(h, "olnosols");
        var all = Enumerable.Range(0, N * N);
        Assert.Contains(all, i => id[i] == 17 && b[i] == 6 && no[i] == 17); // the new camp
        Assert.Contains(all, i => id[i] == 17 && b[i] == 1 && def[i] > 0); // a bot castle
        Assert.Contains(all, i => id[i] == 5 && b[i] == 1); // DoAI: the free colour's castle
        Assert.DoesNotContain(all, i => id[i] == 2 && (b[i] != 0 || sols[i] != 0)); // nothing on the mountains
        // 24 is the free colour's two columns of 12 cells, each saved with 5 soldiers.
        Assert.True(all.Where(i => id[i] == 5).Sum(i => sols[i]) >= 24 * 5); // its marches land on its own cells
        h.Quit();
    }

    [Fact]
    public void TakingTheLastEnemyLandWinsStoresStarsUnlocksTheNextLandAndOffersTheFullVersion()
    {
        // The player's castle at 8,9 keeps the free colour from building on 9,10.
        var h = Game(At((x, y) => x < 9 ? 3 : 0, 9, 10, 5), At((x, y) => x < 9 ? 1 : 0, 8, 10, 40, 9, 10, 1), At(0, 8, 9, 1));
        // Marches the 40 from 8,10 onto the free colour's last cell, 9,10; the loot amount is read
        // from the pop-up to check the gold.
        var s = h.Send("press resume", "wait 2", "tapcell 8 10", "tapcell 9 10", "wait 5.5");
        var loot = Regex.Match(s, @"\] \+ (\d+)\n");
        Assert.True(loot.Success, s); // the loot pop-up with its coin
        Assert.Contains("] munt\n", s);
        Assert.Contains("Gold: " + (750 + int.Parse(loot.Groups[1].Value)) + " ", s);
        s = h.Send("wait 10");
        Assert.Contains("You conquered Coridor\\nat difficultyeasy!", s);
        Assert.Contains("] stars1\n", s);
        Assert.Contains("Your rank is: Soldier", s);
        Assert.Contains("You defeated:\\n" + Vun + "\\n" + Jackal, s);
        var p = h.Prefs();
        Assert.Equal(1, Convert.FromBase64String(p["oldidconquer2"])[24]); // world 1, land 0: one star
        Assert.Equal(1, Convert.FromBase64String(p["faam2"])[25]); // land 1 unlocked
        Assert.Equal("1", p["gameswon3"]);
        // After the win the saved gold is 500, not 750 plus the loot.
        Assert.Equal("500", p["olcred"]);
        s = h.Send("press Close");
        Assert.Contains("Full version gives access to all worlds.", s);
        Assert.Contains("buy full\\nversion", s);
        h.Quit();
    }

    [Fact]
    public void LosingTheLastLandToABotShowsGameOver()
    {
        // The player's only cell 6,6 (no soldiers) between four cells of bot 17 with 100 each, sea elsewhere.
        var n = new[] { 5, 6, 17, 7, 6, 17, 6, 5, 17, 6, 7, 17 };
        // Soldiers reuse the triples with every colour 17 (each third value) replaced by 100; the
        // player's cell 6,6 is added to the ids only, so it starts empty.
        var h = Game(At(0, n.Append(6).Append(6).Append(3).ToArray()), At(0, n.Select((v, i) => i % 3 == 2 ? 100 : v).ToArray()));
        var s = h.Send("press resume", "wait 61");
        Assert.Contains("label [0,640 1920x305] GAME OVER", s);
        Assert.Contains("] playbuttex\n", h.Send("press Close"));
        h.Quit();
    }

    [Fact]
    public void ExitRetractsMarchersAndSavesTheBoardResumeContinuesItRestartAsksFirst()
    {
        var h = Game(Land, Sols);
        var s = h.Send(MoveTen);
        Assert.Contains("] 30\n", s);
        s = h.Send("press exit");
        Assert.Contains("resume\\nCoridor", s);
        int[] sols = Saved(h, "olnosols"), movon = Saved(h, "olmovon");
        // Exiting puts the 10 marchers back: 8,10 is saved with 40 soldiers and 10 in olmovon,
        // while 8,9 keeps its 1.
        Assert.Equal((40, 1, 10), (sols[I(8, 10)], sols[I(8, 9)], movon[I(8, 10)]));
        h.Quit();
        h.Start();
        s = h.Send("press resume", "wait 2");
        Assert.Contains("270x270] 40\n", s);
        Assert.Contains("Gold: 750 ", s);
        s = h.Send("press exit", "press restart");
        Assert.Contains("Restart map\\nAre you sure?", s);
        Assert.Contains("resume\\nCoridor", h.Send("press no"));
        // Only yes restarts: no returns to the resume menu, and yes shows the play button with no
        // resume entry.
        s = h.Send("press restart", "press yes");
        Assert.Contains("] playbuttex\n", s);
        Assert.DoesNotContain("resume", s);
        h.Quit();
    }

    [Fact]
    public void PauseRetractsMarchersAndSavesBoardBotsAndGoldAbove255()
    {
        var h = Game(At((x, y) => x < 9 ? 3 : x > 9 ? 17 : 0), At((x, y) => x == 9 ? 0 : 1, 8, 10, 40),
            At(0, 2, 2, 2, 3, 3, 2), more: new() { ["olgold2"] = A(At(0, 2, 2, 300, 3, 3, 65535, 4, 4, 256), 2) });
        Assert.Contains("] 30\n", h.Send(MoveTen));
        Assert.Contains("resume\\nCoridor", h.Send("pause"));
        int[] sols = Saved(h, "olnosols"), movon = Saved(h, "olmovon"), gold = Saved(h, "olgold2", 2);
        Assert.Equal((40, 1, 10), (sols[I(8, 10)], sols[I(8, 9)], movon[I(8, 10)]));
        // Gold above one byte survives the pause: 65535 and 256 need the high byte, and no other
        // cell gains gold.
        Assert.Equal(new[] { 300, 65535, 256 }, new[] { gold[I(2, 2)], gold[I(3, 3)], gold[I(4, 4)] });
        Assert.Equal(N * N - 3, gold.Count(g => g == 0));
        var bot = Convert.FromBase64String(h.Prefs()["olbot17"]);
        Assert.Equal(25, bot[0]); // 250 gold in tens
        Assert.Equal(17, Saved(h, "olid")[I(bot[3], bot[4])]); // its camp
        h.Quit();
    }

    [Fact]
    public void InfoListsPlayersForceAndBotResourcesChatCutsAt100KeepsFiveLinesPrivateMessageArrives()
    {
        var h = Game(Land, Sols);
        var s = h.Send("press resume", "wait 2", "press info");
        // 147 is the player's force: columns 0..8 hold 108 cells of 1 soldier, one of them with 40
        // instead, so 107 + 40.
        foreach (var t in new[] { "Map: Coridor\n", "Status: offline\n", "Difficulty: easy\n", "] Tester(Sol.)\n", "] " + Jackal + "\n", "] " + Vun + "\n",
            "Estimated battleforce: 147 soldiers.\n" })
            Assert.Contains(t, s);
        Assert.Equal(2, Count(s, "Estimated battleforce: 0 soldiers. Resources: 250\n"));
        Assert.Contains("Private message to: Tester(Sol.)", h.Send("press send msg"));
        s = h.Send("tap 700 1000", "type hello", "press send");
        Assert.Contains("] hello<color=red>(private msg)</color> [red]", s);
        s = h.Send("press chat", "press Chat", "type " + new string('x', 120), "press send");
        Assert.Contains("<color=red>private</color>Tester(Sol.): hello\n", s);
        // The 120 typed x's are cut so the line holds 100 characters after the name: Chat and 96
        // x's.
        Assert.Contains("] Tester(Sol.): Chat" + new string('x', 96) + "\n", s);
        // Sends a1 to a5 in turn; after these five lines the long line is gone, so the chat keeps
        // five.
        s = h.Send(Enumerable.Range(1, 5).SelectMany(i => new[] { "type a" + i, "press send" }).Append("wait 1").ToArray());
        Assert.Equal(5, Count(s, "] Tester(Sol.): a"));
        Assert.DoesNotContain("Chatxx", s);
        h.Quit();
    }
}
