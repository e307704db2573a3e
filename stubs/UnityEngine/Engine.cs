// Stand-in for the Unity engine, written from this game's calls: the frame loop, messages,
// invokes, deferred destroys, trigger physics and scene loading, plus the few hooks that the
// start uses to register scenes, make prefabs, set the mouse and run frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static HashSet<long> touching = new HashSet<long>();
        internal static string activeScene = "", pendingScene;
        internal static double now;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Every object of the active scene, inactive ones too.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => !o.destroyed).ToList();

        /// <summary>Registers the builder that LoadScene runs for that scene name.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>An object outside every scene: it runs nothing, is found by nothing and survives scene loads.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, true);

        /// <summary>The state of the first mouse button (a finger) and where it is, in screen pixels.</summary>
        public static void SetMouse(bool held, Vector3 position)
        {
            Input.held = held;
            Input.mousePosition = position;
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            now += Time.deltaTime;
            Input.down = Input.held && !Input.wasHeld;
            Input.wasHeld = Input.held;
            // Objects made by a Start start in the same frame.
            for (List<MonoBehaviour> fresh; (fresh = Behaviours().Where(b => b.awoken && !b.started).ToList()).Count > 0;)
            {
                foreach (MonoBehaviour behaviour in fresh)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Physics();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                Send(behaviour, "Update");
            }
            foreach (Invocation invocation in invokes.Where(i => i.due <= now + 1e-9).OrderBy(i => i.due).ToList())
            {
                if (invokes.Remove(invocation))
                {
                    Send(invocation.target, invocation.method);
                }
            }
            foreach (var (obj, due) in destroys.Where(d => d.due <= now + 1e-9).ToList())
            {
                destroys.Remove((obj, due));
                DestroyNow(obj);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToList())
                {
                    DestroyNow(root);
                }
                touching.Clear();
                activeScene = name;
                scenes[name]();
            }
        }

        private static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.live).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>
        /// Moves each rigidbody by its velocity, then sends OnTriggerEnter2D to both sides of every
        /// pair that begins to overlap, where at least one side has a Rigidbody2D.
        /// </summary>
        private static void Physics()
        {
            foreach (Rigidbody2D body in objects.Where(o => o.live).SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList())
            {
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            List<Collider2D> colliders = objects.Where(o => o.live).SelectMany(o => o.components.OfType<Collider2D>()).ToList();
            var nowTouching = new HashSet<long>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                bool bodyA = colliders[i].GetComponent<Rigidbody2D>() != null;
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((bodyA || b.GetComponent<Rigidbody2D>() != null) && a.Overlaps(b))
                    {
                        long key = ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
                        nowTouching.Add(key);
                        if (!touching.Contains(key))
                        {
                            entered.Add((a, b));
                        }
                    }
                }
            }
            touching = nowTouching;
            foreach (var (a, b) in entered)
            {
                foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Send(behaviour, "OnTriggerEnter2D", b);
                }
                foreach (MonoBehaviour behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Send(behaviour, "OnTriggerEnter2D", a);
                }
            }
        }

        /// <summary>
        /// Calls a message or method by name, private too, if the behaviour has it and is alive;
        /// an exception is printed and the game goes on, as in Unity's console.
        /// </summary>
        internal static void Send(MonoBehaviour target, string method, params object[] args)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null && !target.destroyed && (method == "OnDestroy" || target.gameObject.live))
            {
                Call(target, info, args);
            }
        }

        /// <summary>Calls the method and prints what it throws, as Unity's console does.</summary>
        public static void Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"exception in {method.DeclaringType.Name}.{method.Name}: {e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay) =>
            invokes.Add(new Invocation { target = target, method = method, due = now + delay });

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add((obj, now + delay));
            if (delay <= 0 && obj is GameObject go)
            {
                MarkDying(go);
            }
        }

        private static void MarkDying(GameObject go)
        {
            go.dying = true;
            foreach (Transform child in go.transform.children)
            {
                MarkDying(child.gameObject);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                {
                    Send(behaviour, "OnDestroy");
                }
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                invokes.RemoveAll(i => ReferenceEquals(i.target.gameObject, go));
            }
            else if (obj is Component component && !(obj is Transform))
            {
                component.gameObject.components.Remove(component);
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
                component.destroyed = true;
                invokes.RemoveAll(i => ReferenceEquals(i.target, component));
            }
        }
    }
}
