// Stand-in for the Unity 4 engine (UnityEngine): the frame loop, coroutines, Instantiate, scene loading and the
// small static services the scripts call (Application, Time, Screen, SystemInfo, Resources, Debug, audio). Not
// Unity: a plain replacement that the host drives one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The running world. A frame is 1/30 s: mouse messages, Start and Update in creation order, coroutines,
    /// destroys, then a pending scene swap.
    /// </summary>
    public static class World
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public int wakeFrame;
            public bool done;
        }

        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        private static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static List<Routine> routines = new List<Routine>();
        private static List<MonoBehaviour> building;
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static GameObject mouseTarget;
        private static int frame;

        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            behaviours.Clear();
            routines.Clear();
            building = null;
            mouseTarget = null;
            Application.pending = null;
            Input.Clear();
            Screen.current = ScreenOrientation.LandscapeLeft;
        }

        /// <summary>
        /// Runs one frame with the input that the host has set for it.
        /// </summary>
        public static void Step()
        {
            frame++;
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                mouseTarget = Physics.Raycast(Camera.mainCamera.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider.gameObject : null;
                Send(mouseTarget, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0))
            {
                Send(mouseTarget, "OnMouseUp");
                mouseTarget = null;
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b || !b.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
                Call(b, "Update");
            }
            foreach (Routine r in routines.ToArray())
            {
                // A routine still advances here while its owner's GameObject is inactive, as long
                // as the owner is not destroyed. Unity stops a behaviour's coroutines when its
                // GameObject is deactivated.
                if (!r.done && r.owner && r.wakeFrame <= frame)
                {
                    Advance(r);
                }
            }
            routines.RemoveAll(r => r.done || !r.owner);
            foreach (Object o in doomed)
            {
                Kill(o);
            }
            doomed.Clear();
            if (Application.pending != null)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.transform.parent == null && !go.keep)
                    {
                        Kill(go);
                    }
                }
                string scene = Application.pending;
                Application.pending = null;
                Build(scene);
            }
            Input.Clear();
        }

        private static void Send(GameObject target, string message)
        {
            if (target)
            {
                foreach (Component c in target.components.ToArray())
                {
                    if (c is MonoBehaviour)
                    {
                        Call((MonoBehaviour)c, message);
                    }
                }
            }
        }

        private static void Kill(Object o)
        {
            GameObject go = o as GameObject;
            if (o.destroyed)
            {
                return;
            }
            if (ReferenceEquals(go, null))
            {
                o.destroyed = true;
                ((Component)o).gameObject.components.Remove((Component)o);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Kill(child.gameObject);
            }
            go.transform.parent = null;
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            objects.Remove(go);
        }

        /// <summary>
        /// Builds a registered scene at once; its behaviours get Awake after the builder has set their fields.
        /// </summary>
        internal static void Build(string scene)
        {
            List<MonoBehaviour> outer = building;
            building = new List<MonoBehaviour>();
            Application.scenes[scene]();
            List<MonoBehaviour> built = building;
            building = outer;
            Console.WriteLine("loaded " + scene);
            foreach (MonoBehaviour b in built)
            {
                Call(b, "Awake");
            }
        }

        internal static void Register(MonoBehaviour b)
        {
            behaviours.Add(b);
            if (building != null)
            {
                building.Add(b);
            }
            else
            {
                Call(b, "Awake");
            }
        }

        /// <summary>
        /// Calls a parameterless method of the behaviour's most derived class that has one, if any; an exception
        /// is printed and the frame goes on.
        /// </summary>
        internal static object Call(MonoBehaviour b, string name)
        {
            string key = b.GetType().FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = m;
            }
            try
            {
                return m == null ? null : m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        private static void Report(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            if (body == null)
            {
                return;
            }
            Routine r = new Routine { owner = owner, body = body, name = name };
            routines.Add(r);
            Advance(r);
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (Routine r in routines)
            {
                if (r.owner == owner && r.name == name)
                {
                    r.done = true;
                }
            }
        }

        private static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    r.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                r.done = true;
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            // Waits are counted in whole 1/30 s frames rather than in real time as in Unity. For
            // example, 0.5 s gives ceil(15 - 0.001) = 15 frames, and 0 s or a plain yield still
            // waits one frame.
            r.wakeFrame = frame + (wait == null ? 1 : Math.Max(1, (int)Math.Ceiling(wait.seconds * 30 - 0.001f)));
        }

        /// <summary>
        /// Copies the object with its children and components; references inside the copy point at the copy.
        /// </summary>
        internal static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<MonoBehaviour> made = new List<MonoBehaviour>();
            // The copy is put under the original's parent. Unity's Instantiate with no parent
            // argument places the clone at the root of the scene.
            GameObject copy = Copy(original, original.transform.parent, map, made);
            copy.name = original.name + "(Clone)";
            foreach (Object o in map.Values)
            {
                for (Type t = o.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object value = f.GetValue(o) as Object;
                        if (!ReferenceEquals(value, null) && map.ContainsKey(value))
                        {
                            f.SetValue(o, map[value]);
                        }
                    }
                }
            }
            foreach (MonoBehaviour b in made)
            {
                Register(b);
            }
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map, List<MonoBehaviour> made)
        {
            GameObject copy = new GameObject(original.name);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.parent = parent;
            copy.SetActive(original.activeSelf);
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component clone = (Component)c.Clone();
                copy.Attach(clone);
                map[c] = clone;
                if (clone is MonoBehaviour)
                {
                    ((MonoBehaviour)clone).started = false;
                    made.Add((MonoBehaviour)clone);
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, map, made);
            }
            return copy;
        }
    }

    public static class Application
    {
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static List<string> sceneOrder = new List<string>();
        internal static string pending;

        /// <summary>
        /// Registers a scene builder under its name; the first registered is index 0. Called by the host.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name))
            {
                sceneOrder.Add(name);
            }
            scenes[name] = build;
        }

        public static bool isLoadingLevel { get { return pending != null; } }

        public static void LoadLevelAsync(string name)
        {
            pending = name;
        }

        public static void LoadLevelAdditive(string name)
        {
            World.Build(name);
        }

        public static void LoadLevelAdditive(int index)
        {
            World.Build(sceneOrder[index]);
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is always a fixed 1/30, whatever time really passed. Unity reports the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime { get { return 1 / 30f; } }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        internal static ScreenOrientation current = ScreenOrientation.LandscapeLeft;

        public static ScreenOrientation orientation
        {
            get { return current; }
            set
            {
                current = value;
                Console.WriteLine("screen orientation: " + value);
            }
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This is a fixed value here; Unity reports the model of the device the game runs on.
        /// </summary>
        public static string deviceModel = "PC";
    }

    public static class Debug
    {
        /// <summary>
        /// The empty body means this draws nothing. Unity draws the ray as a line in the editor's
        /// Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }
    }

    /// <summary>
    /// Every asset is there: a blank placeholder with the asked name.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            // Any non-empty path gives a new AudioClip, whatever type the caller expects. Unity
            // returns null when no asset exists at the path.
            return string.IsNullOrEmpty(path) ? null : new AudioClip { name = path };
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        /// <summary>
        /// This plays no sound; it only prints the clip's name and whether it loops. Unity plays
        /// the clip through the audio system.
        /// </summary>
        public void Play()
        {
            Console.WriteLine("music: " + (clip == null ? "(none)" : clip.name) + (loop ? " (loop)" : string.Empty));
        }

        public void Stop()
        {
            Console.WriteLine("music stopped");
        }
    }
}
