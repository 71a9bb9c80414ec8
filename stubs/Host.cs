// The stand-ins' loop: what a host needs that Unity has no name for. It registers scenes and
// prefabs, steps the game 0.02 s at a time (FixedUpdate, contacts, Update, coroutines, then
// destroys and scene loads), sets the input, and lets other players open rooms or join and leave.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Host
    {
        public const float StepTime = 0.02f;
        public static bool Quit;
        public static string SceneName { get; private set; } = "";
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Queue<(string name, Action loaded)> loads = new Queue<(string, Action)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static List<GameObject> fresh = new List<GameObject>();
        static int step, building;
        static bool buildingAsset;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int wake;
        }

        /// <summary>The living objects in the scene that are active, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed && g.activeInHierarchy); } }

        public static void Reset()
        {
            foreach (var g in objects.ToList()) Kill(g);
            scenes.Clear(); Prefabs.Clear(); doomed.Clear(); loads.Clear(); routines.Clear(); touching.Clear(); fresh.Clear();
            Input.held.Clear();
            // The mouse starts at (960, 540) here, not at the real pointer as in Unity.
            Input.mousePosition = new Vector3(960f, 540f, 0f);
            // Random gets seed 0 on every reset, so runs repeat; Unity picks a different seed each
            // run.
            UnityEngine.Random.generator = new System.Random(0);
            PhotonNetwork.Reset();
            step = 0; Quit = false; SceneName = "";
        }

        public static void Scene(string name, Action build) { scenes[name] = build; }

        public static GameObject Prefab(string name, Func<GameObject> build)
        {
            buildingAsset = true;
            GameObject asset = build();
            buildingAsset = false;
            asset.name = name;
            asset.recipe = build;
            return Prefabs[name] = asset;
        }

        public static void Press(KeyCode key, bool down)
        {
            if (down) Input.held.Add(key); else Input.held.Remove(key);
        }

        public static void Mouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0f); }

        public static void OpenRoom(string name, int players, int maxPlayers) { PhotonServer.Open(name, players, maxPlayers); }

        public static void OtherPlayer(bool join) { PhotonServer.OtherPlayer(join); }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / StepTime); i > 0 && !Quit; i--) Step();
        }

        public static void Step()
        {
            PhotonNetwork.Deliver();
            var behaviours = Objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awake).ToList();
            foreach (var b in behaviours.Where(b => b.enabled && !b.started && Alive(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            // Each 0.02 s step runs exactly one FixedUpdate and one Update here; in Unity, Update
            // runs once per rendered frame and FixedUpdate on its own timestep, so their counts
            // can differ.
            foreach (var b in behaviours.Where(Runs)) Send(b, "FixedUpdate");
            Contacts();
            foreach (var b in behaviours.Where(Runs)) Send(b, "Update");
            PhotonNetwork.Serialize();
            foreach (var r in routines.ToList())
            {
                if (!Alive(r.owner)) routines.Remove(r);
                else if (r.wake <= step) Advance(r);
            }
            step++;
            Sweep();
            while (loads.Count > 0)
            {
                var (name, loaded) = loads.Dequeue();
                if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); continue; }
                foreach (var g in objects.Where(g => !g.transform.root.gameObject.keep).ToList()) Kill(g);
                SceneName = name;
                Built(() => scenes[name]());
                loaded?.Invoke();
            }
            Sweep();
        }

        static void Sweep()
        {
            foreach (var o in doomed.ToList()) Kill(o);
            doomed.Clear();
        }

        static bool Alive(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }
        static bool Runs(MonoBehaviour b) { return b.started && b.enabled && Alive(b); }

        internal static void Load(string name, Action loaded) { loads.Enqueue((name, loaded)); }

        internal static void Created(GameObject g)
        {
            g.asset = buildingAsset;
            if (buildingAsset) return;
            objects.Add(g);
            fresh.Add(g);
        }

        internal static void Wake(GameObject g)
        {
            if (g.asset || building > 0 || !g.activeInHierarchy) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => !b.awake).ToList())
            {
                b.awake = true;
                Send(b, "Awake");
            }
            foreach (var child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        static void Built(Action build)
        {
            building++;
            build();
            if (--building > 0) return;
            var made = fresh;
            fresh = new List<GameObject>();
            foreach (var g in made) Wake(g);
        }

        internal static GameObject Build(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = null;
            Built(() =>
            {
                copy = original.recipe();
                copy.name = original.name;
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            });
            return copy;
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject g)
        {
            return new[] { g }.Concat(g.transform.children.SelectMany(c => Hierarchy(c.gameObject)));
        }

        internal static void Destroy(Object o)
        {
            if (!doomed.Contains(o)) doomed.Add(o);
        }

        static void Kill(Object o)
        {
            if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var g = (GameObject)o;
            foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
            foreach (var component in g.components) component.destroyed = true;
            g.destroyed = true;
            g.transform.parent?.children.Remove(g.transform);
            objects.Remove(g);
        }

        internal static MethodInfo Method(Type type, string name, int arguments)
        {
            return Methods(type, name).FirstOrDefault(m => m.GetParameters().Length == arguments);
        }

        // A script's methods of that name, private ones too, from the most derived class that has one.
        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            found = new MethodInfo[0];
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found.Length == 0; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name).ToArray();
            return methods[(type, name)] = found;
        }

        /// <summary>Calls each method of that name that takes these arguments or none, as Unity and PUN send messages.</summary>
        internal static void Send(MonoBehaviour target, string name, params object[] args)
        {
            foreach (var m in Methods(target.GetType(), name))
            {
                int count = m.GetParameters().Length;
                if (count == args.Length || count == 0) Call(target, m, count == 0 ? null : args);
            }
        }

        // An exception thrown by a script is logged, and the game goes on.
        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        static void Advance(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { routines.Remove(r); return; }
            var wait = r.body.Current as WaitForSeconds;
            r.wake = step + (wait == null ? 1 : Math.Max(1, (int)Math.Ceiling(wait.seconds / StepTime - 0.001)));
        }

        static void Contacts()
        {
            // Any two enabled colliders under different roots meet here with no Rigidbody2D
            // anywhere; Unity sends contact messages only for pairs that involve a Rigidbody2D.
            var colliders = Objects.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (a.transform.root != b.transform.root && Overlap(a, b)) now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (!touching.Contains((a, b)))
                {
                    if (trigger) Both(a, b, "OnTriggerEnter2D");
                    else
                    {
                        // Solid pairs get OnCollisionEnter2D only; Unity also sends
                        // OnCollisionStay2D and OnCollisionExit2D.
                        Tell(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Tell(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
                else if (trigger) Both(a, b, "OnTriggerStay2D");
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
                if (a.isTrigger || b.isTrigger) Both(a, b, "OnTriggerExit2D");
            touching = now;
        }

        static void Both(Collider2D a, Collider2D b, string message)
        {
            Tell(a, message, b);
            Tell(b, message, a);
        }

        static void Tell(Collider2D to, string message, object other)
        {
            if (to.gameObject.destroyed) return;
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(b, message, other);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            // Shapes sit at the transform position with no offset, rotation or scale, unlike
            // Unity's colliders, which apply all three.
            Vector3 pa = a.transform.position, pb = b.transform.position;
            if (a is CircleCollider2D ca && b is CircleCollider2D cb) return Vector2.Distance(pa, pb) < ca.radius + cb.radius;
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
                return Math.Abs(pa.x - pb.x) * 2 < ba.size.x + bb.size.x && Math.Abs(pa.y - pb.y) * 2 < ba.size.y + bb.size.y;
            var box = (a as BoxCollider2D) ?? (BoxCollider2D)b;
            var circle = (a as CircleCollider2D) ?? (CircleCollider2D)b;
            Vector3 centre = box.transform.position, point = circle.transform.position;
            var nearest = new Vector2(Math.Clamp(point.x, centre.x - box.size.x / 2, centre.x + box.size.x / 2),
                                      Math.Clamp(point.y, centre.y - box.size.y / 2, centre.y + box.size.y / 2));
            return Vector2.Distance(nearest, point) < circle.radius;
        }
    }
}
