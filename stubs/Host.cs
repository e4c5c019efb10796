// Stand-in for the Unity player loop: starts the scene, runs frames (Start, Update, then the
// Invokes and coroutines that are due) and delivers key presses. Not part of Unity's API; the
// example host and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public static class Host {
        internal class Timer {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float due;
            public float repeat;
            public bool cancelled;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Timer> timers = new List<Timer>();
        private static bool started;

        /// <summary>The scene's objects in the order made.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects; } }
        public static bool QuitCalled { get { return Application.quit; } }
        /// <summary>Unscaled seconds a frame: 1/Application.targetFrameRate, else 1/60.</summary>
        public static float FrameLength { get { return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60; } }

        /// <summary>Empties the scene and the engine's state before a scene is built.</summary>
        public static void Reset() {
            objects.Clear();
            components.Clear();
            timers.Clear();
            Resources.prefabs.Clear();
            Input.keys.Clear();
            started = false;
            Application.quit = false;
            Application.targetFrameRate = -1;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
        }

        /// <summary>Takes the object out of the scene, to be loaded by Resources.Load.</summary>
        public static void RegisterPrefab(string path, GameObject prefab) {
            Unlist(prefab);
            Resources.prefabs[path] = prefab;
        }

        /// <summary>Wakes the active objects made so far, in the order made, then runs their Starts.</summary>
        public static void StartScene() {
            started = true;
            foreach (var component in components.ToArray())
                if (component.gameObject.activeInHierarchy)
                    Awake(component);
            RunStarts();
        }

        public static void Frame() {
            Time.deltaTime = FrameLength * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            foreach (var component in components.ToArray())
                if (component.started && Live(component))
                    Call(component, "Update");
            Input.keys.Clear();
            foreach (var timer in timers.ToArray()) {
                var owner = timer.owner.gameObject;
                if (timer.cancelled || owner.destroyed || (timer.routine != null && !owner.activeInHierarchy))
                    timers.Remove(timer);
                else if (timer.due <= Time.time + 1e-4f) {
                    if (timer.routine != null)
                        Step(timer);
                    else {
                        if (timer.repeat > 0)
                            timer.due += timer.repeat;
                        else
                            timers.Remove(timer);
                        Call(timer.owner, timer.method);
                    }
                }
            }
        }

        public static void Run(float seconds) {
            for (int frames = (int)Math.Round(seconds / FrameLength); frames > 0; frames--)
                Frame();
        }

        /// <summary>Holds the key down for one frame and runs it.</summary>
        public static void Press(KeyCode key) {
            Input.keys.Add(key);
            Frame();
        }

        internal static void Wake(GameObject obj) {
            if (!started || obj.destroyed || !obj.activeInHierarchy)
                return;
            foreach (var component in obj.components.ToArray())
                Awake(component);
            foreach (var child in obj.transform.children.ToArray())
                Wake(child.gameObject);
        }

        internal static void Unlist(GameObject obj) {
            obj.destroyed = true;
            objects.Remove(obj);
            components.RemoveAll(c => c.gameObject == obj);
            foreach (var child in obj.transform.children)
                Unlist(child.gameObject);
        }

        internal static void Step(Timer timer) {
            if (timer.routine.MoveNext() && !timer.cancelled)
                timer.due = Time.time + (timer.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            else
                timers.Remove(timer);
        }

        internal static void Cancel(MonoBehaviour owner, Predicate<Timer> match) {
            foreach (var timer in timers)
                if (timer.owner == owner && match(timer))
                    timer.cancelled = true;
        }

        private static void Awake(Component component) {
            if (component.awoken)
                return;
            component.awoken = true;
            Call(component, "Awake");
        }

        private static void RunStarts() {
            foreach (var component in components.ToArray())
                if (!component.started && Live(component)) {
                    component.started = true;
                    Call(component, "Start");
                }
        }

        private static bool Live(Component component) {
            return !component.gameObject.destroyed && component.enabled && component.gameObject.activeInHierarchy;
        }

        /// <summary>Calls the named method, private ones of base classes too, where the script has it.</summary>
        private static void Call(Component component, string name) {
            for (var type = component.GetType(); type != null; type = type.BaseType) {
                var method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null) {
                    method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }
}
