// A plain stand-in for the Unity engine: the frame loop that the host calls, with time, input, log,
// coroutines, trigger physics, resources and scene loading.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    /// <summary>
    /// The host's side: it registers scenes and prefabs, then calls Frame for each frame of 0.02 s.
    /// </summary>
    public static class Engine {
        /// <summary>
        /// Every frame lasts a fixed 0.02 s of real time, so Time.deltaTime is 0.02 times
        /// timeScale, unlike Unity, where it follows the measured frame time.
        /// </summary>
        private const float frameTime = 0.02f;

        internal class Routine {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public Func<bool> ready;
        }

        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static string sceneToLoad;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static HashSet<(CircleCollider2D, CircleCollider2D)> overlaps = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        private static double fixedTime, scaledTime, realTime;
        private static int frameCount;

        public static string scene { get; private set; }

        public static void RegisterScene(string name, Action build) {
            scenes[name] = build;
        }

        // A prefab is not live: it is never updated, only copied by Instantiate.
        public static void RegisterPrefab(string path, GameObject prefab) {
            Unlist(prefab);
            prefabs[path] = prefab;
        }

        public static void Frame() {
            frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;
            scaledTime += Time.deltaTime;
            realTime += frameTime;
            StartAll();
            fixedTime += Time.deltaTime;
            while (Time.timeScale > 0 && fixedTime >= frameTime) {
                fixedTime -= frameTime;
                SendAll("FixedUpdate");
                Physics();
                StartAll();
            }
            SendAll("Update");
            // A routine lives while its owner is listed, even when inactive; Unity stops a
            // GameObject's coroutines when it is deactivated.
            routines.RemoveAll(r => !live.Contains(r.owner.gameObject));
            foreach (Routine routine in routines.Where(r => r.ready()).ToList()) {
                Advance(routine);
            }
            // No OnDestroy message is sent here, unlike Unity.
            foreach (GameObject obj in destroyed) {
                obj.transform.SetParent(null, false);
                Unlist(obj);
            }
            destroyed.Clear();
            if (sceneToLoad != null) {
                scene = sceneToLoad;
                sceneToLoad = null;
                live.Clear();
                routines.Clear();
                overlaps.Clear();
                scenes[scene]();
                // Nothing happens between the load and the next frame's Start, so it runs now.
                StartAll();
            }
        }

        internal static void Advance(Routine routine) {
            routines.Remove(routine);
            try {
                if (!routine.steps.MoveNext()) {
                    return;
                }
            } catch (Exception e) {
                Console.Error.WriteLine(e);
                return;
            }
            object wait = routine.steps.Current;
            if (wait is WaitForSeconds scaled) {
                double end = scaledTime + scaled.seconds;
                routine.ready = () => scaledTime >= end;
            } else if (wait is WaitForSecondsRealtime real) {
                double end = realTime + real.seconds;
                routine.ready = () => realTime >= end;
            } else {
                int frame = frameCount;
                routine.ready = () => frameCount > frame;
            }
            routines.Add(routine);
        }

        private static void Unlist(GameObject obj) {
            live.Remove(obj);
            foreach (Transform child in obj.transform) {
                Unlist(child.gameObject);
            }
        }

        // Start runs once, before a component's first update, also for objects made by another Start.
        private static void StartAll() {
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours(live).Where(b => !b.started).ToList()).Count > 0) {
                foreach (MonoBehaviour behaviour in fresh.Where(b => b.gameObject.activeInHierarchy)) {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        private static IEnumerable<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects) {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
        }

        private static void SendAll(string message) {
            foreach (MonoBehaviour behaviour in Behaviours(live.ToList())) {
                if (behaviour.started) {
                    Call(behaviour, message);
                }
            }
        }

        private static void Send(GameObject obj, string message, Collider2D other) {
            foreach (MonoBehaviour behaviour in Behaviours(new[] { obj })) {
                Call(behaviour, message, other);
            }
        }

        // Messages are private methods found by name; an exception is logged and the loop goes on.
        private static void Call(MonoBehaviour behaviour, string message, params object[] args) {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try {
                method?.Invoke(behaviour, args);
            } catch (TargetInvocationException e) {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        // Bodies move by their velocity; overlapping circles, one of them a trigger, get Enter, Stay and Exit.
        private static void Physics() {
            // No gravity, mass or collisions here; Unity gives a Rigidbody2D gravity scale 1 by
            // default.
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) {
                body.transform.position += (Vector3)body.velocity * frameTime;
            }
            CircleCollider2D[] colliders = Object.FindObjectsOfType<CircleCollider2D>();
            HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Length; i++) {
                for (int j = i + 1; j < colliders.Length; j++) {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    // Radii are not scaled by the transform, and no Rigidbody2D is needed; Unity
                    // sends trigger messages only when one collider of the pair has a Rigidbody2D.
                    if ((a.isTrigger || b.isTrigger) && Vector2.Distance(a.transform.position, b.transform.position) < a.radius + b.radius) {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((CircleCollider2D a, CircleCollider2D b) in now) {
                string message = overlaps.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(a.gameObject, message, b);
                Send(b.gameObject, message, a);
            }
            foreach ((CircleCollider2D a, CircleCollider2D b) in overlaps.Except(now)) {
                Send(a.gameObject, "OnTriggerExit2D", b);
                Send(b.gameObject, "OnTriggerExit2D", a);
            }
            overlaps = now;
        }
    }

    public static class Time {
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds) {
            this.seconds = seconds;
        }
    }

    public static class Input {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) {
            // An axis that was never set gives 0 here, where Unity throws ArgumentException for an
            // undefined axis.
            return axes.GetValueOrDefault(axisName);
        }

        // Set by the host, in place of the engine's input devices.
        public static void SetAxis(string axisName, float value) {
            axes[axisName] = value;
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.Error.WriteLine(message);
        }
    }

    public static class Resources {
        // A prefab that the host registered, else a file under Resources/: text, image or WAV sound.
        public static Object Load(string path) {
            if (Engine.prefabs.TryGetValue(path, out GameObject prefab)) {
                return prefab;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (File.Exists(file + ".txt")) {
                return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
            }
            if (File.Exists(file + ".png")) {
                Span<byte> png = File.ReadAllBytes(file + ".png");
                // Width and height from the PNG header, at 100 pixels a unit.
                return new Sprite { name = name, size = new Vector2(BinaryPrimitives.ReadInt32BigEndian(png.Slice(16)) / 100f, BinaryPrimitives.ReadInt32BigEndian(png.Slice(20)) / 100f) };
            }
            if (File.Exists(file + ".wav")) {
                byte[] wav = File.ReadAllBytes(file + ".wav");
                // Data size over bytes per second, from the WAV header.
                return new AudioClip { name = name, length = (float)BitConverter.ToInt32(wav, 40) / BitConverter.ToInt32(wav, 28) };
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object {
            return Load(path) as T;
        }
    }
}

namespace UnityEngine.SceneManagement {

    public static class SceneManager {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) {
            Engine.sceneToLoad = sceneName;
        }
    }
}
