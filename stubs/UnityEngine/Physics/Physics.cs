// Stand-in for Unity's UnityEngine.Physics: sphere overlaps, trigger/collision messages and raycasts (engine stub; not Unity's code).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public const int DefaultRaycastLayers = -5;

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) x, (Collider, Collider) y) =>
                (ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2)) ||
                (ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1));
            public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }

        // Touching pairs from the last tick, with whether they met as a trigger.
        static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>(new PairComparer());

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (var c in Engine.All<Collider>()) if (c.live) list.Add(c);
            return list;
        }

        internal static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (var rb in new List<Rigidbody>(Engine.All<Rigidbody>())) if (rb != null) rb.Step(dt);

            var cols = LiveColliders();
            var bodies = new Rigidbody[cols.Count];
            for (int i = 0; i < cols.Count; i++) bodies[i] = cols[i].attachedRigidbody;
            var now = new Dictionary<(Collider, Collider), bool>(new PairComparer());
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (ReferenceEquals(ra, rb)) continue; // same body, or neither has one
                    bool trigger = cols[i].isTrigger || cols[j].isTrigger;
                    if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    float r = cols[i].worldRadius + cols[j].worldRadius;
                    // Overlapping pairs are only recorded for messages, and the bodies pass
                    // through each other. Unity's solver would push colliding bodies apart.
                    if ((cols[i].worldCenter - cols[j].worldCenter).sqrMagnitude <= r * r) now[(cols[i], cols[j])] = trigger;
                }

            var enters = new List<KeyValuePair<(Collider, Collider), bool>>();
            foreach (var kv in now) if (!touching.ContainsKey(kv.Key)) enters.Add(kv);
            var exits = new List<KeyValuePair<(Collider, Collider), bool>>();
            foreach (var kv in touching)
                if (!now.ContainsKey(kv.Key) && kv.Key.Item1.live && kv.Key.Item2.live) exits.Add(kv);
            touching = now;

            // Only Enter and Exit messages are sent here. Unity also sends OnTriggerStay and
            // OnCollisionStay on each physics step while a pair keeps touching.
            foreach (var kv in exits) Notify(kv.Key.Item1, kv.Key.Item2, kv.Value ? "OnTriggerExit" : "OnCollisionExit");
            foreach (var kv in enters) Notify(kv.Key.Item1, kv.Key.Item2, kv.Value ? "OnTriggerEnter" : "OnCollisionEnter");
        }

        static void Notify(Collider a, Collider b, string message)
        {
            bool trigger = message.StartsWith("OnTrigger");
            Send(a, b, message, trigger);
            Send(b, a, message, trigger);
        }

        static void Send(Collider self, Collider other, string message, bool trigger)
        {
            if (self == null || other == null) return;
            object arg = other;
            if (!trigger)
            {
                var mine = self.attachedRigidbody;
                var theirs = other.attachedRigidbody;
                Vector3 v = (theirs != null ? theirs.velocity : Vector3.zero) - (mine != null ? mine.velocity : Vector3.zero);
                arg = new Collision { collider = other, rigidbody = theirs, relativeVelocity = v };
            }
            GameObject go = self.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != go && body.gameObject != null)
                body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, DefaultRaycastLayers);

        // Nearest enabled sphere in front of the ray (triggers included); layers are not modelled.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 o = ray.origin, d = ray.direction.normalized;
            float best = float.PositiveInfinity;
            foreach (var c in LiveColliders())
            {
                Vector3 oc = c.worldCenter - o;
                float r = c.worldRadius, along = Vector3.Dot(oc, d);
                float h = r * r - (oc.sqrMagnitude - along * along);
                if (h < 0f) continue;
                float t = along - Mathf.Sqrt(h);
                if (t < 0f || t > maxDistance || t >= best) continue;
                best = t;
                hitInfo.m_Collider = c;
                hitInfo.m_Distance = t;
                hitInfo.m_Point = o + d * t;
                hitInfo.m_Normal = r > 0f ? (hitInfo.m_Point - c.worldCenter) / r : -d;
            }
            return hitInfo.m_Collider != null;
        }
    }
}
