// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): only what the game's scripts and the host use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // Unity's null check: false for null and for a destroyed object.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static void Destroy(Object o) => Engine.Destroy(o);
        /// <summary>
        /// A Component fails the cast and throws here; Unity keeps that component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((GameObject)o).keep = true;
        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Instantiate(original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // The object and all descendants in hierarchy order, inactive ones included.
        public T[] GetComponentsInChildren<T>() =>
            Engine.Tree(this, false).SelectMany(g => g.components.OfType<T>()).ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(b, methodName, value);
        }

        public static GameObject Find(string name) => Engine.Tree(null, true).FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that no object carries gives null here, even one that is not defined, where Unity
        /// throws for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.Tree(null, true).FirstOrDefault(g => g.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this only stores the flag; Unity also calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var p = position;
                var r = rotation;
                SetParentLocal(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParentLocal(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = value;
            if (value != null) value.children.Add(this);
            else Engine.roots.Add(gameObject);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Matches a direct child's name only; Unity's Find also follows a slash-separated path.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
