// Stand-in for the Unity engine's player loop, Time, Input, Debug and SceneManager: only what this
// project calls. One Engine.Frame call plays a frame; what a player would see or hear is written out
// as a line of text. No renderer, no real physics response, no audio device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's handle on the stand-in: it plays frames, makes prefabs and starts afresh.</summary>
    public static class Engine
    {
        internal static List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<Object> doomed = new List<Object>();
        static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        /// <summary>A prefab: out of the scene, so it neither wakes nor plays, until Instantiate copies it.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        /// <summary>Forgets every object and starts the clock again.</summary>
        public static void Reset()
        {
            GameObject.all.ForEach(g => g.destroyed = true);
            GameObject.all.Clear();
            invokes.Clear();
            doomed.Clear();
            touching.Clear();
            Input.axes.Clear();
            Time.time = 0;
            SceneManager.Reset();
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && b.enabled && b.gameObject.live)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && b.enabled && b.gameObject.live) b.Send("Update");
            }

            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                if (invokes.Remove(due) && due.target) due.target.Send(due.method);
            }

            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity *= Mathf.Clamp01(1 - body.drag * deltaTime);
                // Bodies only move by their velocity and pass through one another; Unity's physics
                // would push overlapping solid colliders apart.
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            }

            // Two circles touch while their centres are closer than their radii added up.
            List<CircleCollider2D> colliders = Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Vector3 gap = colliders[i].transform.position - colliders[j].transform.position;
                    // Only centres and radii count here, while Unity scales the radius with the
                    // transform and adds the collider's offset.
                    if (Math.Sqrt(gap.x * gap.x + gap.y * gap.y) < colliders[i].radius + colliders[j].radius) now.Add((colliders[i], colliders[j]));
                }
            }
            foreach (var (a, b) in now.Except(touching)) Touch(a, b, "Enter");
            foreach (var (a, b) in touching.Except(now)) Touch(a, b, "Exit");
            touching = now;

            foreach (TextMeshPro label in Object.FindObjectsOfType<TextMeshPro>()) label.Show();

            doomed.ForEach(Remove);
            doomed.Clear();
            SceneManager.Load();
        }

        static void Touch(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            // Solid contacts get only OnCollisionEnter2D in this stub, never Stay or Exit, and
            // triggers get no Stay; Unity sends all of these.
            if (trigger || phase == "Enter")
            {
                Message(a, b, trigger, phase);
                Message(b, a, trigger, phase);
            }
        }

        static void Message(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (!self.gameObject.live) return;
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                // Messages go out even when neither side has a Rigidbody2D, whereas Unity reports
                // no contact between two colliders that both lack one.
                if (trigger) b.Send("OnTrigger" + phase + "2D", other);
                else b.Send("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject, collider = other });
            }
        }

        internal static void Remove(Object target)
        {
            target.destroyed = true;
            if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject gameObject = (GameObject)target;
            gameObject.transform.SetParent(null);
            foreach (GameObject g in gameObject.Tree(true))
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                GameObject.all.Remove(g);
            }
        }

        /// <summary>Copies a prefab with its children and components; references inside it point at the copies.</summary>
        internal static GameObject Copy(GameObject original, Vector3 position)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, null, copies);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            foreach (Component component in copies.Values.OfType<Component>())
            {
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Only fields that hold an Object directly are redirected, while Unity's
                    // Instantiate also remaps references inside arrays and lists.
                    if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object inCopy)) field.SetValue(component, inCopy);
                }
            }
            if (copy.live) copy.Wake();
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localEulerAngles = original.transform.localEulerAngles;
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                Component clone = (Component)component.Copy();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.awake = behaviour.started = false;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in original.transform.children) Clone(child.gameObject, copy.transform, copies);
            return copy;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// An axis that was never set reads 0 here, while Unity throws ArgumentException for an
        /// axis missing from its input settings. Values also come back raw, without Unity's
        /// smoothing.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        /// <summary>The host's: what a player's stick or button gives.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        static string pending;

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then raises sceneLoaded.</summary>
        internal static void Load()
        {
            if (pending == null) return;
            Scene scene = new Scene { name = pending };
            pending = null;
            GameObject.all.Where(g => !g.transform.parent && !g.kept && !g.asset).ToList().ForEach(Engine.Remove);
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            pending = null;
            sceneLoaded = null;
        }
    }
}
