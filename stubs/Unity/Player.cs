// Stand-in for the Unity player: the engine's loop and its devices, not the engine. It runs frames
// with a fixed time step, sends the scripts' messages (Awake, Start, Update, OnDestroy), resumes
// coroutines, loads the scenes that the project's own code builds, and reads typed commands in
// place of the keyboard, mouse and screen:
//   key K ...     those keys pressed together for one frame, then released
//   move X Y      the pointer, in screen pixels (0,0 is the bottom left of a 1920x1080 screen)
//   click X Y     left button down and up there;  rclick: the right button
//   type NAME T   the text of the named object's input field
//   wait S        S seconds of frames
//   show          the screen, as text
//   quit
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        public static float deltaTime = 0.02f;
        public static TextWriter output = Console.Out;
        public static bool running;
        public static string scene { get; private set; }
        internal static double time;
        internal static int frame;
        internal static bool building;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Queue<AsyncOperation> loadQueue = new Queue<AsyncOperation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // a new start: no objects or scenes, time zero, the same random numbers
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            loadQueue.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            scenes.Clear();
            time = 0;
            frame = 0;
            running = true;
            Random.generator = new System.Random(1);
            Input.held.Clear();
            Input.EndFrame();
            Array.Clear(Input.mouseHeld);
            Input.mousePosition = Vector3.zero;
            EventSystem.current = new EventSystem();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void OpenScene(string name) => Build(name, scenes[name]);

        // kept outside every scene: never found, updated or awoken until instantiated
        public static void MakePrefab(GameObject root)
        {
            objects.Remove(root);
            for (int i = 0; i < root.transform.childCount; i++)
            {
                MakePrefab(root.transform.GetChild(i).gameObject);
            }
        }

        public static void Print(string line) => output.WriteLine(line);

        public static void Run(TextReader input)
        {
            string line;
            while (running && (line = input.ReadLine()) != null)
            {
                Guard(() => Command(line));
            }
        }

        private static void Command(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            switch (words[0])
            {
                case "key":
                    KeyCode[] keys = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(Key).ToArray();
                    Input.down.UnionWith(keys);
                    Input.held.UnionWith(keys);
                    Frame();
                    Input.held.ExceptWith(keys);
                    Input.up.UnionWith(keys);
                    Frame();
                    break;
                case "move":
                case "click":
                case "rclick":
                    if (words.Length > 2)
                    {
                        Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                    }
                    if (words[0] == "move")
                    {
                        Frame();
                        break;
                    }
                    int button = words[0] == "click" ? 0 : 1;
                    Input.mouseHeld[button] = Input.mouseDown[button] = true;
                    Frame();
                    Input.mouseHeld[button] = false;
                    Input.mouseUp[button] = true;
                    Frame();
                    break;
                case "type":
                    TMP_InputField field = GameObject.Find(words[1])?.GetComponent<TMP_InputField>();
                    if (field)
                    {
                        field.text = words.Length > 2 ? words[2] : "";
                    }
                    Frame();
                    break;
                case "wait":
                    for (int i = (int)Math.Ceiling(float.Parse(words[1], CultureInfo.InvariantCulture) / deltaTime); i > 0 && running; i--)
                    {
                        Frame();
                    }
                    break;
                case "show":
                    Frame();
                    Show();
                    break;
                case "quit":
                    running = false;
                    break;
                default:
                    Print("commands: key K ..., move X Y, click X Y, rclick, type NAME TEXT, wait S, show, quit");
                    break;
            }
        }

        private static KeyCode Key(string word)
        {
            switch (word.ToLowerInvariant())
            {
                case "`":
                    return KeyCode.BackQuote;
                case "+":
                    return KeyCode.Plus;
                case "=":
                    return KeyCode.Equals;
                case "-":
                    return KeyCode.Minus;
                case "enter":
                    return KeyCode.Return;
                case "esc":
                    return KeyCode.Escape;
            }
            if (word.Length == 1 && char.IsDigit(word[0]))
            {
                return KeyCode.Alpha0 + (word[0] - '0');
            }
            return char.IsLetter(word[0]) && Enum.TryParse(word, true, out KeyCode key) ? key : KeyCode.None;
        }

        /// <summary>
        /// No FixedUpdate, LateUpdate, OnEnable or OnDisable is ever sent by this loop, unlike
        /// Unity, which sends them.
        /// </summary>
        private static void Frame()
        {
            if (loadQueue.Count > 0)
            {
                Load(loadQueue.Dequeue());
            }
            EventSystem.current.Process();
            for (int i = 0; i < objects.Count; i++)
            {
                ForEachBehaviour(objects[i], mb => !mb.started, mb =>
                {
                    mb.started = true;
                    Send(mb, "Start");
                });
            }
            foreach (GameObject go in objects.ToArray())
            {
                ForEachBehaviour(go, mb => mb.started, mb => Send(mb, "Update"));
            }
            RunCoroutines();
            foreach (Object obj in destroyQueue.ToArray())
            {
                DestroyNow(obj);
            }
            destroyQueue.Clear();
            Input.EndFrame();
            frame++;
            time += deltaTime;
        }

        private static void ForEachBehaviour(GameObject go, Func<MonoBehaviour, bool> when, Action<MonoBehaviour> message)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb && mb.awoken && mb.enabled && go.activeInHierarchy && when(mb))
                {
                    message(mb);
                }
            }
        }

        private static void Load(AsyncOperation operation)
        {
            if (!scenes.TryGetValue(operation.sceneName, out Action build))
            {
                Debug.LogError("Scene '" + operation.sceneName + "' couldn't be loaded because it has not been registered");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.kept)
                {
                    DestroyNow(go);
                }
            }
            Build(operation.sceneName, build);
            operation.isDone = true;
        }

        // the scene's objects are awoken once all of them are there
        private static void Build(string name, Action build)
        {
            int first = objects.Count;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            scene = name;
            for (int i = first; i < objects.Count; i++)
            {
                if (objects[i].activeInHierarchy)
                {
                    Array.ForEach(objects[i].components.OfType<MonoBehaviour>().ToArray(), Awake);
                }
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (building || !go.activeInHierarchy)
            {
                return;
            }
            Array.ForEach(go.components.OfType<MonoBehaviour>().ToArray(), Awake);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                AwakeTree(go.transform.GetChild(i).gameObject);
            }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (!mb.awoken && mb)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
        }

        // a private or public method of that name, as Unity finds its messages
        private static void Send(MonoBehaviour mb, string message)
        {
            if (!messages.TryGetValue((mb.GetType(), message), out MethodInfo method))
            {
                for (Type t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    // Only a method with no parameters is found, and its return value is dropped.
                    // A Start declared as IEnumerator therefore only builds its enumerator and its
                    // body never runs, unlike Unity, which runs such a Start as a coroutine.
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                messages[(mb.GetType(), message)] = method;
            }
            if (method != null)
            {
                Guard(() => method.Invoke(mb, null));
            }
        }

        // an exception is printed and the frame goes on, as in Unity
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                // Prints only the exception's type, message and first stack line, where Unity logs
                // the whole stack trace.
                Print(inner.GetType().Name + ": " + inner.Message + " " + inner.StackTrace?.Split('\n')[0].Trim());
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner) => coroutines.ForEach(c => c.done |= c.owner == owner);

        // resumes on yield null the next frame, and on WaitForSeconds in game time
        private static void Step(Coroutine coroutine)
        {
            bool more = false;
            Guard(() => more = coroutine.routine.MoveNext());
            coroutine.done |= !more;
            coroutine.frame = frame + 1;
            // Any yielded value other than WaitForSeconds, including a nested Coroutine, resumes
            // on the next frame. Unity instead waits for a yielded coroutine to finish.
            coroutine.time = coroutine.routine.Current is WaitForSeconds wait ? time + wait.seconds - 1e-6 : 0;
        }

        private static void RunCoroutines()
        {
            for (int i = 0; i < coroutines.Count; i++)
            {
                Coroutine coroutine = coroutines[i];
                // a coroutine ends with its object
                coroutine.done |= !coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy;
                if (!coroutine.done && frame >= coroutine.frame && time >= coroutine.time)
                {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                for (int i = go.transform.childCount - 1; i >= 0; i--)
                {
                    DestroyNow(go.transform.GetChild(i).gameObject);
                }
                go.transform.SetParent(null, false);
                Array.ForEach(go.components.ToArray(), Release);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // A Transform is removed here like any other component, unlike Unity, which
                // refuses to destroy a Transform and logs an error.
                c.gameObject.components.Remove(c);
                Release(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void Release(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                Send(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static GameObject FindLive(Predicate<GameObject> match) => objects.Find(go => go.activeInHierarchy && match(go));

        internal static List<GameObject> FindAllLive(Predicate<GameObject> match) => objects.FindAll(go => go.activeInHierarchy && match(go));

        private static void Show()
        {
            Print("== " + scene + " at " + time.ToString("0.00") + "s");
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && go.activeSelf)
                {
                    Show(go, 0, Camera.main);
                }
            }
        }

        // each active object with its place on the screen, its texts, art, values and buttons
        private static void Show(GameObject go, int depth, Camera camera)
        {
            Vector3 p = go.transform.position;
            if (!(go.transform is RectTransform) && camera)
            {
                p = camera.WorldToScreenPoint(p);
            }
            StringBuilder line = new StringBuilder().Append(' ', depth * 2).Append(go.name).Append($" @{p.x:0},{p.y:0}");
            foreach (Component c in go.components)
            {
                line.Append(c is Behaviour b && !b.enabled ? "" : Describe(c));
            }
            Print(line.ToString());
            for (int i = 0; i < go.transform.childCount; i++)
            {
                if (go.transform.GetChild(i).gameObject.activeSelf)
                {
                    Show(go.transform.GetChild(i).gameObject, depth + 1, camera);
                }
            }
        }

        private static string Describe(Component c)
        {
            switch (c)
            {
                case TMP_Text text:
                    return " \"" + text.text.Replace("\n", " / ") + "\"";
                case Image image:
                    return " sprite=" + NameOf(image.sprite) + Tint(image.color);
                case RawImage raw:
                    return " texture=" + NameOf(raw.texture) + Tint(raw.color);
                case Renderer renderer:
                    return " material=" + NameOf(renderer.sharedMaterial) + (renderer.sharedMaterial ? Tint(renderer.sharedMaterial.color) : "");
                case TMP_InputField field:
                    return " input=\"" + field.text + "\"";
                case Slider slider:
                    return " slider=" + slider.value.ToString("0.##") + "/" + slider.maxValue;
                case Button button:
                    return button.interactable ? " [button]" : " [button: not interactable]";
                case CanvasRenderer canvasRenderer:
                    return " alpha=" + canvasRenderer.GetAlpha().ToString("0.##");
                case CanvasGroup group:
                    return " alpha=" + group.alpha.ToString("0.##");
                default:
                    return "";
            }
        }

        private static string NameOf(Object asset) => asset ? asset.name : "none";

        private static string Tint(Color color) => color == Color.white ? "" : " color=" + color;
    }
}
