// The start: plays Unity's part for the game as a console program. It sets the Resources and data
// folders, registers the two scene builders, loads "Loading", runs frames, and reads commands
// (wait, pointer, tap, drag, hit, screen, quit) from standard input, printing what a player would see.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    public const float Step = 0.05f;
    public static string Root { get; private set; }

    /// <summary>Points the engine at the game's folders and registers the scene builders.</summary>
    public static void Setup(string dataDir)
    {
        Root = FindRoot();
        // Loads the game's and the plug-ins' assemblies, where the prefab data finds its types.
        GC.KeepAlive(new[] { typeof(BaseUI).Assembly, typeof(iTween).Assembly });
        EngineHost.Reset();
        EngineHost.ResourcesPath = Path.Combine(Root, "Resources");
        Application.persistentDataPath = dataDir;
        foreach (var scene in new[] { "Loading", "Game" })
            EngineHost.SceneBuilders[scene] = () => BuildScene(scene);
        Text.Changed = (t, v) => { if (v != "" && IsToast(t.transform)) EngineHost.Print("[toast] " + v); };
        // The servers the game calls, on loopback, with the hosts it names mapped to them (STAND_INS=off|empty).
        StandIns.Start(Environment.GetEnvironmentVariable("STAND_INS"));
    }

    static string FindRoot([System.Runtime.CompilerServices.CallerFilePath] string source = "")
    {
        foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, Path.GetDirectoryName(source) })
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Resources", "Json")) && Directory.Exists(Path.Combine(d.FullName, "player"))) return d.FullName;
        throw new DirectoryNotFoundException("the game's Resources folder");
    }

    static bool IsToast(Transform t)
    {
        for (; t != null; t = t.parent) if (t.GetComponent<commonTips>() != null) return true;
        return false;
    }

    /// <summary>A scene is a folder of root objects in the plain prefab format, built in file-name order.</summary>
    static void BuildScene(string scene)
    {
        foreach (var file in Directory.GetFiles(Path.Combine(Root, "player", "Scenes", scene), "*.json").OrderBy(f => f))
            Prefab.Build(JsonNode.Parse(File.ReadAllText(file)), null, false);
    }

    public static void Start()
    {
        EngineHost.LoadScene("Loading");
        EngineHost.Step(Step);
    }

    static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Setup(Environment.GetEnvironmentVariable("PLAYER_DATA") ?? Path.Combine(FindRoot(), ".playerdata"));
        // A local-mode build (BraleTecDataMgr.isLocal, the developers' switch): PLAYER_LOCAL=1.
        BraleTecDataMgr.isLocal = Environment.GetEnvironmentVariable("PLAYER_LOCAL") == "1";
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (!Execute(line)) break;
        }
        Quit();
    }

    /// <summary>Runs one command; false after quit.</summary>
    public static bool Execute(string line)
    {
        var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        try
        {
            switch (parts[0])
            {
                case "wait": EngineHost.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture), Step); break;
                case "pointer": var xy = arg.Split(' '); Input.mousePosition = new Vector3(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture), 0); break;
                case "tap": Tap(arg); EngineHost.Step(Step); break;
                case "drag": var ab = arg.Split(' '); Drag(int.Parse(ab[0]), int.Parse(ab[1])); EngineHost.Step(Step); break;
                case "hit": Hit(arg); EngineHost.Step(Step); break;
                case "screen": Screen(); break;
                case "pause": case "resume": Pause(parts[0] == "pause"); EngineHost.Step(Step); break;
                case "quit": return false;
                default: EngineHost.Print("commands: wait S | pointer X Y | tap [PATH:]Type.Method [arg] | tap PATH | drag FROM TO | hit PATH | pause | resume | screen | quit"); break;
            }
        }
        catch (Exception ex) when (!(ex is OutOfMemoryException))
        {
            EngineHost.Print("! " + ex.Message);
        }
        return true;
    }

    /// <summary>The app goes to the background or comes back: OnApplicationPause, as Unity sends it.</summary>
    static void Pause(bool paused)
    {
        foreach (var go in Active<MonoBehaviour>().Select(m => m.gameObject).Distinct().ToArray()) EngineHost.Send(go, "OnApplicationPause", paused);
    }

    public static void Quit()
    {
        foreach (var mb in Active<MonoBehaviour>()) EngineHost.Send(mb.gameObject, "OnApplicationQuit", null);
        PlayerPrefs.Save();
    }

    /// <summary>Objects by path: the first name is a scene root (or any active object of that name).</summary>
    public static GameObject Find(string path)
    {
        var names = path.Split('/', 2);
        var root = EngineHost.Roots.FirstOrDefault(r => r.name == names[0] && r.activeInHierarchy)?.transform ?? GameObject.Find(names[0])?.transform;
        var t = root;
        // A name may end in #N: the N-th child of that name (from 1), where several share it.
        foreach (var part in names.Length == 1 ? new string[0] : names[1].Split('/'))
        {
            var p = part.Split('#');
            t = t?.Cast<Transform>().Where(c => c.name == p[0]).Skip(p.Length > 1 ? int.Parse(p[1]) - 1 : 0).FirstOrDefault();
        }
        return t?.gameObject ?? throw new ArgumentException("no object " + path);
    }

    public static T[] Active<T>() => EngineHost.Roots.SelectMany(All).Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

    static System.Collections.Generic.IEnumerable<GameObject> All(GameObject g) =>
        new[] { g }.Concat(g.transform.Cast<Transform>().SelectMany(c => All(c.gameObject)));

    static void Tap(string arg)
    {
        var sp = arg.Split(' ', 2);
        string target = sp[0], value = sp.Length > 1 ? sp[1] : null;
        int colon = target.LastIndexOf(':'), dot = target.LastIndexOf('.');
        if (dot < 0)
        {
            var go = Find(target);
            foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData { position = go.transform.position });
            return;
        }
        string typeName = target.Substring(colon + 1, dot - colon - 1), method = target.Substring(dot + 1);
        var type = Prefab.FindType(typeName);
        MonoBehaviour mb;
        if (colon > 0) mb = Find(target.Substring(0, colon)).GetComponents<MonoBehaviour>().FirstOrDefault(type.IsInstanceOfType);
        else
        {
            var found = Active<MonoBehaviour>().Where(type.IsInstanceOfType).ToArray();
            if (found.Length > 1) EngineHost.Print($"  ({found.Length} objects carry {typeName}; the first is used: {PathOf(found[0].transform)})");
            mb = found.FirstOrDefault();
        }
        if (mb == null) throw new ArgumentException("no active " + typeName);
        object a = value == null ? null : value.Length > 1 && value[0] == '"' && value[^1] == '"' ? value[1..^1] : int.TryParse(value, out int n) ? n : (object)value;
        if (!EngineHost.Call(mb, method, a)) throw new ArgumentException($"{typeName} has no method {method}");
    }

    static void Drag(int from, int to)
    {
        var boxes = SynthesisMgr.ins.AllBoxList;
        var item = PieceIn(boxes[from]) ?? throw new ArgumentException("box " + from + " holds no piece");
        Vector2 a = boxes[from].position, b = boxes[to].position;
        // A finger's drag spans frames: it begins on the piece, moves over a few frames, and ends on the target.
        item.OnBeginDrag(new PointerEventData { position = a });
        for (int i = 1; i <= 3; i++) { EngineHost.Step(Step); if (item != null) item.OnDrag(new PointerEventData { position = Vector3.Lerp(a, b, i / 3f) }); }
        if (item != null) item.OnEndDrag(new PointerEventData { position = b });
    }

    static ItemBall PieceIn(Transform box) =>
        box.Cast<Transform>().Select(c => c.GetComponent<ItemBall>()).FirstOrDefault(i => i != null && i.gameObject.activeInHierarchy);

    /// <summary>The physics stand-in: the next flying ball touches the object.</summary>
    static void Hit(string path)
    {
        var target = Find(path);
        var flying = Active<Ball>().Where(b => b.state == BallState.Battle).ToArray();
        var ball = flying.FirstOrDefault() ?? throw new ArgumentException("no ball is flying");
        EngineHost.Print($"  ({flying.Length} flying; a ball of damage {ball.num} touches {target.name})");
        EngineHost.Contact(ball.gameObject, target);
    }

    public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>Prints the active windows and objects with their Text values and images.</summary>
    static void Screen()
    {
        foreach (var root in EngineHost.Roots.Where(r => r.activeInHierarchy)) Print(root.transform, 0);
    }

    /// <summary>Objects with nothing to show are not printed; their names lead the next line down (path).</summary>
    static void Print(Transform t, int depth, string path = "")
    {
        var texts = t.gameObject.GetComponents<Text>().Where(x => x.text != "").Select(x => "\"" + x.text + "\"");
        var images = t.gameObject.GetComponents<Image>().Where(x => x.sprite != null || x.fillAmount < 1)
            .Select(x => "[" + (x.sprite != null ? x.sprite.name : "fill") + (x.fillAmount < 1 ? " " + x.fillAmount.ToString("0.###") : "") + "]");
        float z = t.localEulerAngles.z > 180 ? t.localEulerAngles.z - 360 : t.localEulerAngles.z;
        var marks = new[] { t.gameObject.tag == "Untagged" ? "" : "#" + t.gameObject.tag, Math.Abs(z) < 0.5f ? "" : "rot " + z.ToString("0"),
            t.GetComponent<iTween>() != null ? "moving" : "", t.GetComponent<IPointerClickHandler>() != null ? "tap" : "",
            t.GetComponent<Button>() != null ? "button" : "", t.GetComponent<InputField>() != null ? "input" : "",
            t.GetComponent<DragonBones.UnityArmatureComponent>() is { } arm && arm.animation.lastAnimationName != null ? "anim " + arm.animation.lastAnimationName : "" }.Where(m => m != "");
        var extra = string.Join(" ", marks.Concat(texts).Concat(images));
        bool window = t.GetComponent<BaseUI>() != null, shown = extra != "" || window || depth == 0;
        if (shown) EngineHost.Print(new string(' ', depth * 2) + (window ? "window " : "") + path + t.name + (extra == "" ? "" : " " + extra));
        foreach (Transform c in t) if (c.gameObject.activeSelf) Print(c, shown ? depth + 1 : depth, shown ? "" : path + t.name + "/");
    }
}
