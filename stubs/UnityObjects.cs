// Stand-in for the Unity engine (not Unity's code): objects, components and the transform
// hierarchy, with just the members that the scripts in src/ call and that the example needs
// to build a level and read what it shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // A copy of the object and its children, named "X(Clone)", that joins the scene: its scripts get Awake then.
        public static T Instantiate<T>(T original) where T : Object => Spawn(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Spawn(original, t => { t.position = position; t.rotation = rotation; });

        static T Spawn<T>(T original, Action<Transform> place) where T : Object
        {
            // Only a GameObject can be copied here; a component fails the cast, whereas Unity
            // would copy its object and return the copied component.
            GameObject copy = ((GameObject)(Object)original).Copy(null);
            copy.name = original.name + "(Clone)";
            place?.Invoke(copy.transform);
            copy.inScene = true;
            foreach (MonoBehaviour b in copy.Family().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(b, "Awake");
            }
            return (T)(Object)copy;
        }

        // Gone at the end of the frame; destroying what is gone already does nothing.
        public static void Destroy(Object obj)
        {
            if (obj != null && !obj.destroyed) Engine.doomed.Add(obj);
        }
    }

    public sealed class GameObject : Object
    {
        public int layer;
        public string tag = "Untagged";
        internal bool inScene;
        internal readonly List<Component> components = new List<Component>();

        // inScene false keeps the object and its children out of the scene, as a prefab.
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            this.inScene = inScene;
            Add(new Transform());
        }

        public Transform transform => (Transform)components[0];

        internal bool InScene
        {
            get
            {
                Transform root = transform;
                while (root.parent != null) root = root.parent;
                return root.gameObject.inScene && !destroyed;
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Add(new T());
            if (c is MonoBehaviour b && InScene) Engine.Send(b, "Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public static GameObject Find(string name) =>
            Engine.Live<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

        T Add<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        internal IEnumerable<GameObject> Family() =>
            new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Family()));

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name, false) { layer = layer, tag = tag };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            // Components are cloned field by field, so a reference to something inside the
            // original still points there. Unity's Instantiate instead points such references at
            // the matching part of the copy.
            foreach (Component c in components.Skip(1)) copy.Add(c.Copy());
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Field by field; references stay as they were.
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            // Only position and rotation are kept; Unity's SetParent with worldPositionStays also
            // changes localScale to keep the world scale.
            if (worldPositionStays) { position = p; rotation = r; }
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        // About the object's own axis.
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
            Vector3 q = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        // Runs the coroutine to its first yield now; the engine steps it on in later frames.
        public void StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null);
            Engine.Resume(new Engine.Timer { owner = this, routine = routine });
        }

        public void Invoke(string methodName, float time) =>
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.time + time, repeat = -1 });

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.time + time, repeat = repeatRate });

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // The world box around the collider's eight corners.
        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = min * -1;
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f);
                    Vector3 p = transform.TransformPoint(center + Vector3.Scale(size, corner));
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
                return new Bounds(min, max);
            }
        }
    }

    public class Rigidbody : Component
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, aspect = 16f / 9;

        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        // From the camera through a point of the view, (0, 0) bottom left to (1, 1) top right.
        public Ray ViewportPointToRay(Vector3 point)
        {
            float h = MathF.Tan(fieldOfView * MathF.PI / 360) * 2;
            var local = new Vector3((point.x - 0.5f) * h * aspect, (point.y - 0.5f) * h, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Light : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    /// <summary>
    /// Made here without a shader, through a constructor that Unity's Material does not have; Unity
    /// needs a shader or a material to copy.
    /// </summary>
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        // Nothing is drawn here, so a shader keyword changes nothing.
        public void EnableKeyword(string keyword)
        {
        }

        public void SetColor(string property, Color color) => colors[property] = color;

        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : new Color(0, 0, 0, 0);
    }

    // Plays no animation: it keeps the name of the state it was told to play.
    public class Animator : Behaviour
    {
        public string state { get; private set; }

        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object
    {
    }

    // Makes no sound: it keeps what it plays, and lists each start in Started for the host to read.
    public class AudioSource : Behaviour
    {
        public static readonly List<AudioClip> Started = new List<AudioClip>();
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// No clip ever ends here, so isPlaying stays true until Stop; in Unity it turns false when
        /// a clip that does not loop finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Started.Add(clip);
        }

        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.UI
{
    // Two scripts import this namespace; nothing in it is called.
    public class Text : Behaviour
    {
    }
}
