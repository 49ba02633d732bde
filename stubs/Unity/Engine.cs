// Stand-in for the rest of Unity's engine that the game calls (Time, Input, Screen, Cursor,
// Application, Debug, PlayerPrefs, the inspector's attributes, coroutines, scene loading, Camera,
// Physics, Collider, Renderer, Material, Animator, ParticleSystem, Sprite, Texture): a plain
// replacement, not the engine. Nothing is drawn: the player's `show` command prints the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Player.deltaTime;
    }

    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        Return, Escape, Space, BackQuote, Plus, Minus, Equals
    }

    // fed by the player's typed commands
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static readonly bool[] mouseHeld = new bool[3];
        internal static readonly bool[] mouseDown = new bool[3];
        internal static readonly bool[] mouseUp = new bool[3];

        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown => down.Count > 0 || mouseDown.Contains(true);

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => mouseHeld[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            Array.Clear(mouseDown);
            Array.Clear(mouseUp);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920x1080 in this stub, unlike Unity, where these give the current window or
        /// screen size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        /// <summary>
        /// Only stored in this stub; Unity also locks or confines the real cursor.
        /// </summary>
        public static CursorLockMode lockState { get; set; }
    }

    public static class Application
    {
        public static void Quit() => Player.running = false;
    }

    public static class Debug
    {
        public static void Log(object message) => Player.Print(message?.ToString());
        public static void LogError(object message) => Player.Print("Error: " + message);

        // a line in the editor's scene view: nothing to print
        public static void DrawRay(Vector3 start, Vector3 direction, Color color)
        {
        }
    }

    // kept in a file, so that progress lasts from one run to the next
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin", "PlayerPrefs.txt");
        private static Dictionary<string, int> values;
        private static string loadedPath;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (loadedPath != path)
                {
                    loadedPath = path;
                    values = new Dictionary<string, int>();
                    foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
                    {
                        int split = line.LastIndexOf('=');
                        values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            // Writes the file on every SetInt, whereas Unity holds changes until PlayerPrefs.Save
            // or the application quits.
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal int frame;
        internal double time;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class AsyncOperation
    {
        internal string sceneName;

        public bool isDone { get; internal set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Starts orthographic, unlike a new Unity camera, which starts perspective; the
        /// orthographic flag is never read below, so points always map as through an orthographic
        /// camera.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        private float PixelsPerUnit => Screen.height / 2f / orthographicSize;

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            Transform t = transform;
            return t.position + t.right * ((point.x - Screen.width / 2f) / PixelsPerUnit) + t.up * ((point.y - Screen.height / 2f) / PixelsPerUnit) + t.forward * point.z;
        }

        internal Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 d = point - transform.position;
            return new Vector3(Screen.width / 2f + Vector3.Dot(d, transform.right) * PixelsPerUnit, Screen.height / 2f + Vector3.Dot(d, transform.up) * PixelsPerUnit, Vector3.Dot(d, transform.forward));
        }
    }

    // a box of the object's scale around its position
    public class Collider : Behaviour
    {
        /// <summary>
        /// Axis-aligned: rotation is ignored, unlike Unity's box colliders, which turn with their
        /// object.
        /// </summary>
        internal bool Hit(Vector3 origin, Vector3 direction, out float distance)
        {
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x, direction.y, direction.z };
            Vector3 position = transform.position;
            Vector3 scale = transform.lossyScale;
            float[] c = { position.x, position.y, position.z };
            float[] h = { Math.Abs(scale.x) / 2, Math.Abs(scale.y) / 2, Math.Abs(scale.z) / 2 };
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-6f)
                {
                    if (Math.Abs(o[i] - c[i]) > h[i])
                    {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (c[i] - h[i] - o[i]) / d[i];
                float t2 = (c[i] + h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = Math.Max(near, 0);
            return near <= far && far >= 0;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        // the nearest active, enabled collider along the ray
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (GameObject go in Player.FindAllLive(go => true))
            {
                Collider collider = go.GetComponent<Collider>();
                if (collider && collider.enabled && collider.Hit(origin, direction, out float distance) && distance <= maxDistance && (!hitInfo.collider || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = collider, distance = distance };
                }
            }
            return hitInfo.collider;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
        [NonSerialized] private bool ownMaterial;

        // the renderer's own copy, as in Unity
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial)
                {
                    string name = sharedMaterial.name;
                    sharedMaterial = Instantiate(sharedMaterial);
                    sharedMaterial.name = name + " (Instance)";
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = false;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
        [NonSerialized] private Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;

        public MainModule main => new MainModule { duration = duration };

        public struct MainModule
        {
            public float duration;
        }
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // on a following frame, by the scene code registered under that name
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation { sceneName = sceneName };
            Player.loadQueue.Enqueue(operation);
            return operation;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}
