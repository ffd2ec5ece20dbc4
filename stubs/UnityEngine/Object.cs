// Stand-in for the Unity engine: objects, game objects, components and scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName;

        public virtual string name { get { return objName; } set { objName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the bare name, whereas Unity's ToString adds the type in brackets after the name.
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>Destroys the object at the end of the frame, or t seconds later.</summary>
        public static void Destroy(Object obj, float t = 0) { if (obj != null) Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // A child object marks the root of its hierarchy here, whereas Unity honours
            // DontDestroyOnLoad only for root objects and their components and warns otherwise.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        /// <summary>The first live object of type T on an active game object.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T) return (T)(Object)go;
                T c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            // Every game object gets a RectTransform here, whereas Unity gives a plain Transform
            // to an object made by this constructor.
            transform = new RectTransform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool before = activeInHierarchy;
            active = value;
            bool after = activeInHierarchy;
            if (!before && after) Engine.Activate(this);
            else if (before && !after) Engine.Deactivate(this);
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children)
                if (child.gameObject.activeInHierarchy) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return list.ToArray();
        }

        /// <summary>Calls the named method on every script of this object; one without parameters ignores the value.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour s in GetComponents<MonoBehaviour>())
                received |= Engine.Call(s, methodName, value, value != null);
            // With no script taking the message, this only prints a line, whereas Unity's default
            // SendMessage option reports an error.
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
        internal virtual void OnActivated() { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (this is MonoBehaviour && gameObject != null && gameObject.activeInHierarchy)
                    Engine.EnabledChanged((MonoBehaviour)this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            object r = Engine.Invoke(this, methodName, value);
            return Engine.StartCoroutine(this, r as System.Collections.IEnumerator, methodName);
        }

        public void StopCoroutine(System.Collections.IEnumerator routine) { Engine.coroutines.RemoveAll(c => c.owner == this && c.routine == routine); }
        public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending(this, methodName, Time.time + time, -1)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Pending(this, methodName, Time.time + time, repeatRate)); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(p => p.owner == this); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal string methodName;
        internal double resumeAt;
        internal int resumeFrame;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The constructor drops its type, so the required component is never added when a script is
    /// added, as Unity would add it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public sealed class ExecuteInEditMode : Attribute { }
}
