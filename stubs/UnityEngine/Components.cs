// Stand-in for Unity's engine components: Animator (a state table from prefab data, with
// animation events), AudioSource (prints what it plays), 2D physics bodies and colliders (velocity
// is integrated; contacts come from the host), renderers and cameras.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    /// <summary>
    /// States come from the prefab: [{"name", "length" (seconds; 0 holds), "trigger" (the trigger
    /// that enters it), "bool" ("Name=true"), "events": [[time, "Message"], ...], "next"}]. An event
    /// is sent to the object by SendMessage when the state's time passes it; "next" follows the end.
    /// </summary>
    public class Animator : Behaviour
    {
        internal class State { public string name, trigger, boolCond, next; public float length; public List<(float t, string fn)> events = new List<(float, string)>(); }
        internal List<State> states = new List<State>();
        internal string defaultState;
        State current;
        float time;
        /// <summary>Triggers and bool conditions ("name=true") set by scripts, applied at the animator's own update, as in Unity.</summary>
        readonly List<string> pending = new List<string>();
        public float speed = 1;

        internal void Configure(JsonArray data, string def)
        {
            states = data.Select(d => new State
            {
                name = (string)d["name"],
                trigger = (string)d["trigger"],
                boolCond = (string)d["bool"],
                next = (string)d["next"],
                length = d["length"] != null ? (float)d["length"] : 0,
                events = d["events"]?.AsArray().Select(e => ((float)e[0], (string)e[1])).ToList() ?? new List<(float, string)>()
            }).ToList();
            defaultState = def ?? states.FirstOrDefault()?.name;
        }

        internal override void OnCloned() { states = states.ToList(); current = null; time = 0; pending.Clear(); }
        internal void Restart() { pending.Clear(); Enter(defaultState); }

        void Enter(string name)
        {
            current = states.FirstOrDefault(s => s.name == name);
            time = 0;
            if (current != null) Fire(-1, 0);
        }

        void Fire(float from, float to)
        {
            var s = current;
            foreach (var e in s.events.ToList())
                if (e.t > from && e.t <= to && current == s) go.SendMessage(e.fn, null);
        }

        /// <summary>
        /// The layer index is ignored and every call reads the one state table, whereas Unity keeps
        /// a separate current state for each layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (current == null) Enter(defaultState);
            return new AnimatorStateInfo { state = current?.name };
        }
        public void Play(string stateName, int layer, float normalizedTime) { Enter(stateName); time = normalizedTime * (current?.length ?? 0); }
        public void SetTrigger(string name) => pending.Add(name);
        public void SetBool(string name, bool value) => pending.Add(name + "=" + (value ? "true" : "false"));
        public void StopPlayback() { }
        public void Update(float deltaTime) => EngineUpdate(deltaTime);

        internal override void EngineUpdate(float dt)
        {
            if (!enabledField) return;
            if (current == null) { Enter(defaultState); if (current == null) return; }
            var set = pending.ToList(); pending.Clear();
            foreach (var p in set)
            {
                var t = states.FirstOrDefault(x => x.trigger == p); var b = states.FirstOrDefault(x => x.boolCond == p);
                if (t != null) Enter(t.name); else if (b != null && b != current) Enter(b.name);
            }
            float from = time;
            time += dt * speed;
            var s = current;
            Fire(from, time);
            if (current == s && s.length > 0 && time >= s.length && from < s.length && s.next != null) Enter(s.next);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        float vol = 1;
        /// <summary>A playing source going silent or audible again (a music fade) is printed.</summary>
        public float volume { get => vol; set { if (isPlaying && (value <= 0) != (vol <= 0)) EngineHost.Print($"[sound] {(value <= 0 ? "mute" : "unmute")} {clip?.name}"); vol = value; } }
        public float pitch { get; set; } = 1;
        /// <summary>
        /// This stays true until Stop is called, even after a non-looping clip would have ended; in
        /// Unity it turns false when such a clip finishes.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; EngineHost.Print($"[sound] {(loop ? "music" : "play")} {clip?.name}"); }
        public void PlayOneShot(AudioClip c) => EngineHost.Print($"[sound] {c?.name}");
        public void Stop() { if (isPlaying) EngineHost.Print($"[sound] stop {clip?.name}"); isPlaying = false; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1;
        /// <summary>
        /// Gravity scale starts at 0 here, so a new body does not fall; Unity's default is 1.
        /// </summary>
        public float gravityScale { get; set; }
        /// <summary>
        /// Velocity changes at once by force / mass * 0.02, so force (10, 0) on mass 2 adds (0.1,
        /// 0); Unity applies the force during the next physics step.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force / mass * 0.02f;
        internal override void EngineUpdate(float dt)
        {
            velocity += new Vector2(0, -9.81f * gravityScale * dt);
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Collider2D collider => gameObject.GetComponent<Collider2D>();
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing here, while Unity's Clear removes the trail's points.
        /// </summary>
        public void Clear() { }
    }

    public class Camera : Behaviour
    {
        static Camera fallback;
        public float orthographicSize { get; set; } = 5;
        /// <summary>
        /// Any camera found in the active hierarchy is returned, whatever its tag, and if there is
        /// none a new one is made and kept; Unity returns the first enabled camera tagged
        /// MainCamera, or null.
        /// </summary>
        public static Camera main => EngineHost.roots.SelectMany(r => Lifecycle.Walk(r)).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null)
                                     ?? (fallback ??= new GameObject("Main Camera", true).AddInternal(new Camera()));
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
    }

    public class Canvas : Behaviour { }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
