using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;

/// <summary>Runs the example host as a child process with its own prefs folder, as a user would.</summary>
public class Host
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>Starts the host, sends the commands (then end of input) and returns all it printed.</summary>
    public string Run(params string[] commands)
    {
        Directory.CreateDirectory(Dir);
        var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            UseShellExecute = false, WorkingDirectory = Dir,
        };
        foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "Example.dll"), "--prefs", Dir, "--screen", "1920x1080" })
            psi.ArgumentList.Add(a);
        using var p = Process.Start(psi);
        var output = p.StandardOutput.ReadToEndAsync();
        var error = p.StandardError.ReadToEndAsync();
        foreach (var c in commands) p.StandardInput.WriteLine(c);
        p.StandardInput.Close();
        if (!p.WaitForExit(180000)) { p.Kill(true); throw new TimeoutException("the host did not exit:\n" + output.Result); }
        return output.Result + error.Result;
    }

    /// <summary>The saved PlayerPrefs, each value as text.</summary>
    public Dictionary<string, string> Prefs()
    {
        var d = new Dictionary<string, string>();
        var f = Path.Combine(Dir, "playerprefs.json");
        if (File.Exists(f)) Flatten(JsonDocument.Parse(File.ReadAllText(f)).RootElement, d);
        return d;
    }

    static void Flatten(JsonElement e, Dictionary<string, string> d)
    {
        foreach (var p in e.EnumerateObject())
            if (p.Value.ValueKind == JsonValueKind.Object) Flatten(p.Value, d);
            else d[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
    }
}
