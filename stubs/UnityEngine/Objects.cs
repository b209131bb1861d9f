// Stands in for the Unity engine: objects, components, transforms and the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject clone = original.Clone(original.name + "(Clone)");
            clone.transform.SetParent(parent, false);
            return clone;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject clone = Instantiate(original, parent);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        public static T[] FindObjectsOfType<T>() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        private bool active = true;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // Only the transform is attached here and the other listed types are ignored, while
            // Unity adds a component of each listed type.
            Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// This object's and its active descendants', depth first; none when it is inactive.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return new T[0];
            }
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// Names are compared whole, while Unity's Find also takes a slash-separated path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        private Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        internal GameObject Clone(string cloneName)
        {
            GameObject c = new GameObject(cloneName) { layer = layer, active = active };
            c.transform.localPosition = transform.localPosition;
            c.transform.localRotation = transform.localRotation;
            c.transform.localScale = transform.localScale;
            foreach (Component k in components.Skip(1))
            {
                c.Attach(k.Copy());
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Clone(child.name).transform.SetParent(c.transform, false);
            }
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal Component Copy()
        {
            // A shallow copy: fields that point into the original's hierarchy still point there,
            // while Unity's Instantiate points them at the clone's own objects.
            Component c = (Component)MemberwiseClone();
            if (c is MonoBehaviour m)
            {
                m.awoken = m.started = false;
            }
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Advance(new Engine.Coroutine { owner = this, routine = routine });

        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;
        public Vector3 lossyScale => Vector3.Scale(parentScale, localScale);
        private Vector3 parentScale => parent == null ? Vector3.one : parent.lossyScale;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parentScale, localPosition);
            set
            {
                Vector3 s = parentScale;
                Vector3 p = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
                localScale = new Vector3(s.x / parentScale.x, s.y / parentScale.y, s.z / parentScale.z);
            }
        }

        public void SetAsFirstSibling()
        {
            parent.children.Remove(this);
            parent.children.Insert(0, this);
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// The player loop: the active scene's objects, their messages and coroutines, frame by frame.
    /// The host names how each build index is built and runs the frames.
    /// </summary>
    public static class Engine
    {
        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float wake;
            public bool endOfFrame;
            public int frame;
        }

        public static List<GameObject> objects = new List<GameObject>();
        public static Action<int> buildScene;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int activeScene = -1, pendingScene = -1;
        private static int frame;

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            // Awake runs at the next Frame, not during Instantiate or AddComponent as in Unity.
            foreach (MonoBehaviour b in Live(false).Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            List<MonoBehaviour> live = Live(true);
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in live.Where(b => b.enabled && b.gameObject.activeInHierarchy))
            {
                Send(b, "Update");
            }
            Resume(false);
            Resume(true);
            if (pendingScene >= 0)
            {
                activeScene = pendingScene;
                pendingScene = -1;
                objects = new List<GameObject>();
                coroutines.Clear();
                buildScene(activeScene);
            }
            Input.EndFrame();
        }

        private static List<MonoBehaviour> Live(bool enabledOnly) => objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled || !enabledOnly).ToList();

        private static void Send(MonoBehaviour b, string message)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        private static void Resume(bool endOfFrame)
        {
            // Coroutines of an inactive object wait and go on once it is active again, while Unity
            // stops them on deactivation.
            foreach (Coroutine c in coroutines.Where(c => c.endOfFrame == endOfFrame && c.owner.gameObject.activeInHierarchy
                && (endOfFrame || c.frame < frame && c.wake <= Time.time)).ToList())
            {
                coroutines.Remove(c);
                Advance(c);
            }
        }

        internal static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return;
            }
            c.frame = frame;
            c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
            c.wake = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0f);
            coroutines.Add(c);
        }
    }
}
