/*
 * Checks the world map, land unlocking, stars and their reset, the purchase checks, the failing
 * store, clans, the separate offline and online saves, and the outside links, each time by
 * starting the host on prepared prefs. B64 builds sparse byte tables, Unlock builds the land
 * unlock table, and OlSave builds a finished offline save. Open starts the host and clears the >>
 * button. Btn, NoBtn and Count match lines of the printed screen. Some tests quit and start the
 * same Host again, so the second process reads what the first one saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Jobs 13, 17, 19, 20, 21: world map, clans (offline part), offline/online saves, buying, share and links.
public class WorldTests
{
    const int Myid = 1234567;
    static readonly int[] Codes = { 7, 11, 13, 17, 19, 23 }; // stubs/Purchaser.cs buycodes, slots 0..5

    /// <summary>
    /// Regex.Escape makes the text match literally, so a backslash-n in a button text matches as
    /// printed.
    /// </summary>
    static void Btn(string s, string text) => Assert.Matches(@"\nbutton \[[^\]]*\] " + Regex.Escape(text), s);
    static void NoBtn(string s, string text) => Assert.DoesNotMatch(@"\nbutton \[[^\]]*\] " + Regex.Escape(text), s);
    /// <summary>
    /// The trailing newline makes the texture name match whole, so stars3 cannot match a longer
    /// name.
    /// </summary>
    static int Count(string s, string tex) => Regex.Matches(s, @"\ntexture \[[^\]]*\] " + tex + "\n").Count;

    static string B64(int n, params int[] at) // bytes of length n, value at[i+1] at index at[i]
    {
        // Pairs are index then value, e.g. B64(4, 1, 9) gives bytes 0, 9, 0, 0; a later pair for
        // the same index overwrites an earlier one.
        var b = new byte[n];
        for (int i = 0; i < at.Length; i += 2) b[at[i]] = (byte)at[i + 1];
        return Convert.ToBase64String(b);
    }

    // Unlock table "faam2": the first land of every world open (as a first start leaves it) plus the given indexes.
    static string Unlock(params int[] open) =>
        B64(7 * 24 + 1, Enumerable.Range(0, 7).Select(w => w * 24).Concat(open).SelectMany(i => new[] { i, 1 }).ToArray());

    // An earlier session's prefs with a saved, finished offline map (olumode 0) so the stars load.
    static Dictionary<string, object> OlSave(string unlock, string stars)
    {
        var p = new Dictionary<string, object> { ["myid"] = Myid, ["playername"] = "Ann", ["olmapname"] = "Coridor",
            ["olumode"] = 0, ["olcred"] = 800, ["olbosiz"] = 12, ["olgamestep"] = 0, ["oldifficulty"] = 0,
            ["curolworld"] = 1, ["oldidconquer2"] = stars, ["faam2"] = unlock };
        // The five board layers are zeroed 144-byte tables, i.e. 12x12 boards.
        foreach (var k in new[] { "olid", "olnosols", "oldef", "olbuild", "olnoord" }) p[k] = B64(144);
        return p;
    }

    // Starts the host (on written prefs if given) and presses away the >> button and the help picture over the menu.
    static Host Open(Dictionary<string, object> prefs = null)
    {
        var h = new Host();
        if (prefs != null) h.WritePrefs(prefs);
        h.Start();
        // Pressing >> first keeps that button and its picture off later screens.
        h.Send("press >>");
        return h;
    }

    [Fact]
    public void WorldMapListsLandsShowsLandInfoAndChoosesWorld()
    {
        var h = Open();
        var s = h.Send("press world");
        // All 24 lands of world 1 show a free flag.
        Assert.Equal(24, Count(s, "flag_free"));
        Assert.Contains("] Worldmap No.1\\nsize=24\n", s);
        Btn(s, "Coridor\n"); Btn(s, "Ashumark\n"); Btn(s, "other\\nworld"); Btn(s, "reset\\nstars");
        s = h.Send("press Coridor");
        Assert.Contains("] Name: Coridor\\nOccupant: no one\\nMap size: 12x12\n", s);
        Btn(s, "CONQUER!");
        s = h.Send("press Close", "press Quenanreach");
        Assert.Contains("] Name: Quenanreach\\nOccupant: no one\\nMap size: 32x32\n", s);
        Btn(s, "Locked");
        // The short wait lets the locked message appear.
        s = h.Send("press Locked", "wait 0.2");
        Assert.Contains("] This land is locked. Conquer other lands to unlock.\n", s);
        s = h.Send("press Close", "press other", "press Little");
        Assert.Contains("] Support this game for \\n\\nThis will unlock all worlds.\n", s);
        s = h.Send("press Close", "press choose", "press Patchwork");
        Assert.Contains("Current world: Patchwork Isles", s);
        s = h.Send("press world", "press Coridor", "press CONQUER");
        Assert.Contains("] You are entering Coridor\n", s);
        Btn(s, "easy");
        h.Quit();
    }

    [Fact]
    public void EachLandOpensOnlyWhenItsUnlockEntryIsSet()
    {
        // World 1's lands are entries 24..47: land 0 (Coridor) closed, land 2 (Coranvale) open, land 1 as a first start.
        var u = Convert.FromBase64String(Unlock(26));
        // Clearing entry 24 closes land 0 even though Unlock opened it.
        u[24] = 0;
        var h = Open(new Dictionary<string, object> { ["myid"] = Myid, ["faam2"] = Convert.ToBase64String(u) });
        var s = h.Send("press playbut");  // Play takes the first free land, which is locked: its land info instead
        Assert.Contains("] Name: Coridor\\n", s);
        Btn(s, "Locked");
        NoBtn(s, "CONQUER");
        s = h.Send("press Close", "press Quenanreach");
        Btn(s, "Locked");
        s = h.Send("press Close", "press Coranvale");
        Assert.Contains("] Name: Coranvale\\nOccupant: no one\\nMap size: 20x20\n", s);
        s = h.Send("press CONQUER");
        Assert.Contains("] You are entering Coranvale\n", s);
        h.Quit();
    }

    [Fact]
    public void StarsShowPerLandAndResetStarsClearsThemOnlyOnYes()
    {
        // Conquests of world 1 are entries 24..47: land 0 with 3 stars (hard), land 1 with 1 star (easy).
        var h = Open(OlSave(Unlock(25), B64(7 * 24, 24, 3, 25, 1)));
        var s = h.Send("press world");
        Assert.Equal(2, Count(s, "flag_taken"));
        Assert.Equal(1, Count(s, "stars3"));
        Assert.Equal(1, Count(s, "stars1"));
        // A conquered land names the saved player name as its occupant.
        Assert.Contains("] Name: Quenanreach\\nOccupant: Ann\\n", h.Send("press Quenanreach"));
        s = h.Send("press Close", "press reset");
        Assert.Contains("] Reset progress?\\nThis will reset the stars of the current worldmap.\n", s);
        s = h.Send("press no");
        Assert.Equal(1, Count(s, "stars3"));
        // Only yes clears the stars; the no before it left stars3 in place.
        s = h.Send("press reset", "press yes");
        Assert.Equal(24, Count(s, "flag_free"));
        Assert.DoesNotContain("] stars", s);
        Assert.Contains("] Name: Quenanreach\\nOccupant: no one\\n", h.Send("press Quenanreach"));
        // Play now takes land 0 again; once in its room the reset is saved.
        s = h.Send("press Close", "press Close", "press playbut");
        Assert.Contains("] You are entering Coridor\n", s);
        h.Send("press easy", "pause");
        // Once saved, every conquest entry is 0.
        Assert.All(Convert.FromBase64String(h.Prefs()["oldidconquer2"]), b => Assert.Equal(0, b));
        h.Quit();
    }

    [Fact]
    public void PurchaseCheckStaysClosedForSavedValuesThatDoNotMatch()
    {
        string[] worlds = { "Little Shires", "Middle Realm", "Great Plains", "Giant Kingdoms", "Titan Empire" };
        // Saved values one off the ones a purchase would store: the check stays closed for every world.
        var p = new Dictionary<string, object> { ["myid"] = Myid };
        // For code 7, 1234567 mod 7 is 5, so db0 is (5 + 1) mod 7 = 6; for code 11 the remainder 4
        // gives 5.
        for (int i = 0; i < 6; i++) p["db" + i] = (Myid % Codes[i] + 1) % Codes[i];
        var h = Open(p);
        Btn(h.Send(), "buy");
        foreach (var w in worlds)
        {
            var s = h.Send("press choose", "press " + w);
            Assert.Contains("] Support this game for ", s);
            // Closing the offer leaves the current world unchanged.
            Assert.Contains("Current world: Patchwork Isles", h.Send("press Close"));
        }
        h.Quit();
    }

    [Fact]
    public void BuyScreenAnswersStoreNotAvailableAndNothingUnlocks()
    {
        var h = Open();
        var s = h.Send("press buy");
        Assert.Contains("] Support this game for \\n\\nThis will unlock all worlds.\n", s);
        s = h.Send("press BUY");
        // The store is not initialised, so the buy fails and the BUY button stays.
        Assert.Contains("BuyProductID FAIL. Not initialized: the store is not available, product 5 was not bought.", s);
        Btn(s, "BUY");
        s = h.Send("press Close");
        Btn(s, "buy");
        s = h.Send("press choose");
        Btn(s, "Buy full version");
        s = h.Send("press Buy full", "press BUY", "press Close", "press choose", "press Great");
        Assert.Contains("] Support this game for ", s);
        h.Send("press Close", "pause");
        var p = h.Prefs();
        // After the failed buys, every one of the six db values is saved as -1.
        for (int i = 0; i < 6; i++) Assert.Equal("-1", p["db" + i]);
        h.Quit();
    }

    [Fact]
    public void NewClanCosts500TakesNameAndDrawnSignAndCanBeLeft()
    {
        var h = Open();
        var s = h.Send("press <color=red>play", "wait 1", "press clan");
        Assert.Contains("] You are not in a clan", s);
        s = h.Send("press new");
        Assert.Contains("] NEW CLAN\n", s);
        // The clan id is taken from the new-clan screen so it can be compared with the saved one.
        string id = Regex.Match(s, @"ClanID: (\d+)\n").Groups[1].Value;
        // The picker is a 16x16 grid: GUI 300,200 is column 2, row 15-2 = 13, colour 2*16+13 = 45.
        // The sign is 10x10 over 480,324 960x270: cell (1,3) by a tap, then (2,3)..(4,3) by a drag.
        h.Send("press colorpicker", "tap 300 200", "tap 620 418", "drag 720 418 900 418");
        // Eight backspaces clear the name field; the typed "Wolves!x" is kept as "Wolvesx",
        // without the exclamation mark.
        s = h.Send("press clanname", "type " + new string('\b', 8) + "Wolves!x", "press create");
        Assert.Contains("] Clanname: Wolvesx\\nClan victories: 0\\nClanID: " + id + "\\n", s);
        Btn(s, "leave\\nclan");
        // 800 gold at a first start, 300 left: a second clan is refused.
        Assert.Contains("] Cost 500 gold.\n", h.Send("press new", "wait 0.2"));
        // A played game saves the clan.
        h.Send("press Close", "press playbut", "wait 3", "press easy", "wait 1", "press Close", "press exit");
        var p = h.Prefs();
        Assert.Equal("Wolvesx", p["myclanname"]);
        Assert.Equal(id, p["myclanid"]);
        var cols = Convert.FromBase64String(p["myclancols"]);
        // Cell (x, y) is index x * 10 + y, so the tapped (1,3) and the dragged (2,3) to (4,3) are
        // 13, 23, 33 and 43.
        Assert.Equal(new[] { 13, 23, 33, 43 }, Enumerable.Range(0, 100).Where(i => cols[i] != 0));
        Assert.All(new[] { 13, 23, 33, 43 }, i => Assert.Equal(45, cols[i]));
        s = h.Send("press clan", "press leave");
        Assert.Contains("] You are not in a clan", s);
        NoBtn(s, "leave");
        // Leaving is saved as clan id 0.
        Assert.Equal("0", h.Prefs()["myclanid"]);
        h.Quit();
    }

    [Fact]
    public void ANewClanDrawnAndClosedLeavesTheClansColours()
    {
        // An online save with 1200 gold leaves 700 after the first clan, more than the 500 a
        // second new clan costs.
        var p = new Dictionary<string, object> { ["wasoffline"] = 0, ["myid"] = Myid, ["mapname"] = "m", ["umode"] = 3, ["cred"] = 1200, ["bosiz"] = 12, ["gamestep"] = 0, ["difficulty"] = 0 };
        foreach (var k in new[] { "id", "nosols", "def", "build", "noord" }) p[k] = B64(144);
        var h = Open(p);
        h.Send("press clan", "press new", "press colorpicker", "tap 300 200", "tap 620 418", "press create");
        h.Send("press new", "tap 720 418", "press Close", "press Close", "press resume", "wait 2", "press exit");
        var cols = Convert.FromBase64String(h.Prefs()["myclancols"]);
        // Only the first clan's cell 13 remains; the sign drawn for the clan that was closed
        // without create is not kept.
        Assert.Equal(new[] { 13 }, Enumerable.Range(0, 100).Where(i => cols[i] != 0));
        h.Quit();
    }

    [Fact]
    public void OfflineAndOnlineEachKeepTheirOwnSave()
    {
        var h = Open();
        var s = h.Send("press playbut", "wait 3", "press easy", "wait 1", "press Close", "press exit");
        // After an offline game, the menu offers to resume the offline land.
        Btn(s, "resume\\nCoridor");
        s = h.Send("press <color=red>play", "wait 1");
        Assert.Contains("] Total players online: 1\n", s);
        // The online menu has no world map button.
        Btn(s, "playbuttex"); Btn(s, "clan"); NoBtn(s, "world\\nmap");
        s = h.Send("press playbut", "wait 3");
        Assert.DoesNotContain("Attack on", s);
        s = h.Send("press easy", "wait 1", "press exit");
        // The online map name is taken from its resume button.
        var online = Regex.Match(s, @"resume\\n(map\d+)\n").Groups[1].Value;
        Assert.NotEqual("", online);
        s = h.Send("press <color=green>play", "wait 1");
        Btn(s, "resume\\nCoridor"); Btn(s, "world\\nmap");
        Assert.Contains("You are playing offline", s);
        var p = h.Prefs();
        // The offline save uses ol-prefixed keys with board 12, and the online save uses plain
        // keys with board 18.
        Assert.Equal(("Coridor", "12", "1"), (p["olmapname"], p["olbosiz"], p["wasoffline"]));
        Assert.Equal((online, "18"), (p["mapname"], p["bosiz"]));
        Assert.Equal(144, Convert.FromBase64String(p["olid"]).Length);
        // 324 is 18 * 18 cells.
        Assert.Equal(324, Convert.FromBase64String(p["id"]).Length);
        Btn(h.Send("press <color=red>play", "wait 1"), "resume\\n" + online);
        // wasoffline follows the side last chosen.
        Assert.Equal("0", h.Prefs()["wasoffline"]);
        h.Quit();
        // A new start goes back to the side last chosen, with its own save.
        h.Start();
        s = h.Send("wait 1");
        Assert.Contains("] Total players online: 1\n", s);
        Btn(s, "resume\\n" + online);
        h.Quit();
    }

    [Fact]
    public void ShareButtonAndLinksOpenTheirAddresses()
    {
        var h = Open();
        var s = h.Send("press about", "press mail");
        Assert.Matches(@"OpenURL: mailto:feedback@mail\.example\?subject=\w+&body=Hello%20Sam%2C%0D%0AI%20want%20to%20say%20this%3A%20\n", s);
        Assert.Contains("OpenURL: http://devlog.example\n", h.Send("press Close", "press blog"));
        Assert.Contains("OpenURL: http://devlog.example/p/privacy-policy.html\n", h.Send("press privacy"));
        Assert.Contains("OpenURL: https://www.youtube.com/watch?v=44WjISwMcaA\n", h.Send("press intro"));
        // The share button appears after a game has been played.
        s = h.Send("press playbut", "wait 3", "press easy", "wait 1", "press Close", "wait 1", "press sharetexture");
        Assert.Matches(@"Share: \w+ https://play\.google\.com/store/apps/details\?id=[\w.]+\n", s);
        h.Quit();
        // After two victories the intro video button becomes the rate button.
        h = Open(new Dictionary<string, object> { ["gameswon3"] = 2 });
        s = h.Send("press Rate");
        Assert.Matches(@"OpenURL: https://play\.google\.com/store/apps/details\?id=[\w.]+\n", s);
        // The intro video button is replaced by the rate button.
        NoBtn(s, "intro video");
        h.Quit();
    }
}
