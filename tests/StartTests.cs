using Xunit;

public class StartTests
{
    [Fact]
    public void FirstRunOpensTheMainMenuOffline()
    {
        var o = new Host().Run("screen");
        var screen = o.Substring(o.IndexOf("--- screen ---"));
        foreach (var b in new[] { "playbuttex", "world", "choose", "buy", "about", "blog", "intro video", "<color=red>play" })
            Assert.Matches("\nbutton \\[[^\\]]*\\] " + b, screen);
        Assert.Contains("You are playing offline", screen);
    }
}
