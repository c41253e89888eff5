using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json;

/// <summary>Runs the example host as a child process with its own prefs folder, as a user would.</summary>
public class Host
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    Process p;

    /// <summary>Starts the host, sends the commands (then end of input) and returns all it printed.</summary>
    public string Run(params string[] commands)
    {
        Start();
        foreach (var c in commands) p.StandardInput.WriteLine(c);
        return Quit();
    }

    /// <summary>Starts the host for a session of Send calls; prefs written before this are what it loads.</summary>
    public void Start()
    {
        Directory.CreateDirectory(Dir);
        var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            UseShellExecute = false, WorkingDirectory = Dir,
        };
        foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "Example.dll"), "--prefs", Dir, "--screen", "1920x1080" })
            psi.ArgumentList.Add(a);
        p = Process.Start(psi);
        p.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.Error.WriteLine(e.Data); };
        p.BeginErrorReadLine();
    }

    /// <summary>Sends commands, then `screen`; returns what was printed up to that screen's end.</summary>
    public string Send(params string[] commands)
    {
        foreach (var c in commands) p.StandardInput.WriteLine(c);
        p.StandardInput.WriteLine("screen");
        var sb = new StringBuilder();
        string line;
        while ((line = p.StandardOutput.ReadLine()) != null && line != "--- end ---") sb.AppendLine(line);
        if (line == null) throw new Exception("the host ended:\n" + sb);
        return sb.ToString();
    }

    /// <summary>Ends the input (the host quits) and returns the rest of what it printed.</summary>
    public string Quit()
    {
        p.StandardInput.Close();
        var rest = p.StandardOutput.ReadToEndAsync();
        if (!p.WaitForExit(180000)) { p.Kill(true); throw new TimeoutException("the host did not exit:\n" + rest.Result); }
        return rest.Result;
    }

    /// <summary>Writes PlayerPrefs before Start, as a saved earlier session would have left them.</summary>
    public void WritePrefs(Dictionary<string, object> prefs)
    {
        Directory.CreateDirectory(Dir);
        File.WriteAllText(Path.Combine(Dir, "playerprefs.json"), JsonSerializer.Serialize(prefs));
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
