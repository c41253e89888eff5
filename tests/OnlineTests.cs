/*
 * Exercises the host's online side: creating a room that simulated guests join and leave, joining
 * and listing rooms, the moving-group limit, the gold cap and nightfall, and the idle disconnect.
 * Resumed writes a saved online game as prefs before Start, so a test begins mid-game at a chosen
 * step and gold. Scr trims output to the last screen so that assertions cannot match earlier ones.
 * Guest arrivals and departures and the passing of time are all sent as host commands through
 * Send.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

public class OnlineTests
{
    /// <summary>
    /// If the output has no screen header, LastIndexOf gives -1 and Substring throws.
    /// </summary>
    static string Scr(string o) => o.Substring(o.LastIndexOf("--- screen ---"));
    static string B(byte[] a) => Convert.ToBase64String(a);

    // A saved online game (wasoffline 0) on an 18x18 board, f(x, y) = {id, nosols, build, noord, dir}; resumed from the menu.
    static Host Resumed(int cred, int gamestep, Func<int, int, byte[]> f)
    {
        const int n = 18;
        var a = new byte[5][];
        // Five layers of n * n bytes, in the order id, nosols, build, noord, dir, matching the
        // keys written below.
        for (int k = 0; k < 5; k++) a[k] = new byte[n * n];
        // Cell (x, y) goes to index x * n + y, e.g. x 1, y 2 is index 20.
        for (int x = 0; x < n; x++) for (int y = 0; y < n; y++) { var c = f(x, y); for (int k = 0; k < 5; k++) a[k][x * n + y] = c[k]; }
        var h = new Host();
        // wasoffline 0 marks the save as online, so the menu offers to resume map "m"; def is left
        // all zero.
        h.WritePrefs(new Dictionary<string, object> { ["wasoffline"] = 0, ["myid"] = 1234567, ["mapname"] = "m", ["umode"] = 3, ["cred"] = cred,
            ["bosiz"] = n, ["gamestep"] = gamestep, ["difficulty"] = 0, ["id"] = B(a[0]), ["nosols"] = B(a[1]), ["build"] = B(a[2]),
            ["noord"] = B(a[3]), ["dir"] = B(a[4]), ["def"] = B(new byte[n * n]) });
        h.Start();
        Assert.Contains("resume\\nm", h.Send("wait 1"));
        h.Send("press resume", "wait 1");
        return h;
    }

    [Fact]
    public void PlayOnlineCreatesARoomWhereAGuestJoinsAndLeaves()
    {
        var h = new Host();
        h.Start();
        // Going online saves wasoffline as 0.
        var s = Scr(h.Send("press <color=red>play", "wait 1"));
        Assert.Contains("Total players online: 1", s);
        Assert.Contains("play offline", s);
        Assert.Equal("0", h.Prefs()["wasoffline"]);
        s = h.Send("press playbuttex", "wait 1");   // no open room: a new room of board 18
        Assert.Contains("bosiz=18", s);
        Assert.Matches(@"You are entering map\d{5}", Scr(s));
        s = Scr(h.Send("press easy", "wait 1", "press Close", "guest Ann", "guest Bob", "wait 1"));   // a frame apart: each gets its colour
        Assert.Matches(@"Bob has joined the game \[\w+\]", s);
        s = Scr(h.Send("press info", "wait 1"));
        Assert.Contains("Status: can be joined", s);
        Assert.Matches(@"\] Ann\r?\n", s);
        // The guest that joined must be listed exactly once.
        Assert.Single(Regex.Matches(s, @"\] Bob\r?\n"));
        s = Scr(h.Send("press Close", "guestleaves Bob", "wait 1", "press info", "wait 1"));
        Assert.DoesNotMatch(@"\] Bob\r?\n", s);
        s = Scr(h.Send("press Close", "press exit", "wait 1", "press about", "wait 1"));
        var kb = Regex.Match(s, @"data-usage since last start: (\d+) kB");
        Assert.True(kb.Success && int.Parse(kb.Groups[1].Value) >= 1, s);   // the map batches sent to Bob
        h.Quit();
    }

    [Fact]
    public void JoinRandomSkipsAClosedRoomAndEntersAnOpenOne_ChooseListsBoth()
    {
        var h = new Host();
        h.Start();
        // Opens a room of the player's own and closes the difficulty help, ready for guests.
        h.Send("press <color=red>play", "wait 1", "press playbuttex", "wait 1", "press easy", "wait 1", "press Close");
        string s;
        int g = 0;
        // The loop stops at 16 guests at most, so the assertion below fails instead of looping
        // forever if the room never closes.
        do s = h.Send("guest G" + ++g, "wait 1");   // each takes a free colour until none is left: the room closes
        while (!s.Contains("can't join: the room is closed") && g < 16);
        Assert.Contains("can't join: the room is closed", s);
        s = Scr(h.Send("press exit", "wait 1", "press choose", "wait 1", "press Start fresh map", "wait 1"));
        // The four sizes S to XL are offered as buttons, and XXL is not.
        foreach (var b in new[] { "S", "M", "L", "XL" }) Assert.Matches(@"\nbutton \[[^\]]*\] " + b + "\r?\n", s);
        Assert.DoesNotContain("XXL", s);
        s = h.Send("press S", "wait 1");
        Assert.Contains("bosiz=12", s);
        s = Scr(h.Send("press easy", "wait 1", "guest Bob", "wait 1", "press exit", "wait 1", "press choose", "wait 1"));
        // The full room is listed as a plain label marked closed, and the new room with one guest
        // as a button.
        Assert.Matches(@"\nlabel \[[^\]]*\] map\d{5} \(\d+ players\)\(closed\)", s);
        Assert.Matches(@"\nbutton \[[^\]]*\] map\d{5} \(1 players\)\r?\n", s);
        s = h.Send("press Close", "wait 1", "press join", "wait 1");
        // Join random enters the open room instead of making a new one.
        Assert.Contains("Entering game...", Scr(s));
        Assert.DoesNotContain("REGENERATE", s);   // joined, no new room
        h.Quit();
    }

    [Fact]
    public void MovingGroupsOverTheLimitWarnThenLoseTheirArrows()
    {
        // 150 castles with orders in pairs of arrows pointing at each other: 150 new groups a step, circling.
        var h = Resumed(500, 89, (x, y) => x < 10 && y < 15 ? new byte[] { 3, 0, 1, 255, (byte)(x % 2 == 0 ? 2 : 4) }
            : x > 13 ? new byte[] { 4, 5, 0, 0, 0 } : new byte[5]);
        var s = Scr(h.Send("wait 16"));   // step 90 counts: 150 groups, at the limit
        Assert.DoesNotContain("too many moving troops", s);
        Assert.Contains("] pijl", s);
        s = Scr(h.Send("wait 46"));   // step 93: 600 groups
        Assert.Contains("WARNING: You have too many moving troops. Please remove some arrows.", s);
        s = Scr(h.Send("wait 46"));   // step 96: still over
        // Singleline lets .* span the lines between the warning and the count, which must exceed
        // 150.
        var m = Regex.Match(s, @"I had to remove all your arrows.*Moving groups: (\d+) \(max 150\)", RegexOptions.Singleline);
        Assert.True(m.Success && int.Parse(m.Groups[1].Value) > 150, s);
        // Once the message is closed, no arrow textures are left.
        Assert.DoesNotContain("] pijl", Scr(h.Send("press close", "wait 1")));
        h.Quit();
    }

    [Fact]
    public void OnlineGoldIsCappedAt2000AndNightFallsAt21()
    {
        // A 2x2 block of own cells with 10 soldiers, and a 4x4 block of id 4 with 5 soldiers.
        var h = Resumed(1995, 88, (x, y) => x is > 0 and < 3 && y is > 0 and < 3 ? new byte[] { 3, 10, 0, 0, 0 }
            : x is > 11 and < 16 && y is > 11 and < 16 ? new byte[] { 4, 5, 0, 0, 0 } : new byte[5]);
        var s = Scr(h.Send("wait 16"));   // step 89: +4
        Assert.Contains("Gold: 1999 ", s);
        Assert.Contains("Day 1  20:00 [sun]", s);
        Assert.DoesNotContain("Gold max", s);
        // 1999 + 4 would be 2003, which is capped to 2000.
        s = Scr(h.Send("wait 15.1"));   // step 90: 2003 capped; 21:00 is night
        Assert.Contains("Gold: 2000 ", s);
        Assert.Contains("Day 1  21:00 [moon]", s);
        Assert.Contains("Night has started", s);
        s = Scr(h.Send("wait 15.1"));
        Assert.Contains("Gold: 2000 ", s);
        // Another step at the cap adds nothing and shows the max message.
        Assert.Contains("Gold max reached!", s);
        h.Quit();
    }

    [Fact]
    public void IdleOnlineDisconnectsAfter600sUnlessTouched_OfflineNever()
    {
        var h = new Host();
        h.Start();
        // After 605 idle seconds the host is still online.
        Assert.Contains("Total players online", h.Send("press <color=red>play", "wait 605"));
        var s = Scr(h.Send("wait 10"));   // the check at 610 s
        Assert.Contains("Disconnected...", s);
        Assert.Contains("Reconnect", s);
        s = Scr(h.Send("press Reconnect", "wait 300", "tap 1900 20", "wait 335"));   // 635 s after the press, 335 after the tap
        Assert.Contains("Total players online", s);
        h.Quit();
        // An offline host stays offline after 640 idle seconds.
        Assert.Contains("You are playing offline", Scr(new Host().Run("wait 640", "screen")));
    }
}
