// The example host's scene: the objects, components and prefabs that the Unity scene file would
// hold, looked up by src/ by name and tag, with plain placeholders for the inspector's values.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

static class Scene
{
    public static GameObject MainMap;
    /// <summary>
    /// Every component made through Add is recorded here so Build can end by filling its empty
    /// inspector fields.
    /// </summary>
    static readonly List<Component> added = new List<Component>();

    static T Add<T>(GameObject go) where T : Component { var c = go.AddComponent<T>(); added.Add(c); return c; }

    static GameObject Obj(string name, string tag = null, bool prefab = false)
    {
        var go = prefab ? Engine.CreatePrefab(name) : new GameObject(name);
        if (tag != null) go.tag = tag;
        return go;
    }

    static Camera Cam(string name, string tag, float size, Rect rect)
    {
        var go = Obj(name, tag);
        var c = Add<Camera>(go);
        c.orthographicSize = size;
        c.rect = rect;
        // The cameras are placed at 9,9 to match Diamondshower's start point set in Build. z = -10
        // keeps them in front of the board at z 0, since Unity cameras look along +z.
        go.transform.position = new Vector3(9, 9, -10);
        return c;
    }

    static GameObject SpritePrefab(string name, string tag)
    {
        var go = Obj(name, tag, true);
        // 8x8 pixels at 8 pixels a unit makes each sprite one world unit, which is one board cell.
        Add<SpriteRenderer>(go).sprite = SpriteOf(Tex(name, 8, 8, Hue(name)));
        return go;
    }

    public static void Build()
    {
        // Main's field initialisers read Screen, so the host sets the resolution before this.
        Add<CamScript>(Cam("Main Camera", "MainCamera", 10, new Rect(0, 0, 1, 1)).gameObject);
        // The viewport runs from 0.75 to 1 across and 0.7 to 1 up, which is the top-right corner
        // of the screen.
        Add<ShowViewRect>(Cam("Cam2", null, 9, new Rect(0.75f, 0.7f, 0.25f, 0.3f)).gameObject);
        var scripts = Obj("Scripts");
        var main = Add<Main>(scripts);
        Add<PhotonView>(scripts);
        Add<Checker>(scripts);
        Add<WorldMap>(Obj("WorldMap"));
        MainMap = Obj("MainMap");
        Add<SpriteRenderer>(MainMap);
        var rand = new GameObject[4];
        // This order must match the indices used for main.RandU..RandR below.
        string[] rn = { "RandU", "RandD", "RandL", "RandR" };
        for (int i = 0; i < 4; i++)
        {
            rand[i] = Obj(rn[i]);
            Add<Renderer>(rand[i]).material = new Material { name = rn[i], mainTexture = Tex(rn[i], 4, 4, Hue(rn[i])) };
        }
        Add<AudioSource>(Obj("Music"));
        Add<Share>(Obj("Sharer"));
        Add<Purchaser>(Obj("Purchaser"));
        Add<dreamloLeaderBoard>(Obj("dreamloPrefab"));
        var eol = Obj("EOLButton");
        Add<EOLButton>(eol);
        Add<HelpShower>(Obj("HelpShower"));
        var shower = Add<Diamondshower>(Obj("Diamondshower"));
        shower.nodiamonds = 10; shower.x = 9; shower.y = 9; // the cameras' start point, inside the start view

        // Prefabs: kept out of the scene, cloned into it by Instantiate.
        var msg = Obj("msgshower", "msg", true);
        var ms = Add<MsgShower>(msg);
        var arrow = Obj("arrowshower", null, true);
        Add<ArrowShower>(arrow);
        var bot = Obj("bot", "bot", true);
        Add<BotPlayer>(bot);
        var explosion = SpritePrefab("explosion", null);
        Add<Destroy>(explosion);

        main.RandU = rand[0]; main.RandD = rand[1]; main.RandL = rand[2]; main.RandR = rand[3];
        main.MainMap = MainMap;
        main.EOLButton = eol;
        main.msgshower = msg;
        main.arrowshower = arrow;
        main.bot = bot;
        main.explosion = explosion;
        main.tile = SpritePrefab("tile", null);
        main.solsprite = SpritePrefab("solsprite", "SOL");
        main.shipsprite = SpritePrefab("shipsprite", "SOL");
        main.dragonsprite = SpritePrefab("dragonsprite", "SOL");
        main.minidragonsprite = SpritePrefab("minidragonsprite", "SOL");

        // Inspector values that the code reads at given indices.
        string[] tiles = { "sea", "tree", "mountain", "red", "orange", "yellow", "lime", "cyan", "purple", "pink",
            "white", "brown", "magenta", "navy", "olive", "teal", "maroon", "gold" };
        // There is one colour per name in tiles, in the same order, so both arrays must keep the
        // same length.
        Color[] tc = { new Color(0.1f, 0.3f, 0.8f), new Color(0.1f, 0.45f, 0.1f), new Color(0.5f, 0.5f, 0.5f),
            new Color(1, 0, 0), new Color(1, 0.55f, 0), new Color(1, 1, 0), new Color(0.6f, 1, 0.2f), new Color(0, 1, 1),
            new Color(0.55f, 0.2f, 0.8f), new Color(1, 0.6f, 0.75f), new Color(1, 1, 1), new Color(0.55f, 0.35f, 0.15f),
            new Color(1, 0, 1), new Color(0, 0, 0.5f), new Color(0.5f, 0.5f, 0), new Color(0, 0.5f, 0.5f),
            new Color(0.5f, 0, 0), new Color(0.85f, 0.7f, 0.2f) };
        // main.sprite has 50 slots; those past the 18 set here are left for Fill.
        for (int i = 0; i < tiles.Length; i++) main.sprite[i] = SpriteOf(Tex(tiles[i], 8, 8, tc[i]));
        main.fowsprite = SpriteOf(Tex("fog", 8, 8, new Color(0.15f, 0.15f, 0.15f)));
        var picker = new Texture2D(16, 16, TextureFormat.RGB24, false) { name = "colorpicker" };
        // Red follows x and green follows y, each from 0 to 1 over 16 pixels (x / 15). Blue
        // alternates 0.2 and 0.8 in a checkerboard.
        for (int x = 0; x < 16; x++)
            for (int y = 0; y < 16; y++) picker.SetPixel(x, y, new Color(x / 15f, y / 15f, (x + y) % 2 == 0 ? 0.2f : 0.8f));
        picker.Apply();
        main.colorpicker = picker;
        // Only slots 1, 3, 5 and 9 get text here; Fill names the rest buildcontent0, buildcontent2
        // and so on.
        main.buildcontent = new GUIContent[10];
        main.buildcontent[1] = Content("castle $150", "A castle trains soldiers; tap it again to order them. Cost: 150 gold.");
        main.buildcontent[3] = Content("wall $100", "A wall adds defence to your land. Cost: 100 gold.");
        main.buildcontent[5] = Content("shipyard $260", "A shipyard builds ships. It needs empty land next to water. Cost: 260 gold.");
        main.buildcontent[9] = Content("dragon den $180", "A dragon den breeds dragons. It needs empty land. Cost: 180 gold.");
        main.seaminecont = Content("sea mine $130", "A sea mine sinks enemy ships on a sea where you have ships. Cost: 130 gold.");
        main.helpcontent = new GUIContent[4];
        for (int i = 0; i < 4; i++) main.helpcontent[i] = Content("help page " + (i + 1) + " text", "help page " + (i + 1) + " tooltip", "help page " + (i + 1) + " picture");
        string[] dif = { "easy", "normal", "hard", "very hard" };
        main.difficultycontent = new GUIContent[4];
        for (int i = 0; i < 4; i++) main.difficultycontent[i] = Content(dif[i], "", "difficulty " + i);
        main.stars = new Texture2D[5];
        main.pijl = new Texture2D[5];
        // An array MsgShower already has is kept. The texts below use indices up to 12.
        ms.GC ??= new GUIContent[26];
        string[] gc = { null, "Not enough gold: a castle costs 150.", "Not enough gold: a wall costs 100.", null,
            "Tap your land again to build on it.", "Tap your castle again to order soldiers.",
            "Your soldiers are on their way.", null, null, null, null, null, "Drag from your land to move soldiers." };
        // Null entries are skipped and left for Fill.
        for (int i = 0; i < gc.Length; i++) if (gc[i] != null) ms.GC[i] = Content(gc[i], "", "message " + i);

        // Fill runs last, after every explicit assignment, because it only touches what is still
        // null.
        foreach (var c in added) Fill(c);
    }

