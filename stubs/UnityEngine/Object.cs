// Stand-in for the Unity engine (not the real one): the objects, components and behaviours that
// src/ calls. Engine.cs is the host that runs them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed Object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Unlike Unity, which destroys an object only after the current Update loop, this stub
        /// destroys it at once: the object compares equal to null and leaves FindObjectsOfType
        /// within the same call.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is null || o.destroyed)
            {
                return;
            }
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            else if (o is GameObject g)
            {
                Engine.objects.Remove(g);
                g.components.ForEach(x => x.destroyed = true);
                g.transform.children.ForEach(x => Destroy(x.gameObject));
            }
        }

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.objects.SelectMany(g => g.components).OfType<T>().ToArray();
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public Transform transform;
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Engine.Added(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public static void print(object message) => Debug.Log(message);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    /// <summary>
    /// position is in the world; children move with their parent.
    /// </summary>
    public class Transform : Component
    {
        private Vector3 pos;
        private Transform parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => pos;
            set
            {
                Vector3 d = value - pos;
                pos = value;
                children.ForEach(c => c.position += d);
            }
        }

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            if (parent == p)
            {
                return;
            }
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }
}
