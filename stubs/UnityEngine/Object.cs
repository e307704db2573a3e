// Stand-in for the Unity engine, written from this game's calls: objects, game objects,
// components, behaviours and transforms, behaving as Unity's do for the members the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;
        internal readonly int id = ++lastId;
        internal bool destroyed;
        private string ownName;

        public virtual string name
        {
            get => ownName;
            set => ownName = value;
        }

        /// <summary>
        /// Clones original with its children and components; references that point inside the
        /// original are pointed at the clone's own parts.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject clone = CloneTree(original, null, map, pairs);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            foreach (var (from, to) in pairs)
            {
                for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(from);
                        field.SetValue(to, value is Object o && map.TryGetValue(o, out Object inside) ? inside : value);
                    }
                }
            }
            clone.AwakeTree();
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var clone = new GameObject(original.name) { tag = original.tag };
            clone.activeSelf = original.activeSelf;
            map[original] = clone;
            map[original.transform] = clone.transform;
            clone.transform.parent = parent;
            parent?.children.Add(clone.transform);
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localScale = original.transform.localScale;
            clone.transform.right = original.transform.right;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[component] = copy;
                pairs.Add((component, copy));
            }
            foreach (Transform child in original.transform.children)
            {
                CloneTree(child.gameObject, clone.transform, map, pairs);
            }
            return clone;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>Takes effect after t seconds of game time, at the end of that frame.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!(obj is null) && !obj.destroyed)
            {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => id;
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, dying;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (!prefab)
            {
                Engine.objects.Add(this);
            }
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool live => !destroyed && !dying && !prefab && activeInHierarchy;

        /// <summary>
        /// Only Awake is sent here, to behaviours not yet awoken. Unity also sends OnEnable on
        /// activating and OnDisable on deactivating.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                AwakeTree();
            }
        }

        internal void AwakeTree()
        {
            if (!prefab && activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
                {
                    behaviour.awoken = true;
                    Engine.Send(behaviour, "Awake");
                }
                foreach (Transform child in transform.children.ToList())
                {
                    child.gameObject.AwakeTree();
                }
            }
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            AwakeTree();
            return component;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.live && o.name == name);

        /// <summary>
        /// A tag that was never defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.live && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>Calls the named method, private too, when game time has run on by time.</summary>
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);

        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.target == this && i.method == methodName);

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
    }

    /// <summary>
    /// Position is kept relative to the parent, so children move with it; rotation is kept only
    /// as the direction of right.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        private Vector3 rightDirection = new Vector3(1, 0, 0);
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// The world position here only adds the parent's position. Unity also applies the parent's
        /// rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>Stores the normalized direction; a zero vector gives (1, 0, 0).</summary>
        public Vector3 right
        {
            get => rightDirection;
            set => rightDirection = value.magnitude > 1e-5f ? value.normalized : new Vector3(1, 0, 0);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
            gameObject.AwakeTree();
        }
    }
}