    static GUIContent Content(string text, string tooltip, string image = null)
    {
        var c = new GUIContent(text);
        c.tooltip = tooltip;
        if (image != null) c.image = Tex(image, 4, 4, Hue(image));
        return c;
    }

    // Every public field of a game component that the inspector would set and that is still
    // empty gets a placeholder named after it; arrays get their empty slots filled.
    static void Fill(object o)
    {
        foreach (var f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields declared by Unity's own base types are skipped.
            if (f.DeclaringType.Namespace == "UnityEngine") continue;
            Type t = f.FieldType, e = t.IsArray ? t.GetElementType() : t;
            // The field is probed with its element type, and a field whose type Make cannot build
            // is left alone.
            if (Make(e, f.Name) == null) continue;
            if (!t.IsArray) { if (f.GetValue(o) == null) f.SetValue(o, Make(t, f.Name)); continue; }
            // A null array field gets 4 slots, while existing arrays keep their length. Slot names
            // add the index, so main.stars, for example, gets stars0..stars4.
            var a = (Array)f.GetValue(o) ?? Array.CreateInstance(e, 4);
            for (int i = 0; i < a.Length; i++) if (a.GetValue(i) == null) a.SetValue(Make(e, f.Name + i), i);
            f.SetValue(o, a);
        }
    }

    static object Make(Type t, string name)
    {
        if (t == typeof(Texture2D) || t == typeof(Texture)) return Tex(name, 4, 4, Hue(name));
        if (t == typeof(Sprite)) return SpriteOf(Tex(name, 8, 8, Hue(name)));
        if (t == typeof(GUIStyle)) return new GUIStyle { fontSize = 20 };
        if (t == typeof(GUIContent)) return new GUIContent(name);
        // Passing true lets Activator use a non-public parameterless constructor.
        if (t == typeof(Font) || t == typeof(GUISkin)) return Activator.CreateInstance(t, true);
        return null;
    }

    public static Texture2D Tex(string name, int w, int h, Color c)
    {
        var t = new Texture2D(w, h, TextureFormat.RGB24, false) { name = name };
        for (int x = 0; x < w; x++)
            for (int y = 0; y < h; y++) t.SetPixel(x, y, c);
        t.Apply();
        return t;
    }

    /// <summary>
    /// The pivot is at the bottom-left corner, at 8 pixels a world unit.
    /// </summary>
    static Sprite SpriteOf(Texture2D t) => Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0, 0), 8);

    /// <summary>
    /// This is a 32-bit FNV-1a hash of the name, so a name always gets the same colour. uint
    /// arithmetic wraps on overflow, and the low three bytes become red, green and blue.
    /// </summary>
    static Color Hue(string s)
    {
        uint h = 2166136261;
        foreach (char ch in s) h = (h ^ ch) * 16777619;
        return new Color((h & 255) / 255f, (h >> 8 & 255) / 255f, (h >> 16 & 255) / 255f);
    }
}
