// Stands in for the engine's 2D physics, as plainly as the physics toy needs: a body falls and
// moves by its velocity, and a box touching another box that is not of its own body reports
// OnCollisionEnter2D to both sides' objects once per contact.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public void WakeUp() { }

        internal static void Simulate(float dt)
        {
            var bodies = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToArray();
            foreach (Rigidbody2D rb in bodies)
            {
                if (rb.isKinematic) continue;
                rb.velocity += new Vector2(0, -9.81f) * rb.gravityScale * dt;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }
            var boxes = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider2D>()).ToArray();
            foreach (BoxCollider2D a in boxes)
                foreach (BoxCollider2D b in boxes)
                {
                    if (a == b || a.GetComponentInParent<Rigidbody2D>() == b.GetComponentInParent<Rigidbody2D>()) continue;
                    bool touch = a.Overlaps(b);
                    if (touch && a.touching.Add(b)) Engine.SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    else if (!touch) a.touching.Remove(b);
                }
        }
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        [System.NonSerialized] internal HashSet<BoxCollider2D> touching = new HashSet<BoxCollider2D>();

        internal bool Overlaps(BoxCollider2D o)
        {
            Vector3 p = transform.position, q = o.transform.position;
            Vector3 s = Vector3.Scale(transform.lossyScale, size), t = Vector3.Scale(o.transform.lossyScale, o.size);
            return Mathf.Abs(p.x - q.x) * 2 < Mathf.Abs(s.x) + Mathf.Abs(t.x) && Mathf.Abs(p.y - q.y) * 2 < Mathf.Abs(s.y) + Mathf.Abs(t.y);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }
}
