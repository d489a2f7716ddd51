// Stand-in for the iTween tweening plugin: each call adds an iTween component to the target whose
// Update advances the tween by Time.deltaTime (delay, time, easetype, looptype, islocal) and sends
// the "onupdate"/"oncomplete" messages by name; a finished tween destroys its component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only three ease types exist here, where iTween has many more (spring, bounce, the easeIn and
    /// easeInOut families and others); a string naming one this stub lacks falls back to
    /// easeOutExpo through ToEnum.
    /// </summary>
    public enum EaseType { linear, easeOutQuart, easeOutExpo }
    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, Scale, Color, Value, Audio }

    static int created;

    Kind kind;
    Hashtable args;
    int order;
    float delay, time, elapsed;
    EaseType ease;
    LoopType loop;
    bool local, started, stopped;

    Vector3 from3, to3;
    Vector3[] path;
    Graphic[] graphics;
    Color[] fromColors, toColors;
    float fromF, toF, fromPitch, toPitch;
    AudioSource audioSource;

    /// <summary>Builds the argument table from key, value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        // An odd count throws here, where iTween logs an error and returns null.
        if (args.Length % 2 != 0) throw new ArgumentException("iTween.Hash needs key, value pairs");
        Hashtable h = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    /// <summary>Moves to "position" (Vector3 or Transform) or along "path" (Vector3[] or Transform[]).</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

    /// <summary>Scales localScale to "scale".</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

    /// <summary>Sets localScale to "scale" at once, then scales back to the present scale.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        if (target == null) return;
        Hashtable h = Clean(args);
        Vector3 original = target.transform.localScale;
        target.transform.localScale = Vec(h["scale"], false, original);
        h["scale"] = original;
        Launch(target, h, Kind.Scale);
    }

    /// <summary>Tweens the color of the Graphics on the object (and its children unless
    /// "includechildren" is false) to "color" and/or "r", "g", "b", "a".</summary>
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color); }

    /// <summary>Tweens a float from "from" to "to", sending it to the "onupdate" method.</summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

    /// <summary>Tweens the AudioSource's "volume" and "pitch".</summary>
    public static void AudioTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Audio); }

    /// <summary>Stops and removes every tween on the object.</summary>
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>()) t.Kill();
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null) return;
        iTween t = target.AddComponent<iTween>();
        Hashtable h = Clean(args);
        t.kind = kind;
        t.args = h;
        t.order = ++created;
        // Only "time" sets the duration here; iTween also accepts "speed" and works the time out
        // from the distance, an argument this stub ignores.
        t.time = h.ContainsKey("time") ? Num(h["time"]) : 1f;
        t.delay = h.ContainsKey("delay") ? Num(h["delay"]) : 0f;
        t.ease = ToEnum(h["easetype"], EaseType.easeOutExpo);
        t.loop = ToEnum(h["looptype"], LoopType.none);
        t.local = h["islocal"] is bool b && b;
    }

    /// <summary>A copy of the arguments with lower-case keys.</summary>
    static Hashtable Clean(Hashtable args)
    {
        Hashtable h = new Hashtable();
        if (args != null)
            foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLowerInvariant()] = e.Value;
        return h;
    }

    static float Num(object v)
    {
        return v == null ? 0f : Convert.ToSingle(v, CultureInfo.InvariantCulture);
    }

    static T ToEnum<T>(object v, T fallback) where T : struct
    {
        if (v is T t) return t;
        T parsed;
        if (v is string s && Enum.TryParse(s, true, out parsed)) return parsed;
        return fallback;
    }

    static Vector3 Vec(object v, bool local, Vector3 fallback)
    {
        if (v is Vector3 p) return p;
        if (v is Vector2 p2) return p2;
        if (v is Transform tr) return local ? tr.localPosition : tr.position;
        return fallback;
    }

    void Kill()
    {
        stopped = true;
        Destroy(this);
    }

    void Update()
    {
        if (stopped) return;
        if (args == null) { Kill(); return; } // a copy made by Instantiate carries no tween
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!started)
        {
            started = true;
            // A newer tween of the same kind replaces an older one on the same object.
            foreach (iTween other in gameObject.GetComponents<iTween>())
                if (other != this && !other.stopped && other.kind == kind && other.order < order) other.Kill();
            Begin();
        }

        float run = elapsed - delay, p;
        bool done = false;
        if (time <= 0f) { p = 1f; done = true; }
        else
        {
            float cycles = run / time;
            if (loop == LoopType.none)
            {
                done = cycles >= 1f;
                p = done ? 1f : cycles;
            }
            else
            {
                int n = (int)Math.Floor(cycles);
                p = cycles - n;
                if (loop == LoopType.pingPong && n % 2 == 1) p = 1f - p;
            }
        }
        float value = Apply(Ease(ease, p));

        Notify("onupdate", kind == Kind.Value ? (object)value : null);
        if (done)
        {
            Kill();
            Notify("oncomplete", null);
        }
    }

    /// <summary>Sends the message named by key ("onupdate", "oncomplete") to key + "target" (or this
    /// object), with value, else key + "params" when given.</summary>
    void Notify(string key, object value)
    {
        object method = args[key];
        if (method == null) return;
        GameObject receiver = args[key + "target"] as GameObject ?? gameObject;
        if (value != null) receiver.SendMessage(method.ToString(), value);
        else if (args.ContainsKey(key + "params")) receiver.SendMessage(method.ToString(), args[key + "params"]);
        else receiver.SendMessage(method.ToString());
    }

    /// <summary>Reads the start values when the tween starts running (after its delay).</summary>
    void Begin()
    {
        switch (kind)
        {
            case Kind.Move:
                from3 = local ? transform.localPosition : transform.position;
                to3 = Vec(args["position"], local, from3);
                path = Path(args["path"]);
                if (path != null && !(args["movetopath"] is bool m && !m) && path[0] != from3)
                {
                    Vector3[] withStart = new Vector3[path.Length + 1];
                    withStart[0] = from3;
                    Array.Copy(path, 0, withStart, 1, path.Length);
                    path = withStart;
                }
                break;
            case Kind.Scale:
                from3 = transform.localScale;
                to3 = Vec(args["scale"], false, from3);
                break;
            case Kind.Color:
                List<Graphic> found = new List<Graphic>();
                Collect(transform, !(args["includechildren"] is bool c && !c), found);
                graphics = found.ToArray();
                fromColors = new Color[graphics.Length];
                toColors = new Color[graphics.Length];
                for (int i = 0; i < graphics.Length; i++)
                {
                    Color start = graphics[i].color;
                    Color end = args["color"] is Color given ? given : start;
                    if (args.ContainsKey("r")) end.r = Num(args["r"]);
                    if (args.ContainsKey("g")) end.g = Num(args["g"]);
                    if (args.ContainsKey("b")) end.b = Num(args["b"]);
                    if (args.ContainsKey("a")) end.a = Num(args["a"]);
                    fromColors[i] = start;
                    toColors[i] = end;
                }
                break;
            case Kind.Value:
                fromF = Num(args["from"]);
                toF = Num(args["to"]);
                break;
            case Kind.Audio:
                audioSource = args["audiosource"] as AudioSource ?? GetComponent<AudioSource>();
                if (audioSource == null) break;
                fromF = audioSource.volume;
                toF = args.ContainsKey("volume") ? Num(args["volume"]) : fromF;
                fromPitch = audioSource.pitch;
                toPitch = args.ContainsKey("pitch") ? Num(args["pitch"]) : fromPitch;
                break;
        }
    }

    static void Collect(Transform t, bool children, List<Graphic> found)
    {
        found.AddRange(t.gameObject.GetComponents<Graphic>());
        if (!children) return;
        for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), true, found);
    }

    static Vector3[] Path(object v)
    {
        if (v is Vector3[] points && points.Length > 0) return points;
        if (v is IList<Vector3> list && list.Count > 0) return new List<Vector3>(list).ToArray();
        if (v is Transform[] nodes && nodes.Length > 0)
        {
            Vector3[] r = new Vector3[nodes.Length];
            for (int i = 0; i < nodes.Length; i++) r[i] = nodes[i].position;
            return r;
        }
        return null;
    }

    /// <summary>Sets the tweened property at eased progress e; returns the current value of a ValueTo.</summary>
    float Apply(float e)
    {
        switch (kind)
        {
            case Kind.Move:
                Vector3 pos = path != null ? OnPath(path, e) : from3 + (to3 - from3) * e;
                if (local) transform.localPosition = pos; else transform.position = pos;
                break;
            case Kind.Scale:
                transform.localScale = from3 + (to3 - from3) * e;
                break;
            case Kind.Color:
                for (int i = 0; i < graphics.Length; i++)
                {
                    if (graphics[i] == null) continue;
                    Color a = fromColors[i], b = toColors[i];
                    graphics[i].color = new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e,
                                                  a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
                }
                break;
            case Kind.Audio:
                if (audioSource == null) break;
                audioSource.volume = fromF + (toF - fromF) * e;
                audioSource.pitch = fromPitch + (toPitch - fromPitch) * e;
                break;
        }
        return fromF + (toF - fromF) * e;
    }

    /// <summary>The point at fraction e of the polyline's length.</summary>
    static Vector3 OnPath(Vector3[] points, float e)
    {
        // The path is followed as straight segments at even speed by length, where iTween runs the
        // object along a smooth curve through the path's points.
        if (points.Length == 1) return points[0];
        float total = 0f;
        for (int i = 1; i < points.Length; i++) total += Vector3.Distance(points[i - 1], points[i]);
        float want = total * Math.Clamp(e, 0f, 1f);
        for (int i = 1; i < points.Length; i++)
        {
            float seg = Vector3.Distance(points[i - 1], points[i]);
            if (want <= seg && seg > 0f) return points[i - 1] + (points[i] - points[i - 1]) * (want / seg);
            want -= seg;
        }
        return points[points.Length - 1];
    }

    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeOutQuart: { float u = 1f - t; return 1f - u * u * u * u; }
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            default: return t;
        }
    }
}
