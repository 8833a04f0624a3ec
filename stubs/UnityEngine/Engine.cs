// Plain stand-in for the engine's player loop: scenes registered by the host, the frame loop
// (one frame is 0.02 s of game time and nothing sleeps), lifecycle messages, coroutines, timers,
// deferred destroys and copies of objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
        static Dictionary<string, KeyValuePair<int, Action>> s_scenes = new Dictionary<string, KeyValuePair<int, Action>>();
        static Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();
        static string s_pendingScene;
        static bool s_building;

        internal static int frameCount;
        public static bool quit;

        /// <summary>Every printed line, in order; the host and tests read it.</summary>
        public static List<string> log = new List<string>();
        public static TextWriter output = Console.Out;

        internal class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public float time, rate;
        }

        /// <summary>Every object in the scene, active or not, for the host to look through.</summary>
        public static GameObject[] sceneObjects { get { return objects.ToArray(); } }

        public static void Print(string line)
        {
            log.Add(line);
            output.WriteLine(line);
        }

        public static void AddScene(string name, int buildIndex, Action build)
        {
            s_scenes[name] = new KeyValuePair<int, Action>(buildIndex, build);
        }

        internal static void RequestLoad(string name) { s_pendingScene = name; }

        /// <summary>Loads the first scene and runs its first frame.</summary>
        public static void Boot(string scene)
        {
            s_pendingScene = scene;
            Step();
        }

        /// <summary>Removes an object from the scene: it becomes an asset, like a prefab.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform)
                MakeAsset(child.gameObject);
            return go;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !quit; i++)
                Step();
        }

        /// <summary>
        /// Each frame sends exactly one FixedUpdate before Update in this stub; Unity may send none
        /// or several per frame, depending on how much real time has passed.
        /// </summary>
        public static void Step()
        {
            frameCount++;
            Input.NextFrame();
            if (s_pendingScene != null)
                LoadScene();
            WakeAll();
            foreach (MonoBehaviour b in Live())
                if (!b.started && b.enabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in Started())
                Send(b, "FixedUpdate");
            Physics2D.Step(Time.fixedDeltaTime);
            foreach (MonoBehaviour b in Started())
                Send(b, "Update");
            RunCoroutines();
            RunInvokes();
            foreach (MonoBehaviour b in Started())
                Send(b, "OnGUI");
            EndOfFrame();
        }

        static void LoadScene()
        {
            string name = s_pendingScene;
            s_pendingScene = null;
            KeyValuePair<int, Action> scene;
            if (!s_scenes.TryGetValue(name, out scene))
            {
                Print("scene " + name + " is not built yet");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.persistent)
                    DestroyNow(go);
            Application.loadedLevelName = name;
            Application.loadedLevel = scene.Key;
            s_building = true;
            scene.Value();
            s_building = false;
            WakeAll();
            Broadcast("OnLevelWasLoaded", scene.Key);
        }

        internal static void Register(MonoBehaviour b)
        {
            behaviours.Add(b);
            if (!s_building && b.gameObject.activeInHierarchy && !b.gameObject.asset)
                Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            b.awoken = true;
            Send(b, "Awake");
            // OnEnable is sent even when the behaviour's enabled flag is false; Unity sends Awake
            // regardless but OnEnable only to enabled behaviours.
            Send(b, "OnEnable");
        }

        /// <summary>Awake and OnEnable for behaviours that became active; they wait while the host builds.</summary>
        internal static void WakeAll()
        {
            if (s_building)
                return;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.awoken && !b.destroyed && !b.gameObject.asset && b.gameObject.activeInHierarchy)
                    Wake(b);
        }

        static List<MonoBehaviour> Live()
        {
            return behaviours.FindAll(b => b.awoken && !b.destroyed && b.gameObject.activeInHierarchy);
        }

        static List<MonoBehaviour> Started()
        {
            return behaviours.FindAll(b => b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy);
        }

        /// <summary>Sends a message to every awake, active behaviour.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Live())
                Send(b, message, args);
        }

        internal static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed)
                    Send((MonoBehaviour)c, message, args);
        }

        /// <summary>The most derived method of that name, of any visibility, or null.</summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (s_messages.TryGetValue(key, out m))
                return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name)
                    {
                        m = candidate;
                        break;
                    }
            s_messages[key] = m;
            return m;
        }

        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMessage(b.GetType(), message);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Print("exception in " + b.GetType().Name + "." + message + ": " + e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Print("exception in coroutine of " + c.owner.GetType().Name + ": " + e);
                return;
            }
            c.wait = c.routine.Current;
            WaitForSeconds seconds = c.wait as WaitForSeconds;
            if (seconds != null)
                seconds.resumeAt = Time.time + seconds.seconds;
            c.resumeFrame = frameCount + 1;
        }

        static bool Ready(Coroutine c)
        {
            WaitForSeconds seconds = c.wait as WaitForSeconds;
            if (seconds != null)
                return Time.time >= seconds.resumeAt - 1e-4f;
            WWW www = c.wait as WWW;
            if (www != null)
                www.Wait();
            // Any other yielded value, a nested Coroutine included, resumes on the next frame
            // here; Unity waits until a yielded coroutine has finished.
            return frameCount >= c.resumeFrame;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                    c.done = true;
                if (!c.done && Ready(c))
                    Resume(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, name = name, time = Time.time + time, rate = rate });
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (i.owner.destroyed)
                {
                    invokes.Remove(i);
                    continue;
                }
                if (Time.time < i.time - 1e-4f || !invokes.Contains(i))
                    continue;
                if (i.rate < 0f)
                    invokes.Remove(i);
                else
                    i.time += i.rate;
                Send(i.owner, i.name);
            }
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
                if (Time.time >= d.Value - 1e-4f)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.Key);
                }
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>
        /// No OnDisable or OnDestroy message reaches the destroyed behaviours here, though Unity
        /// sends both.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            Component component = obj as Component;
            // A Transform falls through both branches and is skipped without a message; Unity
            // refuses to destroy a Transform and logs an error.
            if (component != null && !(component is Transform))
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
                return;
            foreach (Transform child in go.transform)
                DestroyNow(child.gameObject);
            go.transform.SetParentKeepLocal(null);
            foreach (Component c in go.components)
                c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>
        /// Copies the object with its children and components; references inside the copied tree
        /// point at the copies. The copy's Awake runs at once.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            copy.transform.localPosition = position;
            foreach (Object o in map.Values)
            {
                for (Type t = o.GetType(); t != typeof(Component) && t != typeof(GameObject); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only fields that directly hold an engine object are pointed at the
                        // copies; references kept in arrays or lists still point into the original
                        // tree, while Unity remaps those too.
                        Object value = f.GetValue(o) as Object;
                        if ((object)value != null && map.ContainsKey(value))
                            f.SetValue(o, map[value]);
                    }
            }
            foreach (Object o in map.Values)
                if (o is MonoBehaviour)
                    Register((MonoBehaviour)o);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParentKeepLocal(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // and lets collections be shared with the original; Unity copies only serialized
                // fields and gives the rest their initial values.
                Component clone = c.CloneShallow();
                clone.gameObject = copy;
                MonoBehaviour mb = clone as MonoBehaviour;
                if (mb != null)
                    mb.awoken = mb.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }
    }
}
