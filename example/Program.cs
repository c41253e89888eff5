// The example host: loads the scene (Scene.cs), runs the player loop and takes the user's input as
// typed commands, one a line from standard input (README.md, "Commands").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

string prefs = ".";
int sw = 1920, sh = 1080;
for (int i = 0; i + 1 < args.Length; i++)
{
    if (args[i] == "--prefs") prefs = args[++i];
    else if (args[i] == "--screen") { var p = args[++i].Split('x'); sw = int.Parse(p[0]); sh = int.Parse(p[1]); }
}
Directory.CreateDirectory(prefs);
PlayerPrefs.FilePath = Path.Combine(prefs, "playerprefs.json");
Screen.SetResolution(sw, sh, false);
Scene.Build();
int stepped = 0;
Frames(5);

string line;
while ((line = Console.ReadLine()) != null)
{
    int hash = line.IndexOf(" # ");  // a comment after the command
    line = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
    if (line == "" || line.StartsWith("#")) continue;
    Console.WriteLine("> " + line);
    stepped = 0;
    try { if (!Run(line)) break; }
    catch (Exception e) { Console.WriteLine("error: " + (e is FormatException ? "" : e.GetType().Name + ": ") + e.Message); }
    if (stepped == 0) Frames(1);
}
Engine.SendMessageAll("OnApplicationQuit");
return 0;

bool Run(string line)
{
    var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string cmd = a[0], rest = line.Substring(cmd.Length).Trim();
    float F(int i) => i < a.Length ? float.Parse(a[i], CultureInfo.InvariantCulture) : throw new FormatException(cmd + " needs more numbers");
    switch (cmd)
    {
        case "tap": Tap(Gui(F(1), F(2)), 1); break;
        case "hold": Tap(Gui(F(1), F(2)), Seconds(F(3))); break;
        case "tapcell": Tap(Cell(F(1), F(2)), 1); break;
        case "press":
            // As `screen` shows it (\n for a line break), or without rich-text tags (<color=red>);
            // buttons and text fields come before the rest.
            string want = rest.Replace("\\n", "\n");
            bool Starts(GUIItem g) => (g.text ?? "").StartsWith(want) || Regex.Replace(g.text ?? "", "<[^>]*>", "").StartsWith(want);
            var it = GUI.LastScreen.FirstOrDefault(g => g.kind != "label" && g.kind != "texture" && Starts(g))
                ?? GUI.LastScreen.FirstOrDefault(Starts);
            if (it == null) Console.WriteLine("error: no control whose text starts with \"" + rest + "\"");
            else Tap(Gui(it.rect.x + it.rect.width / 2, it.rect.y + it.rect.height / 2), 1);
            break;
        case "drag":
            var from = Gui(F(1), F(2)); var to = Gui(F(3), F(4));
            Drag(Enumerable.Range(0, 9).Select(k => Vector3.Lerp(from, to, k / 8f)).ToList(), 1);
            break;
        case "dragcells":
            // The first cell is held long enough to select it by holding (Main.checkhold).
            Drag(Enumerable.Range(0, (a.Length - 1) / 2).Select(k => Cell(F(1 + 2 * k), F(2 + 2 * k))).ToList(), Seconds(0.75f));
            break;
        case "pinch":
            var c = Gui(F(1), F(2));
            for (int k = 0; k <= 10; k++)
            {
                float d = (F(3) + (F(4) - F(3)) * k / 10f) / 2;
                TouchPhase ph = k == 0 ? TouchPhase.Began : TouchPhase.Moved;
                Input.SetTouches(new Touch { position = new Vector2(c.x - d, c.y), phase = ph }, new Touch { position = new Vector2(c.x + d, c.y), phase = ph });
                Frames(1);
            }
            Input.SetTouches();
            Frames(1);
            break;
        case "type": GUI.TypeText(rest); break;
        case "wait": Frames(Seconds(F(1))); break;
        case "pause": Engine.SendMessageAll("OnApplicationPause", true); break;
        case "resume": Engine.SendMessageAll("OnApplicationPause", false); break;
        case "guest": PhotonNetwork.AddGuest(rest); break;
        case "guestleaves": PhotonNetwork.RemoveGuest(rest); break;
        case "screen":
            Console.WriteLine("--- screen ---");
            Console.WriteLine(GUI.ScreenText().TrimEnd('\n'));
            Console.WriteLine("--- end ---");
            break;
        case "map":
            var sprite = Scene.MainMap.GetComponent<SpriteRenderer>().sprite;
            if (sprite == null) Console.WriteLine("error: no map yet");
            else { WritePng(sprite.texture, rest); Console.WriteLine("map written to " + rest); }
            break;
        case "quit": return false;
        default: Console.WriteLine("error: unknown command " + cmd); break;
    }
    return true;
}

void Frames(int n)
{
    for (int i = 0; i < n; i++) { Engine.Step(); stepped++; }
}

int Seconds(float s) => Math.Max(1, (int)Math.Round(s * Math.Max(1, Application.targetFrameRate)));

// GUI pixels (origin top-left) to Input's screen pixels (origin bottom-left).
Vector3 Gui(float x, float y) => new Vector3(x, Screen.height - y, 0);

// The centre of board cell (x,y): the map sprite puts cell x,y at world x..x+1, y..y+1.
Vector3 Cell(float x, float y)
{
    var p = Camera.main.WorldToScreenPoint(new Vector3(x + 0.5f, y + 0.5f, 0));
    return new Vector3(p.x, p.y, 0);
}

// Pressed for `frames` frames, then released.
void Tap(Vector3 p, int frames) => Drag(new List<Vector3> { p }, frames);

// A held press at the first point for `first` frames, moving through the others a frame each,
// released at the last.
void Drag(List<Vector3> pts, int first)
{
    if (pts.Count == 0) return;
    Input.SetMouse(pts[0], true);
    Frames(first);
    foreach (var p in pts.Skip(1)) { Input.SetMouse(p, true); Frames(1); }
    Input.SetMouse(pts[pts.Count - 1], false);
    Frames(3); // the release (the GUI pass, then Update), and a frame that shows what it did
}

// A minimal PNG (RGB, 8 bits, rows top first) of the texture.
void WritePng(Texture2D t, string file)
{
    int w = t.width, h = t.height, i = 0;
    var raw = new byte[(w * 3 + 1) * h];
    for (int y = h - 1; y >= 0; y--)
    {
        raw[i++] = 0;
        for (int x = 0; x < w; x++)
        {
            var c = t.GetPixel(x, y);
            raw[i++] = B(c.r); raw[i++] = B(c.g); raw[i++] = B(c.b);
        }
    }
    var z = new MemoryStream();
    using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
    var dir = Path.GetDirectoryName(Path.GetFullPath(file));
    Directory.CreateDirectory(dir);
    using var f = File.Create(file);
    f.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
    Chunk(f, "IHDR", BE(w).Concat(BE(h)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
    Chunk(f, "IDAT", z.ToArray());
    Chunk(f, "IEND", new byte[0]);
}

byte B(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255);

byte[] BE(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

void Chunk(Stream s, string type, byte[] data)
{
    var td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
    uint crc = 0xFFFFFFFF;
    foreach (byte b in td)
    {
        crc ^= b;
        for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
    }
    s.Write(BE(data.Length));
    s.Write(td);
    s.Write(BE((int)~crc));
}
