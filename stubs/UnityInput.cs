// Stand-in for the Unity 4 engine (UnityEngine): the orthographic camera, box colliders and raycasts along +z,
// and touch, mouse and key input that the host sets for each frame. Not Unity: a plain replacement.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// One orthographic camera of 2048 x 1536 pixels; with orthographicSize 768 a world unit is a pixel.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 768;
        public int pixelWidth = 2048;
        public int pixelHeight = 1536;

        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public static Camera mainCamera
        {
            get
            {
                foreach (GameObject go in World.objects)
                {
                    // Any camera counts here, the first object in World.objects that has one,
                    // while Unity takes the first enabled camera tagged MainCamera.
                    if (go.GetComponent<Camera>() != null)
                    {
                        return go.GetComponent<Camera>();
                    }
                }
                return null;
            }
        }

        private float UnitsPerPixel { get { return 2 * orthographicSize / pixelHeight; } }

        public Ray ScreenPointToRay(Vector3 point)
        {
            Vector3 c = transform.position;
            Vector3 world = new Vector3(c.x + (point.x - pixelWidth / 2f) * UnitsPerPixel, c.y + (point.y - pixelHeight / 2f) * UnitsPerPixel, c.z);
            // The ray always points along +z and ignores the camera's rotation, unlike Unity,
            // which uses the camera's forward direction.
            return new Ray(world, new Vector3(0, 0, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (position.y - c.y) / UnitsPerPixel + pixelHeight / 2f, position.z - c.z);
        }
    }

    public class Collider : Component
    {
    }

    /// <summary>
    /// A world-aligned box around the object's position.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in World.objects)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !go.activeInHierarchy)
                {
                    continue;
                }
                Vector3 c = go.transform.position + box.center;
                float front = c.z - box.size.z / 2;
                if (Mathf.Abs(ray.origin.x - c.x) <= box.size.x / 2 && Mathf.Abs(ray.origin.y - c.y) <= box.size.y / 2 && c.z + box.size.z / 2 >= ray.origin.z)
                {
                    hits.Add(new RaycastHit { collider = box, point = new Vector3(ray.origin.x, ray.origin.y, front), distance = front - ray.origin.z });
                }
            }
            // Hits come back sorted nearest first, an order that Unity's RaycastAll does not
            // promise.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            RaycastHit[] hits = RaycastAll(ray);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// This frame's input. The host sets one touch, mirrored as the mouse as on a device, or a key; it is
    /// cleared after the frame.
    /// </summary>
    public static class Input
    {
        private static List<Touch> touches = new List<Touch>();
        private static KeyCode key;

        public static Vector3 mousePosition;

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButton(int button)
        {
            // The button argument is ignored and every button reads the first touch, unlike Unity,
            // which tells the mouse buttons apart.
            return touches.Count > 0 && touches[0].phase != TouchPhase.Ended;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return touches.Count > 0 && touches[0].phase == TouchPhase.Began;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return touches.Count > 0 && touches[0].phase == TouchPhase.Ended;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttonName == "Fire1" && GetMouseButtonDown(0);
        }

        public static bool GetKeyDown(KeyCode code)
        {
            return key == code;
        }

        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            touches.Add(new Touch { position = position, phase = phase });
            mousePosition = position;
        }

        public static void SetKey(KeyCode code)
        {
            key = code;
        }

        internal static void Clear()
        {
            touches.Clear();
            key = KeyCode.None;
        }
    }
}
