// Stand-in for the Unity engine API (UnityEngine.Physics2D): moves Rigidbody2Ds and sends OnTriggerEnter2D/OnTriggerExit2D when bounds start/stop overlapping.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        /// <summary>One step (EngineLoop.Step). Pairs count like Unity's triggers: one is a trigger, one has a Rigidbody2D
        /// (not the same one); overlap is 2D (z ignored). Messages go to the collider's object and its Rigidbody2D's object.</summary>
        internal static void Simulate(float dt)
        {
            List<Collider2D> cols = new List<Collider2D>();
            foreach (GameObject go in GameObject.All.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Rigidbody2D rb && !rb.destroyed) rb.Integrate(dt);
                    else if (c is Collider2D col && !col.destroyed && col.enabled) cols.Add(col);
                }
            }
            Bounds[] bounds = cols.Select(c => c.bounds).ToArray();
            Rigidbody2D[] bodies = cols.Select(c => c.attachedRigidbody).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if ((!cols[i].isTrigger && !cols[j].isTrigger) || (bodies[i] == null && bodies[j] == null) || (bodies[i] != null && bodies[i] == bodies[j])) continue;
                    Bounds a = bounds[i], b = bounds[j];
                    // Compares world axis-aligned boxes, so a rotated box counts as the box around
                    // its corners; Unity tests the rotated shape itself and reports no overlap in
                    // those corner gaps.
                    if (a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y) now.Add(Key(cols[i], cols[j]));
                }
            }
            foreach ((Collider2D, Collider2D) gone in contacts.Where(k => !now.Contains(k)).ToArray())
            {
                contacts.Remove(gone);
                Notify(gone.Item1, gone.Item2, "OnTriggerExit2D");
                Notify(gone.Item2, gone.Item1, "OnTriggerExit2D");
            }
            foreach ((Collider2D, Collider2D) k in now.Where(k => contacts.Add(k)).ToArray())
            {
                Notify(k.Item1, k.Item2, "OnTriggerEnter2D");
                Notify(k.Item2, k.Item1, "OnTriggerEnter2D");
            }
        }

        private static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        private static void Notify(Collider2D self, Collider2D other, string message)
        {
            GameObject go = self.go;
            if (go == null || go.destroyed) return;
            Lifecycle.SendToObject(go, message, new object[] { other });
            Rigidbody2D rb = self.destroyed ? null : self.attachedRigidbody;
            if (rb != null && rb.gameObject != go) Lifecycle.SendToObject(rb.gameObject, message, new object[] { other });
        }

        internal static void Clear() => contacts.Clear();
    }
}
