// Stand-in for the Unity engine's physics: axis-aligned box colliders, bodies that move by their
// velocity and are blocked by solid colliders, collision and trigger messages, raycasts by layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        public int value;
        static List<string> s_Names = new List<string> { "Default" };

        // The project's layer table: a name takes the next free layer the first time it is asked for.
        public static int NameToLayer(string layerName)
        {
            if (!s_Names.Contains(layerName)) s_Names.Add(layerName);
            return s_Names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();

        static List<BoxCollider> Colliders()
        {
            var all = new List<BoxCollider>();
            foreach (GameObject g in GameObject.s_All)
            {
                if (g.activeInHierarchy) all.AddRange(g.m_Components.FindAll(c => c is BoxCollider b && b.enabled).ConvertAll(c => (BoxCollider)c));
            }
            return all;
        }

        static Vector3 Center(BoxCollider c) => c.transform.position + c.center;

        static bool Overlap(BoxCollider a, Vector3 at, BoxCollider b)
        {
            Vector3 d = at + a.center - Center(b);
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) >= (a.size[i] + b.size[i]) / 2 - 1e-4f) return false;
            }
            return true;
        }

        static (Collider, Collider) Pair(Collider a, Collider b) => a.m_Id < b.m_Id ? (a, b) : (b, a);

        // The nearest collider on the mask's layers that the ray enters within maxDistance; a collider
        // that the ray starts inside is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            direction = direction.normalized;
            foreach (BoxCollider c in Colliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    float min = Center(c)[i] - c.size[i] / 2, max = Center(c)[i] + c.size[i] / 2;
                    if (direction[i] == 0)
                    {
                        if (origin[i] < min || origin[i] > max) far = -1;
                        continue;
                    }
                    float t1 = (min - origin[i]) / direction[i], t2 = (max - origin[i]) / direction[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > 0 && near <= far && (hitInfo.collider == null || near < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { distance = near, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        // One fixed step: each body moves axis by axis and stops at the face of a solid collider it
        // would enter; then each new pair (one side with a body) gets OnCollisionEnter when both are
        // solid and touching, or OnTriggerEnter when either is a trigger and they overlap.
        internal static void Step(float deltaTime)
        {
            List<BoxCollider> all = Colliders();
            var contacts = new HashSet<(Collider, Collider)>();
            var bodies = new List<BoxCollider>();
            foreach (BoxCollider a in all)
            {
                Rigidbody body = a.GetComponent<Rigidbody>();
                if (body == null) continue;
                bodies.Add(a);
                Vector3 p = a.transform.position;
                for (int i = 0; i < 3 && !a.isTrigger; i++)
                {
                    Vector3 from = p;
                    p[i] += body.velocity[i] * deltaTime;
                    foreach (BoxCollider b in all)
                    {
                        if (b == a || b.isTrigger || !Overlap(a, p, b) || Overlap(a, from, b)) continue;
                        p[i] = Center(b)[i] + Math.Sign(from[i] - p[i]) * (a.size[i] + b.size[i]) / 2 - a.center[i];
                        contacts.Add(Pair(a, b));
                    }
                }
                a.transform.position = a.isTrigger ? p + body.velocity * deltaTime : p;
            }
            foreach (BoxCollider a in bodies)
            {
                foreach (BoxCollider b in all)
                {
                    if (b.gameObject != a.gameObject && Overlap(a, a.transform.position, b)) contacts.Add(Pair(a, b));
                }
            }
            foreach (var (a, b) in contacts)
            {
                if (s_Contacts.Contains((a, b))) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter", b);
                    Send(b, "OnTriggerEnter", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                    Send(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                }
            }
            s_Contacts = contacts;
        }

        static void Send(Collider to, string message, object arg)
        {
            foreach (Component c in to.gameObject.m_Components.ToArray())
            {
                if (c is MonoBehaviour) Loop.Send(c, message, arg);
            }
        }
    }
}
