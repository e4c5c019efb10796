// Stand-in for Unity's objects (GameObject, Component, Transform, MonoBehaviour): a plain
// object tree with only the members the game's scripts call. Host runs their Awake, Start and
// Update.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class GameObject {
        public string name;
        internal bool active = true;
        internal bool destroyed;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            Host.objects.Add(this);
            transform = (Transform)Attach(typeof(Transform));
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            active = value;
            if (value)
                Host.Wake(this);
        }

        public T GetComponent<T>() where T : class {
            foreach (var component in components)
                if (component is T found)
                    return found;
            return null;
        }

        public T AddComponent<T>() where T : Component {
            var component = (T)Attach(typeof(T));
            Host.Wake(this);
            return component;
        }

        internal Component Attach(Type type) {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Host.components.Add(component);
            return component;
        }

        /// <summary>Only active objects are found, as in Unity.</summary>
        public static GameObject Find(string name) {
            // Unity also accepts a path with slashes through the hierarchy; here the whole name
            // must match as it stands.
            return Host.objects.Find(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component {
        public bool enabled = true;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : class {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Copies the object, its children and its components, with their public fields, at the
        /// scene's root; the copy's active components wake at once.
        /// </summary>
        public static GameObject Instantiate(GameObject original) {
            var copy = Copy(original);
            Host.Wake(copy);
            return copy;
        }

        /// <summary>
        /// Only public fields are copied, and references are copied as they are, so one that points
        /// into the original's tree still points there; Unity also copies serialized private fields
        /// and redirects such references to the copy.
        /// </summary>
        private static GameObject Copy(GameObject original) {
            var copy = new GameObject(original.name + "(Clone)");
            copy.active = original.active;
            foreach (var component in original.components) {
                var target = component is Transform ? copy.transform : copy.Attach(component.GetType());
                foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(target, field.GetValue(component));
            }
            foreach (var child in original.transform.children) {
                var childCopy = Copy(child.gameObject).transform;
                childCopy.SetParent(copy.transform);
                childCopy.localPosition = child.localPosition;
            }
            return copy;
        }

        public static void Destroy(GameObject obj) {
            // The object leaves its parent at once, whereas Unity destroys only after the current
            // frame's updates.
            obj.transform.SetParent(null);
            Host.Unlist(obj);
        }
    }

    /// <summary>Positions without rotation: world is the parent's position plus its scale times the local one.</summary>
    public class Transform : Component {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.localScale, localPosition); }
            set {
                if (parent == null)
                    localPosition = value;
                else {
                    var offset = value - parent.position;
                    localPosition = new Vector3(offset.x / parent.localScale.x, offset.y / parent.localScale.y, offset.z / parent.localScale.z);
                }
            }
        }

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent) {
            // Only the world position is kept; Unity also adjusts the local scale to keep the
            // world scale.
            var world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public Transform GetChild(int index) {
            return children[index];
        }
    }

    public class MonoBehaviour : Component {
        public void Invoke(string methodName, float time) {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            Host.timers.Add(new Host.Timer { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke() {
            Host.Cancel(this, t => t.method != null);
        }

        public void CancelInvoke(string methodName) {
            Host.Cancel(this, t => t.method == methodName);
        }

        /// <summary>Runs the routine up to its first yield at once, as Unity does.</summary>
        public void StartCoroutine(IEnumerator routine) {
            var timer = new Host.Timer { owner = this, routine = routine };
            Host.timers.Add(timer);
            Host.Step(timer);
        }

        public void StopAllCoroutines() {
            Host.Cancel(this, t => t.routine != null);
        }
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }
}
