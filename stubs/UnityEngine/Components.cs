// Stand-in for the Unity engine: sprites, audio, particles, animation and 2D trigger colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        float vol = 1;
        public bool isPlaying { get; private set; }
        /// <summary>Clamped to 0..1, as Unity does.</summary>
        public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }

        /// <summary>
        /// Only marks isPlaying and prints the name; nothing is heard, and isPlaying stays true
        /// until Stop, unlike Unity, which clears it when the clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("Sound: " + name);
        }

        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        /// <summary>How long the system stays alive after Play.</summary>
        public float duration = 1;
        public bool playOnAwake = true;
        public bool enableEmission = true;
        double aliveUntil = -1;

        internal override void OnActivated() { if (playOnAwake) Play(); }

        /// <summary>
        /// Emits nothing: IsAlive is true for duration seconds after Play, unlike Unity, which asks
        /// whether particles remain.
        /// </summary>
        public void Play() { aliveUntil = Time.timeD + duration; }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) p.Play();
        }


        public bool IsAlive(bool withChildren = true)
        {
            return (withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }).Any(p => Time.timeD < p.aliveUntil);
        }
    }

    public class Animation : Behaviour
    {
        string playing;
        public void Play(string animation) { playing = animation; }
        public bool IsPlaying(string animation) { return enabled && playing == animation; }
    }

    public class Animator : Behaviour { }

    public class Collider2D : Behaviour
    {
        static int ids;
        internal readonly int id = ++ids;
        /// <summary>
        /// Only BoxCollider2D reports bounds, so other collider types never touch anything in this
        /// stub.
        /// </summary>
        internal virtual bool Bounds(out Vector2 min, out Vector2 max) { min = max = Vector2.zero; return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        internal override bool Bounds(out Vector2 min, out Vector2 max)
        {
            var corners = new List<Vector3>();
            for (int i = -1; i <= 1; i += 2)
                for (int j = -1; j <= 1; j += 2)
                    corners.Add(transform.TransformPoint(new Vector3(offset.x + i * size.x / 2, offset.y + j * size.y / 2, 0)));
            min = new Vector2(corners.Min(c => c.x), corners.Min(c => c.y));
            max = new Vector2(corners.Max(c => c.x), corners.Max(c => c.y));
            return true;
        }
    }

    /// <summary>The 2D trigger pass run each frame after Update.</summary>
    internal static class Physics2D
    {
        static Dictionary<long, Collider2D[]> touching = new Dictionary<long, Collider2D[]>();

        internal static void Reset() { touching.Clear(); }

        static bool On(Collider2D c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

        static void Send(Collider2D to, string message, Collider2D other)
        {
            if (to.destroyed) return;
            foreach (MonoBehaviour s in to.GetComponents<MonoBehaviour>())
                if (!s.destroyed) Engine.Call(s, message, other, true);
        }

        internal static void Step()
        {
            var colliders = Engine.objects.ToArray().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.GetComponents<Collider2D>()).Where(On).ToList();
            var boxes = new Dictionary<Collider2D, Vector2[]>();
            foreach (Collider2D c in colliders)
            {
                Vector2 min, max;
                if (c.Bounds(out min, out max)) boxes[c] = new[] { min, max };
            }
            var now = new Dictionary<long, Collider2D[]>();
            var list = boxes.Keys.ToList();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                {
                    Vector2[] a = boxes[list[i]], b = boxes[list[j]];
                    // Any two overlapping boxes get trigger messages here, while Unity also needs
                    // one of them to be a trigger and a Rigidbody2D on the pair.
                    if (a[0].x < b[1].x && b[0].x < a[1].x && a[0].y < b[1].y && b[0].y < a[1].y)
                    {
                        Collider2D p = list[i].id < list[j].id ? list[i] : list[j], q = p == list[i] ? list[j] : list[i];
                        now[(long)p.id << 32 | (uint)q.id] = new[] { p, q };
                    }
                }
            foreach (var pair in touching.Where(kv => !now.ContainsKey(kv.Key)).ToList())
            {
                Send(pair.Value[0], "OnTriggerExit2D", pair.Value[1]);
                Send(pair.Value[1], "OnTriggerExit2D", pair.Value[0]);
            }
            foreach (var pair in now)
            {
                string message = touching.ContainsKey(pair.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                if (!On(pair.Value[0]) || !On(pair.Value[1])) continue;
                Send(pair.Value[0], message, pair.Value[1]);
                Send(pair.Value[1], message, pair.Value[0]);
            }
            touching = now;
        }
    }
}
