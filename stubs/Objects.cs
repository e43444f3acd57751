// Stand-in for the Unity engine's object model: Object (with Instantiate), GameObject, Component, Transform,
// Behaviour, MonoBehaviour and the plain components the scripts and scenes use. Only the members they call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj)
        {
            // Destroys at once, unlike Unity, which waits until after the current Update loop;
            // here the object reads as null right after the call.
            if (!ReferenceEquals(obj, null))
                obj.OnDestroy();
        }

        internal virtual void OnDestroy() { destroyed = true; }

        // A copy of the object, or of the object the component is on, with its components and children,
        // woken as the copy's objects are active; the copy has no parent. A component gives its copy.
        public static Object Instantiate(Object original)
        {
            var component = original as Component;
            GameObject source = component == null ? (GameObject)original : component.gameObject;
            var copies = new List<Component>();
            GameObject copy = source.Copy(copies);
            foreach (Component added in copies)
                Engine.ComponentAdded(added);
            return component == null ? copy : copy.components[source.components.IndexOf(component)];
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            active = true;
            transform = new Transform();
            Attach(transform);
            Engine.Objects.Add(this);
        }

        public Transform transform { get; private set; }

        // Each object's own flag, as in engines of SetActiveRecursively's time: a child keeps its own.
        public bool active { get; set; }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children)
                child.gameObject.SetActiveRecursively(state);
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault(c => !c.destroyed);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            Engine.ComponentAdded(component);
            return component;
        }

        // Calls the named method on every script of this object, as the engine delivers OnTriggerEnter.
        public void SendMessage(string methodName, object value)
        {
            // A missing method is skipped without error, unlike Unity, whose default SendMessage
            // option logs an error when no script has it.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Invoke(methodName, value);
        }

        internal GameObject Copy(List<Component> copies)
        {
            // The copy keeps the source's name, unlike Unity, which adds (Clone) to the name of
            // the copy it returns.
            var copy = new GameObject(name) { active = active };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Skip(1))
            {
                Component added = component.Copy();
                copy.Attach(added);
                copies.Add(added);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copies).transform.parent = copy.transform;
            return copy;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            component.name = name;
            components.Add(component);
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            foreach (Component component in components)
                component.destroyed = true;
            foreach (Transform child in transform.children.ToList())
                child.gameObject.OnDestroy();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        internal virtual Component Copy() { return (Component)MemberwiseClone(); }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            gameObject.components.Remove(this);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                // Local position stays as it was, so the world position moves with the new parent,
                // unlike Unity, which keeps the world position.
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        // Translation only: the world position is the parent's plus the local one.
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Quaternion rotation
        {
            // The parent is ignored, unlike Unity, where the world rotation composes the parents'
            // rotations.
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Transform FindChild(string childName)
        {
            // Matches only a direct child's exact name, with no path through children as Unity
            // accepts.
            return children.FirstOrDefault(c => c.gameObject.name == childName);
        }

        /// <summary>
        /// Only the translation is undone, unlike Unity, which also undoes rotation and scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 point) { return point - position; }

        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private List<IEnumerator> coroutines = new List<IEnumerator>();

        internal bool awoken;
        internal bool started;

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            copy.coroutines = new List<IEnumerator>();
            return copy;
        }

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add(routine);
        }

        internal void StepCoroutines()
        {
            foreach (IEnumerator routine in coroutines.ToList())
            {
                // What the routine yields is not read: each yield waits one step, unlike Unity,
                // where the yielded value sets the wait.
                if (!routine.MoveNext())
                    coroutines.Remove(routine);
            }
        }

        internal void Invoke(string methodName, params object[] args)
        {
            string key = GetType().FullName + "." + methodName;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = method;
            }
            try
            {
                if (method != null)
                    method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class GUIText : Behaviour
    {
        public string text;
        public Font font;
        public int fontSize;
        public Material material = new Material();
        public TextAnchor anchor;
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Camera : Behaviour
    {
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size;

        // Boxes along the world axes, as the stand-in's transforms only translate.
        internal bool Overlaps(BoxCollider other)
        {
            Vector3 distance = transform.position + center - (other.transform.position + other.center);
            return Mathf.Abs(distance.x) * 2 < size.x + other.size.x && Mathf.Abs(distance.y) * 2 < size.y + other.size.y
                   && Mathf.Abs(distance.z) * 2 < size.z + other.size.z;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;

        // No sound device here: what is played is not heard.
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class HideInInspector : Attribute
    {
    }
}
