// Stand-in of the Unity engine (not Unity's code): plain 2D physics of boxes, once a frame on the
// positions that scripts left: trigger enters first, then falls. Only what src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>Boxes overlap only by more than this in both x and y.</summary>
        const float Slop = 0.01f;
        const float FallSpeed = 10;
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Reset() => touching.Clear();

        /// <summary>Hits a collider on a layer in the mask that holds the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
            => new RaycastHit2D
            {
                collider = Boxes().FirstOrDefault(box => (layerMask & 1 << box.gameObject.layer) != 0
                    && Math.Abs(origin.x - box.transform.position.x) <= box.size.x / 2
                    && Math.Abs(origin.y - box.transform.position.y) <= box.size.y / 2)
            };

        static List<BoxCollider2D> Boxes()
            => Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(box => box.enabled).ToList();

        static float Overlap(float a, float b, float sizeA, float sizeB) => (sizeA + sizeB) / 2 - Math.Abs(a - b);

        static bool Overlaps(BoxCollider2D a, BoxCollider2D b)
            => Overlap(a.transform.position.x, b.transform.position.x, a.size.x, b.size.x) > Slop
            && Overlap(a.transform.position.y, b.transform.position.y, a.size.y, b.size.y) > Slop;

        internal static void Step()
        {
            var boxes = Boxes();
            var bodies = boxes.Where(box => !box.isTrigger && box.GetComponent<Rigidbody2D>() != null).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (var body in bodies)
                foreach (var trigger in boxes.Where(box => box.isTrigger && Overlaps(body, box)))
                {
                    now.Add((body, trigger));
                    if (touching.Contains((body, trigger))) continue;
                    foreach (var behaviour in body.gameObject.components.OfType<MonoBehaviour>().ToList())
                        if (behaviour.awoken) behaviour.Send("OnTriggerEnter2D", trigger);
                }
            touching = now;

            // A falling body rests on the top of the highest solid below it that it overlaps in x.
            foreach (var body in bodies.Where(b => !b.GetComponent<Rigidbody2D>().isKinematic).OrderBy(b => b.transform.position.y))
            {
                var p = body.transform.position;
                float bottom = p.y - body.size.y / 2 - FallSpeed * Time.deltaTime;
                foreach (var solid in boxes)
                    if (solid != body && !solid.isTrigger && solid.transform.position.y < p.y
                        && Overlap(p.x, solid.transform.position.x, body.size.x, solid.size.x) > Slop)
                        bottom = Math.Max(bottom, solid.transform.position.y + solid.size.y / 2);
                body.transform.position = new Vector3(p.x, bottom + body.size.y / 2, p.z);
            }
        }
    }
}
