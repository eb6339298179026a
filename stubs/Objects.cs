// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour): only the members this project calls, written from its callers. Not the engine.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the object tree in memory: every GameObject joins one static list, scripts get Awake
    /// by reflection when they become live, and Destroy only queues objects until the frame ends.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null and is false as a bool, as in the engine.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.doomed.Add(obj);
        }

        /// <summary>
        /// The argument is cast to GameObject, so passing a component throws here, whereas Unity
        /// accepts a component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        public static GameObject Instantiate(GameObject original) => Engine.Copy(original, original.transform.position);

        /// <summary>
        /// The rotation is ignored in this stub, unlike Unity, which gives the copy that rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Copy(original, position);

        /// <summary>Active objects of the scene, and their components.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.live).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        // kept: survives scene loads; asset: a prefab, out of the scene until Instantiate copies it.
        internal bool kept, asset;

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        internal bool live => activeSelf && !destroyed && (transform.parent ? transform.parent.gameObject.live : !asset);

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Activating only sends Awake to scripts that have not had it yet; Unity would also
            // call OnEnable.
            if (live) Wake();
        }

        internal void Wake()
        {
            foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>()) behaviour.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (live && component is MonoBehaviour behaviour) behaviour.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>This object's components first, then its active children's, depth first.</summary>
        public T[] GetComponentsInChildren<T>() => Tree(false).SelectMany(g => g.components).OfType<T>().ToArray();

        internal IEnumerable<GameObject> Tree(bool inactiveToo) =>
            transform.children.Where(t => inactiveToo || t.gameObject.activeSelf).SelectMany(t => t.gameObject.Tree(inactiveToo)).Prepend(this);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    /// <summary>A child's position is its parent's plus its local one; rotation and scale are not passed down.</summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 keep = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = keep;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
        }

        /// <summary>Calls the script's own method of that name, if it has one.</summary>
        internal void Send(string method, object argument = null)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke() => Engine.invokes.RemoveAll(i => (object)i.target == this);

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => (object)i.target == this && i.method == methodName);
    }
}
