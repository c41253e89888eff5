/*
 * Drives the example host through the main menu, the first land, the world map, the camera and the
 * end-of-level button, and checks what it prints and saves. Each test makes its own Host, so each
 * run gets a fresh prefs folder. BigLand writes prefs before Start so the host loads them as an
 * earlier session's. Multi-step tests use Start, Send and Quit, where each Send returns the screen
 * after its commands; one-shot tests use Run. Frame and Centre read the minimap's view frame from
 * the last screen that Send returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MissionTests
{
    // Lands 0 and 1 of world 1 unlocked (land 1, Quenanreach, is 32x32); the help already seen.
    static Host BigLand()
    {
        // The table is 169 bytes long, the 7 * 24 + 1 that WorldTests' Unlock builds; entries 24
        // and 25 are world 1's lands 0 and 1.
        var u = new byte[169]; u[24] = u[25] = 1;
        var h = new Host();
        h.WritePrefs(new Dictionary<string, object> { ["faam2"] = Convert.ToBase64String(u), ["hasseenhelp"] = "true" });
        // Start must follow WritePrefs, because the prefs file is read when the host process
        // starts.
        h.Start();
        return h;
    }

    // The minimap's view frame (ShowViewRect) of the last screen: left, top, right, bottom.
    static int[] Frame(string s)
    {
        // Only the text after the last screen header is searched, so frames from earlier screens
        // in the same output are ignored; each match yields x, y, width and height.
        var r = Regex.Matches(s.Substring(s.LastIndexOf("--- screen ---")), @"texture \[(-?\d+),(-?\d+) (\d+)x(\d+)\] viewrect")
            .Select(m => m.Groups.Values.Skip(1).Select(g => int.Parse(g.Value)).ToArray()).ToList();
        // The frame must consist of exactly four viewrect textures; their bounding box is the
        // frame, e.g. [10,20 5x30] and [40,20 5x30] give left 10, top 20, right 45, bottom 50.
        Assert.Equal(4, r.Count);
        return new[] { r.Min(a => a[0]), r.Min(a => a[1]), r.Max(a => a[0] + a[2]), r.Max(a => a[1] + a[3]) };
    }

    static void Centre(int x, int y, int[] f)
    {
        // The midpoint uses float division so that a half pixel counts, e.g. 1454 and 1906 give
        // 1680, and it must lie within 1.5 of the target.
        Assert.InRange((f[0] + f[2]) / 2f, x - 1.5f, x + 1.5f);
        Assert.InRange((f[1] + f[3]) / 2f, y - 1.5f, y + 1.5f);
    }

    [Fact]
    public void FirstRunOpensTheMainMenuOffline()
    {
        // Run ends the input after "screen", so o holds everything up to the host's exit, and the
        // substring starts at its first screen.
        var o = new Host().Run("screen");
        var screen = o.Substring(o.IndexOf("--- screen ---"));
        foreach (var b in new[] { "playbuttex", "world", "choose", "buy", "about", "blog", "intro video", "<color=red>play" })
            Assert.Matches("\nbutton \\[[^\\]]*\\] " + b, screen);
        Assert.Contains("You are playing offline", screen);
    }

    [Fact]
    public void PlayDesignsTheFirstLandAndLeadsThroughTheHelpToYourCell()
    {
        var h = new Host();
        h.Start();
        // A Send with no commands only prints the current screen: on a first start it shows the
        // help picture.
        Assert.Contains("] HelpTexture\n", h.Send());
        var s = h.Send("press playbuttex");
        Assert.DoesNotContain("HelpTexture", s);
        Assert.Contains("count=36   bosiz=12", s);
        Assert.Contains("] Attack on Coridor!\n", s);
        Assert.Contains("] You are entering Coridor\n", s);
        foreach (var d in new[] { "easy", "normal", "hard", "very hard" })
            Assert.Matches("\nbutton \\[[^\\]]*\\] " + d + " \\[difficulty", s);
        s = h.Send("press normal", "wait 1");
        Assert.Contains("] Help 1/4\n", s);
        Assert.Contains("] help page 1 picture\n", s);
        s = h.Send("press next");
        Assert.Contains("] Help 2/4\n", s);
        Assert.Contains("] help page 2 text\n", s);
        s = h.Send("press next", "press next");
        Assert.Contains("] Help 4/4\n", s);
        s = h.Send("press next", "wait 2");
        Assert.DoesNotContain("] Help ", s);
        Assert.Contains("] YOU!\n", s);
        // The host prints label newlines as a backslash and n, so the expected text contains them
        // escaped.
        Assert.Contains("] \\nYou have 50 soldiers here.\\n\\nYOUR GOAL IS TO CONQUER THE MAP!\\n\n", s);
        // The seen-help flag is saved once the last of the four pages is passed.
        Assert.Equal("true", h.Prefs()["hasseenhelp"]);
        // The help button still opens page 1 after the flag is set.
        Assert.Contains("] Help 1/4\n", h.Send("press help"));
        s = h.Send("press Close");
        Assert.DoesNotContain("] Help ", s);
        Assert.Contains("] Gold: ", s);
        h.Quit();
    }

    [Fact]
    public void SameLandGivesTheSameBoardTwice()
    {
        // Each call makes a new Host, so the two boards come from separate processes and separate
        // prefs folders.
        string[] Board()
        {
            var h = new Host();
            Assert.Contains("] Attack on Coridor!", h.Run("press playbuttex", "screen", "pause"));
            var p = h.Prefs();
            return new[] { "olid", "olbuild", "olnoord", "olnosols" }.Select(k => p[k]).ToArray();
        }
        var a = Board();
        Assert.Equal(a, Board());
        var id = Convert.FromBase64String(a[0]);
        // 144 is 12 * 12 cells, matching bosiz=12 for the first land.
        Assert.Equal(144, id.Length);
        Assert.Contains((byte)1, id);
        Assert.Contains((byte)2, id);
        Assert.Contains((byte)2, Convert.FromBase64String(a[1]));
    }

    [Fact]
    public void WorldMapLandOver30GetsSeasAndItsMilestonesNamedWhenZoomedOut()
    {
        var h = BigLand();
        var s = h.Send("press world", "press Quenanreach");
        Assert.Contains("] Name: Quenanreach\\nOccupant: no one\\nMap size: 32x32\n", s);
        s = h.Send("press CONQUER");
        Assert.Contains("\nIk heb 1 zeeën getekend.\n", s);
        Assert.Contains("] Attack on Quenanreach!\n", s);
        // The map command writes the board image into the test's prefs folder.
        var png = Path.Combine(h.Dir, "board.png");
        s = h.Send("press easy", "wait 2", "press zoom", "wait 2", "map " + png);
        var b = File.ReadAllBytes(png);
        // In a PNG, bytes 16 to 19 hold the big-endian image width (after the 8-byte signature,
        // the chunk length and the chunk type), so the image must be 256 pixels wide.
        Assert.Equal(256, b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19]);
        h.Send("pause");
        var p = h.Prefs();
        byte[] id = Convert.FromBase64String(p["olid"]), build = Convert.FromBase64String(p["olbuild"]), noord = Convert.FromBase64String(p["olnoord"]);
        // Names are looked up in Names.names by their noord value.
        var names = Enumerable.Range(0, 32 * 32).Where(i => build[i] == 6 && id[i] >= 3 && noord[i] > 18).Select(i => Names.names[noord[i]]).ToList();
        // 32 * 32 / 150 is 1024 / 150, which integer division makes 6.
        Assert.Equal(32 * 32 / 150, names.Count);
        // Each name must be a label on the zoomed-out screen s, which was captured before the
        // pause.
        foreach (var n in names) Assert.Matches("\nlabel \\[[^\\]]*\\] " + n + "\n", s);
        h.Quit();
    }

    [Fact]
    public void CameraZoomsPansPinchesAndFollowsTheMinimap()
    {
        var h = BigLand();
        var s = h.Send("press world", "press Quenanreach", "press CONQUER", "press easy", "wait 2");
        Assert.DoesNotContain("] Help ", s);
        Assert.Contains("] YOU!\n", s);
        var f = Frame(s);
        Assert.Equal(new[] { 85, 48 }, new[] { f[2] - f[0], f[3] - f[1] });
        // zoomed out: size 9 about the board's centre, on the minimap of size 17
        Assert.Equal(new[] { 1454, 113, 1906, 367 }, Frame(h.Send("press zoom", "wait 2")));
        // A tap at the screen's centre (960,540 on the 1920x1080 screen) zooms back in: the frame
        // returns to 85x48 at (1454+1906)/2 = 1680 and (113+367)/2 = 240.
        f = Frame(h.Send("tap 960 540", "wait 2"));
        Assert.Equal(new[] { 85, 48 }, new[] { f[2] - f[0], f[3] - f[1] });
        Centre(1680, 240, f);
        // Dragging 300 pixels left moves the frame 12 to 14 pixels to the right and keeps its top.
        var g = Frame(h.Send("drag 960 540 660 540"));
        Assert.InRange(g[0] - f[0], 12, 14);
        Assert.Equal(f[1], g[1]);
        f = Frame(h.Send("pinch 960 540 600 200"));
        Assert.InRange(f[3] - f[1], 120, 254);
        // After the pinch, a tap selects instead of zooming.
        Assert.Contains("] seltex", h.Send("tap 960 540"));
        f = Frame(h.Send("pinch 960 540 200 600"));
        Assert.Equal(85, f[3] - f[1]);
        // A tap on the minimap recentres the frame there and keeps its size.
        f = Frame(h.Send("tap 1680 300", "wait 2"));
        Centre(1680, 300, f);
        Assert.Equal(85, f[3] - f[1]);
        h.Quit();
    }

    [Fact]
    public void EolButtonPlaysTheMusicAndGoesAndTheDiamondRisesAndGoes()
    {
        var h = new Host();
        h.Start();
        // Diamond returns the y of the diamond texture; a rise makes it smaller.
        int Diamond(string s) => int.Parse(Regex.Match(s, @"texture \[-?\d+,(-?\d+) \d+x\d+\] diamond").Groups[1].Value);
        var s = h.Send();
        Assert.Contains("] +10\n", s);
        int y = Diamond(s);
        s = h.Send("wait 1");
        Assert.InRange(y - Diamond(s), 30, 36);
        // The label's y is 128 more than the diamond's.
        Assert.Contains("label [960," + (Diamond(s) + 128) + " 128x128] +10\n", s);   // the count follows, just below
        s = h.Send("press >>");
        Assert.Contains("\nPlay: Music\n", s);
        Assert.DoesNotContain("] >>", s.Substring(s.IndexOf("--- screen ---")));
        // Two seconds after the press, both the diamond and its count are gone.
        s = h.Send("wait 2");
        Assert.DoesNotContain("diamond", s);
        Assert.DoesNotContain("+10", s);
        h.Quit();
    }
}
