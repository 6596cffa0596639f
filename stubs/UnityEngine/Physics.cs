// Stand-in for Unity's physics as the game uses it: Rigidbody, Collider and BoxCollider, with
// trigger messages. Each frame, pairs of active colliders of which one has a Rigidbody and whose
// world boxes overlap get OnTriggerEnter when they start to overlap and OnTriggerExit when they part.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// useGravity and isKinematic are only stored: nothing in this stub moves a body, unlike Unity,
    /// whose physics applies gravity to bodies that are not kinematic.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        static readonly List<Collider> all = new List<Collider>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        bool registered;
        public bool enabled = true;
        public bool isTrigger;

        internal void Register()
        {
            if (registered) return;
            registered = true;
            all.Add(this);
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal virtual void GetBounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }

        bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

        internal static void StepTriggers()
        {
            all.RemoveAll(c => c.destroyed);
            var live = all.FindAll(c => c.Live);
            var bounds = new (Vector3 min, Vector3 max)[live.Count];
            for (int i = 0; i < live.Count; i++) live[i].GetBounds(out bounds[i].min, out bounds[i].max);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // isTrigger is never read, so any such overlapping pair gets the messages,
                    // unlike Unity, which sends OnTriggerEnter and OnTriggerExit only when at
                    // least one of the two colliders is a trigger.
                    if ((ra == null && rb == null) || ra == rb) continue;
                    if (Overlap(bounds[i], bounds[j])) now.Add((a, b));
                }
            }
            foreach (var pair in now)
            {
                if (touching.Add(pair)) Notify(pair, "OnTriggerEnter");
            }
            foreach (var pair in new List<(Collider, Collider)>(touching))
            {
                if (now.Contains(pair)) continue;
                touching.Remove(pair);
                Notify(pair, "OnTriggerExit");
            }
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y
                && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }

        static void Notify((Collider a, Collider b) pair, string message)
        {
            if (pair.a.Live && pair.b.Live) pair.a.gameObject.SendMessage(message, pair.b);
            if (pair.a.Live && pair.b.Live) pair.b.gameObject.SendMessage(message, pair.a);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>The world box around the turned and scaled box.</summary>
        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            // Contact is tested on the axis-aligned world box around the turned box, so turned
            // boxes can touch here where Unity's exact box test would find no contact.
            Vector3 c = transform.TransformPoint(center);
            Vector3 h = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
            Vector3 e = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            min = c - e;
            max = c + e;
        }
    }
}
