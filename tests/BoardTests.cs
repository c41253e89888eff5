/*
 * Each test writes a saved offline board into the host's prefs, resumes it from the menu, drives
 * the game with taps, drags, presses and waits, and checks the last screen's text and the layers
 * the game saves on exit. Go encodes every layer in base64, one byte per cell at index x*N+y (gold
 * as two bytes, low byte first), and confirms the resume by the gold label. S cuts the host's
 * output down to its last screen, and T builds a tap command for a cell. Saved exits and quits the
 * host before reading the prefs, so each test calls it last.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

// Jobs 4-8 on a crafted saved offline game: a 12x12 sea, the player is colour 3, enemies colour 4
// (every enemy cell built, so the free colours' AI leaves them be), the view centred on cell 6,6.
public class BoardTests
{
    const int N = 12;
    Host h = new Host();

    /// <summary>
    /// Packs one cell in the order Go reads it: c[2..6] feed the id, nosols, build, def and noord
    /// layers, and c[7] feeds the two-byte gold; the named parameter lets a test skip to g, as C(7,
    /// 6, 3, 0, 2, g: 3) does.
    /// </summary>
    static int[] C(int x, int y, int id, int s = 0, int b = 0, int d = 0, int o = 0, int g = 0) => new[] { x, y, id, s, b, d, o, g };

    // Writes the save and presses "resume Testland".
    void Go(int cred, int[][] cells, int movesiz = 2)
    {
        var p = new Dictionary<string, object> { ["wasoffline"] = 1, ["gameswon3"] = 1, ["olmapname"] = "Testland", ["olbosiz"] = N, ["olumode"] = 3,
            ["olcred"] = cred, ["olfocx"] = 6, ["olfocy"] = 6, ["olgamestep"] = 72, ["oldifficulty"] = 0, ["olmovon"] = Convert.ToBase64String(new byte[N * N]), ["movesiz"] = movesiz, ["ordersiz"] = 1 };
        string[] keys = { "id", "nosols", "build", "def", "noord" };
        for (int k = 0; k < 5; k++)
        {
            var a = new byte[N * N];
            // A later cell with the same x,y overwrites an earlier one, and the byte cast keeps
            // only the low 8 bits of a value.
            foreach (var c in cells) a[c[0] * N + c[1]] = (byte)c[2 + k];
            p["ol" + keys[k]] = Convert.ToBase64String(a);
        }
        var gold = new byte[N * N * 2];
        // Low byte first: gold 500 is stored as 244 then 1, which at("gold2", x, y) reads back as
        // 244 + 256 * 1.
        foreach (var c in cells) { gold[(c[0] * N + c[1]) * 2] = (byte)c[7]; gold[(c[0] * N + c[1]) * 2 + 1] = (byte)(c[7] >> 8); }
        p["olgold2"] = Convert.ToBase64String(gold);
        h.WritePrefs(p);
        h.Start();
        // Resuming must show the saved gold with production 4, so a bad save fails here before the
        // test's own steps.
        Assert.Contains("Gold: " + cred + " prod: 4", S("press resume", "wait 1"));
    }

    // The last screen after the commands.
    string S(params string[] cmds) { var o = h.Send(cmds); return o.Substring(o.LastIndexOf("--- screen ---")); }

    static string T(int x, int y) => "tapcell " + x + " " + y;

    // The soldier count label of a cell in the view.
    static string L(int x, int y, object t) => "label [" + (960 + 320 * (x - 6)) + "," + (270 - 320 * (y - 6)) + " 270x270] " + t + "\n";

    // Exits (the game saves the board) and reads a saved layer at x,y ("gold" is the cell's gold).
    Func<string, int, int, int> Saved()
    {
        // Exiting makes the game write the board to the prefs; Quit then ends the host, so no
        // command may follow.
        h.Send("press exit");
        h.Quit();
        var p = h.Prefs();
        // The lookup reads the prefs captured at this point. "cred" ignores x and y, "gold2" joins
        // two bytes low first, and any other key reads one byte of layer "ol" + k at x*N+y.
        return (k, x, y) =>
        {
            if (k == "cred") return int.Parse(p["olcred"]);
            var a = Convert.FromBase64String(p["ol" + k]);
            return k == "gold2" ? a[(x * N + y) * 2] + 256 * a[(x * N + y) * 2 + 1] : a[x * N + y];
        };
    }

    // Taps the n-th "?" button of a menu screen.
    static string Help(string screen, int n)
    {
        // Matches the buttons labelled exactly "?" in screen order and takes the n-th, counting
        // from 0; an n past the last match throws.
        var m = Regex.Matches(screen, @"button \[(\d+),(\d+) (\d+)x(\d+)\] \?\n")[n].Groups;
        // Taps the button's centre: a button [100,200 80x60] gives tap 140 230.
        return "tap " + (int.Parse(m[1].Value) + int.Parse(m[3].Value) / 2) + " " + (int.Parse(m[2].Value) + int.Parse(m[4].Value) / 2);
    }

    [Fact]
    public void TroopsMarchReinforceAndFollowADraggedPathOfArrows()
    {
        Go(750, new[] { C(6, 6, 3, 40, 1), C(5, 6, 3, 5), C(4, 6, 3) });  // a castle keeps its arrow when selected
        // Tapping 6,6 and then 5,6 sends part of the 40 soldiers. With movesiz 2 the label of 6,6
        // drops to 30, so 10 march, and 5,6 shows its 5 until they arrive.
        var s = S(T(6, 6), T(5, 6));
        Assert.Contains(L(6, 6, 30), s);
        Assert.Contains(L(5, 6, 5), s);
        Assert.Contains("Your soldiers are on their way.", s);
        // Five seconds later the 10 have joined the 5 there: 15.
        Assert.Contains(L(5, 6, 15), S("wait 5"));
        // Held on 6,6 it is selected (Main.beginhold), then the drag lays arrows 6,6 -> 5,6 -> 4,6.
        s = S("dragcells 6 6 5 6 4 6");
        // A view label or texture sits at 960 + 320*(x-6), 270 - 320*(y-6), so 960,270 is cell 6,6
        // and 640,270 is cell 5,6; both cells empty onto the path at once.
        Assert.Contains("texture [960,270 270x270] pijl4\n", s);
        Assert.Contains("texture [640,270 270x270] pijl4\n", s);
        Assert.Contains(L(6, 6, 0), s);
        Assert.Contains(L(5, 6, 0), s);
        s = S("wait 11");
        // 4,6 started empty and now holds 30 from 6,6 plus 15 from 5,6, which makes 45; 5,6 stays
        // empty while its arrow remains.
        Assert.Contains(L(4, 6, 45), s);
        Assert.Contains(L(5, 6, 0), s);
        Assert.Contains("] move 20\n", S(T(6, 6), "press move 10"));
        // With 6,6 still selected, del arrow removes only that cell's arrow; del --> then clears
        // the one left on 5,6.
        s = S("press del arrow");
        Assert.DoesNotContain("texture [960,270 270x270] pijl4\n", s);
        Assert.Contains("texture [640,270 270x270] pijl4\n", s);
        Assert.DoesNotContain("pijl", S("press del -->"));
    }

    [Fact]
    public void BattleBreaksTheDefenceThenTheGarrisonCapturesWithLootOrLoses()
    {
        // 40 against a wall of defence 20 with 7 soldiers; 10 against a wall of defence 30.
        Go(750, new[] { C(6, 6, 3, 40), C(5, 6, 3, 5), C(5, 5, 3, 10), C(7, 6, 4, 7, 3, 20), C(6, 5, 4, 0, 3, 30) }, 4);
        Assert.Contains("Gold: 754", S("wait 17"));  // the first game step: +4, and the player holds 3 lands
        // 6,6 attacks the wall at 7,6 and 5,5 the wall at 6,5. With movesiz 4, 6,6 is later saved
        // with 0. 40 - 20 defence - 7 soldiers leaves 13 holding 7,6, while 10 against defence 30
        // only lower it to 20.
        var s = S(T(6, 6), T(7, 6), T(5, 5), T(6, 5), "wait 6");
        Assert.Contains(L(7, 6, 13), s);
        Assert.Contains("Building destroyed!\\n<color=yellow>Gold+120</color>", s);  // 20 + 400 / (3 + 1)
        // 754 + 120 loot = 874, the same gold that is saved as cred.
        Assert.Contains("Gold: 874", s);
        var at = Saved();
        Assert.Equal(new[] { 3, 13, 0, 0 }, new[] { at("id", 7, 6), at("nosols", 7, 6), at("build", 7, 6), at("def", 7, 6) });
        Assert.Equal(new[] { 4, 0, 3, 20 }, new[] { at("id", 6, 5), at("nosols", 6, 5), at("build", 6, 5), at("def", 6, 5) });
        Assert.Equal(new[] { 0, 0, 874 }, new[] { at("nosols", 6, 6), at("nosols", 5, 5), at("cred", 0, 0) });
    }

    [Fact]
    public void TappingOwnLandTwiceOpensTheBuildMenuAndBuildsACastle()
    {
        Go(750, new[] { C(6, 6, 3, 10), C(5, 6, 3) });
        var s = S(T(5, 6), T(5, 6));
        Assert.Contains("Build what?\\nGold: 750", s);
        foreach (var b in new[] { "castle $150", "wall $100", "shipyard $260", "dragon den $180" }) Assert.Contains("] " + b + "\n", s);
        s = S("press castle");
        // 750 - 150 for the castle; the save shows build 1 and defence 5 on 5,6.
        Assert.Contains("Gold: 600", s);
        Assert.Contains("casttexture", s);
        var at = Saved();
        Assert.Equal(new[] { 1, 5, 600 }, new[] { at("build", 5, 6), at("def", 5, 6), at("cred", 0, 0) });
    }

    [Fact]
    public void WallShipyardDenAndSellingSoldiersCostTheirPricesAndAreExplained()
    {
        Go(750, new[] { C(6, 6, 3, 10), C(5, 6, 3), C(6, 5, 3), C(4, 6, 3) });
        // Prices taken one after another from 750: the wall's 100 leaves 650, the shipyard's 260
        // leaves 390, the den's 180 leaves 210.
        var s = S(T(5, 6), T(5, 6), "press wall");
        Assert.Contains("Gold: 650", s);
        Assert.Contains("Gold: 390", S(T(6, 5), T(6, 5), "press shipyard"));
        Assert.Contains("Gold: 210", S(T(4, 6), T(4, 6), "press dragon den"));
        // The menu of 6,6 offers its 10 soldiers at 2 gold each, +20, which brings 210 to 230; its
        // first and fifth "?" buttons open the castle and selling help.
        s = S(T(6, 6), T(6, 6));
        Assert.Contains("] Sell soldiers +$20\n", s);
        Assert.Contains("A castle trains soldiers", S(Help(s, 0)));
        Assert.Contains("2 gold/soldier", S(Help(s, 4)));
        Assert.Contains("Gold: 230", S("press Sell"));
        var at = Saved();
        Assert.Equal(new[] { 3, 20, 5, 8, 0, 230 }, new[] { at("build", 5, 6), at("def", 5, 6), at("build", 6, 5), at("build", 4, 6), at("nosols", 6, 6), at("cred", 0, 0) });
    }

    [Fact]
    public void BuildRefusalsLeaveGoldAndLandAsTheyWere()
    {
        // 4,5 is inland (trees at 3,5 and 4,4); 6,6 has soldiers; 260 gold.
        Go(260, new[] { C(6, 6, 3, 10), C(5, 6, 3), C(4, 6, 3), C(5, 5, 3), C(4, 5, 3), C(7, 6, 3), C(3, 5, 1), C(4, 4, 1) });
        S(T(6, 6), T(6, 6));
        Assert.Contains("Land must be empty.(Move your soldiers)", S("press shipyard"));
        Assert.Contains("Land must be empty(move soldiers)", S("press dragon den"));
        // 4,5 has no water beside it, so the shipyard is refused there, but the castle is built:
        // 260 - 150 = 110.
        S("press Close", T(4, 5), T(4, 5));
        Assert.Contains("Must be next to water.", S("press shipyard"));
        Assert.Contains("Gold: 110", S("press castle"));
        // At 7,6 with 110 gold, the shipyard (260) and the den (180) are refused with their
        // prices, and the wall (100) is built, leaving 10, too little for anything at 5,6.
        S(T(7, 6), T(7, 6));
        Assert.Contains("Cost: 260", S("press shipyard"));
        Assert.Contains("cost 180", S("press dragon den"));
        Assert.Contains("Gold: 10", S("press wall"));
        S(T(5, 6), T(5, 6));
        Assert.Contains("Not enough gold: a castle costs 150.", S("press castle"));
        Assert.Contains("Not enough gold: a wall costs 100.", S("press wall"));
        S("press Close");
        var at = Saved();
        Assert.Equal(new[] { 0, 10, 1, 3, 0, 10 }, new[] { at("build", 6, 6), at("nosols", 6, 6), at("build", 4, 5), at("build", 7, 6), at("build", 5, 6), at("cred", 0, 0) });
    }

    [Fact]
    public void OrdersBecomeSoldiersEachStepAndAnEmptyMineCloses()
    {
        Go(750, new[] { C(6, 6, 3, 10), C(5, 6, 3, 0, 1), C(7, 6, 3, 0, 2, g: 3), C(0, 0, 4, 0, 3) });  // an enemy keeps the game going
        // Tapping the castle 5,6 twice orders 5 soldiers, shown as 0(5), for 5 gold: 750 - 5 =
        // 745.
        var s = S(T(5, 6), T(5, 6));
        Assert.Contains(L(5, 6, "0(5)"), s);
        Assert.Contains("Gold: 745", s);
        // The first tap on the mine 7,6 reports its 3 gold. The second adds 5 workers at 12 each
        // (745 - 60 = 685), and production rises from 4 to 9.
        Assert.Contains("3 gold left.\\nTap again to add workers", S(T(7, 6)));
        s = S(T(7, 6));
        Assert.Contains("5 worker(s) added.\\nProd=9\\nGold left: 3", s);
        Assert.Contains("Gold: 685 prod: 9", s);
        s = S("wait 16");  // the first game step, 16 s after the resume: 3 soldiers, +4 and 5 from the mine
        // 3 of the 5 orders have become soldiers and 2 remain; 685 + 4 + 5 = 694.
        Assert.Contains(L(5, 6, "3(2)"), s);
        Assert.Contains("Gold: 694 prod: 9", s);
        s = S("wait 16");
        // The last 2 orders join, 3 + 2 = 5. The mine is gone with its workers, and only the base
        // 4 is paid: 694 + 4 = 698.
        Assert.Contains(L(5, 6, 5), s);
        Assert.Contains("Goldmine empty!", s);
        Assert.Contains("Gold: 698 prod: 4", s);
        Assert.DoesNotContain("goldminetexture", s);
        Assert.Contains(L(5, 6, "5(10)"), S(T(5, 6), "press train 5", T(5, 6)));
        var at = Saved();
        Assert.Equal(new[] { 0, 0, 0, 5, 10 }, new[] { at("build", 7, 6), at("noord", 7, 6), at("gold2", 7, 6), at("nosols", 5, 6), at("noord", 5, 6) });
    }

    [Fact]
    public void OrdersArePricedAndCappedByGoldOrderSizeAndMineWorkers()
    {
        // Den 35 (one a tap), mini dragon tower 25, shipyard 13, mine 12 with at most 30 workers.
        Go(110, new[] { C(6, 6, 3, 10), C(5, 6, 3, 0, 8), C(7, 6, 3, 0, 9), C(6, 5, 3, 0, 5), C(5, 5, 3, 0, 2, 0, 30, 500), C(4, 6, 3, 0, 2, g: 500) });
        // 110 gold buys one den order of 35, leaving 75; three tower orders of 25 then spend the
        // rest.
        Assert.Contains("Gold: 75 prod", S(T(5, 6), T(5, 6)));
        Assert.Contains("Gold: 0 prod", S(T(7, 6), T(7, 6)));
        // With 0 gold the shipyard takes no order, the mine at 5,5 already has its cap of 30
        // workers, and the mine at 4,6 only shows its price of 12.
        S(T(6, 5), T(6, 5));
        Assert.Contains("500 gold left.", S(T(5, 5)));
        Assert.Contains("max: 30 workers", S(T(5, 5)));
        Assert.Contains("cost: 12", S(T(4, 6), T(4, 6)));
        var at = Saved();
        Assert.Equal(new[] { 1, 3, 0, 30, 0, 0 }, new[] { at("noord", 5, 6), at("noord", 7, 6), at("noord", 6, 5), at("noord", 5, 5), at("noord", 4, 6), at("cred", 0, 0) });
    }

    [Fact]
    public void SeaMineTreeAndMountainMenusBuildAndClear()
    {
        Go(750, new[] { C(6, 6, 3, 10), C(6, 5, 0, 4, 3), C(5, 6, 1), C(7, 6, 2) });
        Assert.Contains("Select, then drag to move ships.", S(T(6, 5)));
        Assert.Contains("] sea mine $130\n", S(T(6, 5)));
        // Costs from 750: the sea mine's 130 leaves 620, cutting the tree (80) leaves 540,
        // destroying the mountain (250) leaves 290. Both cleared cells are saved as the player's.
        Assert.Contains("Gold: 620", S("press sea mine"));
        Assert.Contains("Tree\\n(click to cut down)", S(T(5, 6)));
        Assert.Contains("Tree build menu\\nGold: 620", S(T(5, 6)));
        Assert.Contains("Gold: 540", S("press cut tree"));
        Assert.Contains("Mountain build menu\\nGold: 540", S(T(7, 6), T(7, 6)));
        Assert.Contains("Gold: 290", S("press Destroy mountain", "wait 1"));
        var at = Saved();
        Assert.Equal(new[] { 5, 3, 4, 3, 3, 290 }, new[] { at("def", 6, 5), at("build", 6, 5), at("nosols", 6, 5), at("id", 5, 6), at("id", 7, 6), at("cred", 0, 0) });
    }

    [Fact]
    public void SeaTreeAndMountainRefusals()
    {
        // The tree at 4,5 is in sight but not next to own land or ships; the sea at 7,5 is own but empty.
        Go(100, new[] { C(6, 6, 3, 10), C(6, 5, 0, 4, 3), C(7, 5, 0, 0, 3), C(4, 5, 1), C(5, 6, 2) });
        // The tree at 4,5 is refused for where it lies; the mountain (250) and the sea mine (130)
        // are refused for the 100 gold, and the empty own sea at 7,5 for lacking ships.
        S(T(4, 5), T(4, 5));
        Assert.Contains("Must be next to your land or next to your ships.", S("press cut tree"));
        S("press Close", T(5, 6), T(5, 6));
        Assert.Contains("Cost: 250 gold.", S("press Destroy mountain"));
        S("press Close", T(6, 5), T(6, 5));
        Assert.Contains("Cost: 130", S("press sea mine"));
        Assert.Contains("Select a sea where you have nonmoving ships.", S(T(7, 5), T(7, 5), "press sea mine"));
        var at = Saved();
        Assert.Equal(new[] { 1, 2, 0, 0, 100 }, new[] { at("id", 4, 5), at("id", 5, 6), at("def", 6, 5), at("def", 7, 5), at("cred", 0, 0) });
    }

    [Fact]
    public void ShipsSailDragonsFlyAndMiniDragonsBombWithinRange()
    {
        Go(750, new[] { C(6, 6, 3, 10), C(6, 5, 3, 3, 5), C(7, 5, 0, 2, 3), C(7, 4, 3, 1), C(4, 6, 3, 2, 8), C(3, 6, 3, 2, 9),
            C(5, 4, 4, 3, 3, 5), C(3, 5, 4, 0, 1, 5), C(5, 5, 4, 8, 3, 20), C(5, 6, 3, 1), C(4, 5, 3, 1) });
        // The den at 4,6 cannot send dragons to the sea at 6,4 or to the enemy castle at 3,5; the
        // third pair of taps sends them to the enemy wall at 5,4.
        Assert.Contains("Dragon can not land there.", S(T(4, 6), T(6, 4)));
        Assert.Contains("A dragon can not land on a shipyard, dragons den or castle.", S(T(4, 6), T(3, 5)));
        S(T(4, 6), T(5, 4));
        Assert.Contains("Minidragons have range 4", S(T(3, 6), T(7, 4)));
        // The taps pair up as sender then target: 5,6 and 4,5 march on 5,5, the tower at 3,6 bombs
        // 5,5, the shipyard 6,5 sends ships to the sea at 6,4, and the ships at 7,5 land on 7,4.
        S(T(5, 6), T(5, 5), T(4, 5), T(5, 5), T(3, 6), T(5, 5), T(6, 5), T(6, 4), T(7, 5), T(7, 4), "wait 6");
        var at = Saved();
        // 2 dragons strike as 10: defence 5 then 3 soldiers; 2 remain and take the wall's cell.
        Assert.Equal(new[] { 3, 2, 0, 0 }, new[] { at("id", 5, 4), at("nosols", 5, 4), at("build", 5, 4), at("nosols", 4, 6) });
        // The mini dragon halves the defence and the soldiers, once, and wipes out the two soldiers marching there.
        Assert.Equal(new[] { 4, 10, 4, 1, 0, 0 }, new[] { at("id", 5, 5), at("def", 5, 5), at("nosols", 5, 5), at("nosols", 3, 6), at("nosols", 5, 6), at("nosols", 4, 5) });
        // 3 ships from the shipyard take the sea; 2 ships from own sea land as 10 soldiers.
        Assert.Equal(new[] { 0, 3, 3, 0, 11, 0 }, new[] { at("id", 6, 4), at("build", 6, 4), at("nosols", 6, 4), at("nosols", 6, 5), at("nosols", 7, 4), at("nosols", 7, 5) });
    }
}
