// A plain stand-in for the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    /// <summary>
    /// Objects compare by plain reference, so a destroyed object never equals null, unlike with
    /// Unity's overloaded == on Object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }

    public class Object {
        public string name { get; set; }

        public override string ToString() {
            return name;
        }

        /// <summary>
        /// A component passed here throws InvalidCastException, where Unity would copy its
        /// GameObject and return the copied component.
        /// </summary>
        public static Object Instantiate(Object original) {
            return Copy((GameObject)original, null);
        }

        /// <summary>
        /// The rotation is ignored.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            GameObject copy = Copy((GameObject)(Object)original, null);
            copy.transform.position = position;
            return (T)(Object)copy;
        }

        // A deep copy of the object tree; each copy gets its own components and children.
        private static GameObject Copy(GameObject original, Transform parent) {
            // The copy keeps the original's name, where Unity appends (Clone).
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Skip(1)) {
                // The clone is shallow, so fields pointing into the original's tree still point
                // there; Unity remaps them to the copy.
                Component c = component.Copy();
                c.gameObject = copy;
                copy.components.Add(c);
            }
            if (parent != null) {
                copy.transform.SetParent(parent, false);
            }
            foreach (Transform child in original.transform) {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        // Done at the end of the frame, as in the engine.
        public static void Destroy(Object obj) {
            Engine.destroyed.Add((GameObject)obj);
        }

        public static T FindObjectOfType<T>() where T : Object {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            return Engine.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";

        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name) {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.live.Add(this);
        }

        public Transform transform {
            get { return (Transform)components[0]; }
        }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            // No OnEnable or OnDisable is sent, unlike Unity.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() {
            if (!activeInHierarchy) {
                return default(T);
            }
            T found = GetComponent<T>();
            foreach (Transform child in transform) {
                if (found == null) {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public T GetComponentInParent<T>() {
            T found = activeInHierarchy ? GetComponent<T>() : default(T);
            Transform parent = transform.parent;
            return found != null || parent == null ? found : parent.gameObject.GetComponentInParent<T>();
        }

        /// <summary>
        /// An undefined tag gives null here, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) {
            return Engine.live.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() {
            return gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>() {
            return gameObject.GetComponentInParent<T>();
        }

        internal virtual Component Copy() {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) {
            Engine.Advance(new Engine.Routine { owner = this, steps = routine });
        }

        internal override Component Copy() {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }
    }

    public class Transform : Component, IEnumerable {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position {
            // Parent scale and rotation are ignored, unlike Unity.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays) {
            Vector3 oldPosition = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) {
                position = oldPosition;
            }
        }

        public IEnumerator GetEnumerator() {
            return children.ToList().GetEnumerator();
        }
    }
}
