// Stand-in for the Unity engine (not the real one): the host's side. It keeps the live objects,
// builds the scenes that the host registers, and runs frames: Start, bodies and 2D triggers,
// Update, then coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waiting;
        private float left;

        // Resumes the routine once what it waits on is over; false when it has ended.
        internal bool Step(float dt)
        {
            if (waiting is WaitForSeconds && (left -= dt) > 1e-4f || waiting is CustomYieldInstruction c && c.keepWaiting)
            {
                return true;
            }
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                waiting = stack.Peek().Current;
                if (waiting is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                left = (waiting as WaitForSeconds)?.seconds ?? 0;
                return true;
            }
            return false;
        }
    }

    public static class Engine
    {
        public static bool quit;
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        private static List<Coroutine> routines = new List<Coroutine>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        // Not null while a scene is being built: their Awake waits until every field is set.
        private static List<MonoBehaviour> toAwake;

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (toAwake != null)
                {
                    toAwake.Add(b);
                }
                else
                {
                    Call(b, "Awake");
                }
            }
        }

        /// <summary>
        /// Destroys every object that DontDestroyOnLoad did not keep, then builds the scene.
        /// </summary>
        public static void Load(int index)
        {
            objects.Where(g => !g.kept).ToList().ForEach(Object.Destroy);
            toAwake = new List<MonoBehaviour>();
            scenes[index]();
            List<MonoBehaviour> built = toAwake;
            toAwake = null;
            built.ForEach(b => Call(b, "Awake"));
        }

        /// <summary>
        /// Destroys every object, kept ones too, for a new run.
        /// </summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Object.Destroy);
            quit = false;
        }

        /// <summary>
        /// Runs frames with the input device holding these values, then lets go of them.
        /// </summary>
        public static void Run(int frames, IDictionary<string, float> hold)
        {
            foreach (KeyValuePair<string, float> h in hold)
            {
                Input.values[h.Key] = h.Value;
            }
            for (int i = 0; i < frames && !quit; i++)
            {
                Frame();
            }
            foreach (string name in hold.Keys)
            {
                Input.values[name] = 0;
            }
            Input.before.Clear();
        }

        public static void Frame()
        {
            List<MonoBehaviour> all = Object.FindObjectsOfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in all.Where(b => !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (Rigidbody2D r in Object.FindObjectsOfType<Rigidbody2D>())
            {
                r.velocity.y -= 9.81f * r.gravityScale * Time.deltaTime;
                r.transform.position += new Vector3(r.velocity.x, r.velocity.y, 0) * Time.deltaTime;
            }
            Triggers();
            all.ForEach(b => Call(b, "Update"));
            foreach (Coroutine c in routines.ToList())
            {
                if (!Resume(c, Time.deltaTime))
                {
                    routines.Remove(c);
                }
            }
            Input.before = Input.values.Where(v => v.Value != 0).Select(v => v.Key).ToHashSet();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            if (Resume(c, 0))
            {
                routines.Add(c);
            }
            return c;
        }

        private static bool Resume(Coroutine c, float dt)
        {
            try
            {
                return !c.owner.destroyed && c.Step(dt);
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return false;
            }
        }

        // A pair touches when the circles overlap, one is a trigger and one has a Rigidbody2D.
        private static void Triggers()
        {
            CircleCollider2D[] cs = Object.FindObjectsOfType<CircleCollider2D>();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cs.Length; i++)
            {
                for (int j = i + 1; j < cs.Length; j++)
                {
                    if ((cs[i].isTrigger || cs[j].isTrigger) && cs[i].gameObject != cs[j].gameObject
                        && (cs[i].GetComponent<Rigidbody2D>() != null || cs[j].GetComponent<Rigidbody2D>() != null)
                        && (cs[i].transform.position - cs[j].transform.position).magnitude <= cs[i].radius + cs[j].radius)
                    {
                        now.Add((cs[i], cs[j]));
                    }
                }
            }
            List<(Collider2D, Collider2D)> entered = now.Except(touching).ToList(), left = touching.Except(now).ToList();
            touching = now;
            entered.ForEach(p => Tell(p, "OnTriggerEnter2D"));
            left.ForEach(p => Tell(p, "OnTriggerExit2D"));
        }

        private static void Tell((Collider2D a, Collider2D b) p, string method)
        {
            p.a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(x => Call(x, method, p.b));
            p.b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(x => Call(x, method, p.a));
        }

        // An exception in a callback is printed and the frame goes on, as in the engine.
        private static void Call(MonoBehaviour b, string method, params object[] args)
        {
            if (b.destroyed)
            {
                return;
            }
            try
            {
                b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}
