// Stand-in for Unity's 2D physics, plain: bodies move under gravity and each frame the world
// rectangles of active colliders are compared where one of the pair has a Rigidbody2D. An overlap
// that begins or ends sends OnCollisionEnter2D/Exit2D, or OnTriggerEnter2D/Exit2D where one is a
// trigger, to both objects; an object that goes inactive ends its contacts at once. There is no
// collision response. Also the 3D Collider and BoxCollider that the NGUI buttons carry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public float gravityScale = 1f, angularVelocity;
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
        internal virtual Vector2 Tamano => Vector2.zero;
        /// <summary>The world rectangle: centre and half size, axis-aligned.</summary>
        internal (Vector2 min, Vector2 max) Caja
        {
            get
            {
                Vector3 c = transform.TransformPoint(offset), s = transform.lossyScale;
                var m = new Vector2(Math.Abs(Tamano.x * s.x) / 2, Math.Abs(Tamano.y * s.y) / 2);
                return (new Vector2(c.x - m.x, c.y - m.y), new Vector2(c.x + m.x, c.y + m.y));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Tamano => size;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        internal Collider2D otro;
        internal Vector2 punto;
        public Collider2D collider => otro;
        public GameObject gameObject => otro.gameObject;
        public int GetContacts(ContactPoint2D[] contactos)
        {
            if (contactos.Length == 0) return 0;
            contactos[0].point = punto;
            return 1;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> tocando = new HashSet<(Collider2D, Collider2D)>();
        internal static void Reinicia() => tocando = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Activos() => Host.Activos<Collider2D>().Where(c => c.enabled && !c.destruido).ToList();

        static bool Solapan((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        internal static void Paso(float dt)
        {
            foreach (Rigidbody2D rb in Host.Activos<Rigidbody2D>())
            {
                if (rb.isKinematic) continue;
                rb.velocity = rb.velocity + gravity * (rb.gravityScale * dt);
                rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * dt);
                if (rb.angularVelocity != 0) rb.transform.Rotate(0, 0, rb.angularVelocity * dt);
            }

            // Each collider's rectangle and body are read once a frame, not once a pair.
            var activos = Activos().Select(c => (c, caja: c.Caja, cuerpo: c.attachedRigidbody)).ToList();
            var ahora = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < activos.Count; i++)
                for (int j = i + 1; j < activos.Count; j++)
                {
                    var (a, b) = (activos[i], activos[j]);
                    if ((a.cuerpo == null && b.cuerpo == null) || (a.cuerpo != null && a.cuerpo == b.cuerpo)) continue;
                    if (Solapan(a.caja, b.caja)) ahora.Add((a.c, b.c));
                }
            var antes = tocando;
            tocando = ahora;
            foreach (var par in antes.Where(p => !ahora.Contains(p)).ToList()) Avisa(par, "Exit");
            // A pair that a message ended meanwhile (its object went inactive) enters no more.
            foreach (var par in ahora.Where(p => !antes.Contains(p)).ToList()) if (tocando.Contains(par)) Avisa(par, "Enter");
        }

        /// <summary>As Unity does, an object that goes inactive ends its colliders' contacts at once:
        /// the exit goes to the other side, and once active again its colliders enter afresh.</summary>
        internal static void Suelta(GameObject go)
        {
            foreach (var par in tocando.Where(p => p.Item1.gameObject == go || p.Item2.gameObject == go).ToList())
                if (tocando.Remove(par)) Avisa(par, "Exit");
        }

        static void Avisa((Collider2D a, Collider2D b) par, string cuando)
        {
            bool disparador = par.a.isTrigger || par.b.isTrigger;
            var (amin, amax) = par.a.Caja; var (bmin, bmax) = par.b.Caja;
            var punto = new Vector2((Math.Max(amin.x, bmin.x) + Math.Min(amax.x, bmax.x)) / 2, (Math.Max(amin.y, bmin.y) + Math.Min(amax.y, bmax.y)) / 2);
            foreach (var (yo, otro) in new[] { (par.a, par.b), (par.b, par.a) })
            {
                if (!yo.gameObject.activeInHierarchy) continue;
                if (disparador) yo.gameObject.SendMessage("OnTrigger" + cuando + "2D", otro);
                else yo.gameObject.SendMessage("OnCollision" + cuando + "2D", new Collision2D { otro = otro, punto = punto });
            }
        }

        /// <summary>Crosses the ray with the colliders' rectangles; the nearest hit first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origen, Vector2 direccion, float distancia = float.PositiveInfinity)
        {
            var hits = new List<(float distancia, RaycastHit2D hit)>();
            foreach (Collider2D c in Activos())
            {
                var (min, max) = c.Caja;
                float t0 = 0, t1 = distancia;
                if (!Corta(origen.x, direccion.x, min.x, max.x, ref t0, ref t1) || !Corta(origen.y, direccion.y, min.y, max.y, ref t0, ref t1)) continue;
                hits.Add((t0, new RaycastHit2D { collider = c }));
            }
            return hits.OrderBy(h => h.distancia).Select(h => h.hit).ToArray();
        }

        static bool Corta(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (d == 0) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            if (a > b) (a, b) = (b, a);
            t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
            return t0 <= t1;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one, center;
    }
}
