// Stand-in for the Unity 4 engine (UnityEngine): objects, components, transforms and behaviours, only what the
// game's scripts call. Not Unity: a plain replacement so the scripts can run; World.cs holds its frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return a ? ReferenceEquals(a, b) : !b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied in this stub; passing a Component throws
            // InvalidCastException. Unity instead clones that component's GameObject and returns
            // the matching component of the clone.
            return World.Copy((GameObject)original);
        }

        public static void Destroy(Object obj)
        {
            World.doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            while (go.transform.parent != null)
            {
                go = go.transform.parent.gameObject;
            }
            go.keep = true;
        }

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            World.objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                World.Register(b);
            }
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return (T)c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive) where T : Component
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    found.Add((T)c);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        /// <summary>
        /// The options argument is ignored, so nothing is reported when no behaviour on the way up
        /// has the method. In Unity, RequireReceiver logs an error in that case.
        /// </summary>
        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (c is MonoBehaviour)
                    {
                        World.Call((MonoBehaviour)c, methodName);
                    }
                }
            }
        }

        public static GameObject Find(string name)
        {
            return World.objects.Find(o => o.name == name && !o.destroyed && o.activeInHierarchy);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public Collider collider { get { return GetComponent<Collider>(); } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    /// <summary>
    /// World position per transform; moving a transform moves its children with it. Rotation and scale are
    /// the object's own.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 pos;
        private Transform parentTransform;

        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return pos; }
            set { Move(value - pos); }
        }

        private void Move(Vector3 delta)
        {
            pos += delta;
            foreach (Transform child in children)
            {
                child.Move(delta);
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public Transform FindChild(string name)
        {
            return children.Find(c => c.name == name && !c.destroyed);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(string methodName)
        {
            World.StartRoutine(this, (IEnumerator)World.Call(this, methodName), methodName);
        }

        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            World.StartRoutine(this, (IEnumerator)m.Invoke(this, new object[] { value }), methodName);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            World.StartRoutine(this, routine, null);
        }

        public void StopCoroutine(string methodName)
        {
            World.StopRoutines(this, methodName);
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
