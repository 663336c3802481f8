using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;

namespace matnesis.TeaTime
{
    /// <summary>
    /// One queued step. It has either a fixed time or a time read from timeByFunc, and either a
    /// plain callback or one that receives the handler. isLoop marks a looping step.
    /// </summary>
    internal class ttTask
    {
        public bool isLoop = false;

        public float time;
        public Func<float> timeByFunc;
        public Action callback;
        public Action<ttHandler> callbackWithHandler;
    }

    /// <summary>
    /// Handed to step callbacks. t, deltaTime and timeSinceStart describe the running step, and
    /// EndLoop only clears isLooping.
    /// </summary>
    public class ttHandler
    {
        public TeaTime self;
        public float t;
        public float deltaTime;
        public float timeSinceStart;

        internal bool isLooping = false;
        internal bool isReversed = false;
        /// <summary>
        /// Created on the first Wait; null means nothing is pending.
        /// </summary>
        internal List<YieldInstruction> yieldsToWait = null;

        public void EndLoop() { isLooping = false; }

        /// <summary>
        /// Stops the queue execution until the next frame/FixedUpdate/SecondsUpdate. 
        /// If called, the caller MUST yield return tt's coroutine in order to make it work.
        /// </summary>
        /// <param name="yi">any WaitForSeconds, WaitForNextFrame, WaitForFixedUpdate or custom's YieldInstruction</param>
        public void Wait(YieldInstruction yi)
        { if (yieldsToWait == null) yieldsToWait = new List<YieldInstruction>(); yieldsToWait.Add(yi); }

        /// <summary>
        /// Stops the queue execution until the next frame/FixedUpdate/SecondsUpdate. 
        /// If called, the caller MUST yield return tt's coroutine in order to make it work.
        /// </summary>
        /// <param name="time">The number of seconds to wait</param>
        public void Wait(float time) { if (time <= 0) return; Wait(new WaitForSeconds(time)); }

        /// <summary>
        /// Stops the queue execution until the next frame/FixedUpdate/SecondsUpdate. 
        /// If called, the caller MUST yield return tt's coroutine in order to make it work.
        /// NOTE THAT: if 'tt' is 'self', tt.WaitForCompletion() will result in a deadlock.
        /// </summary>
        /// <param name="tt">A queue of TeaTime</param>
        public void Wait(TeaTime tt) { if (!self._waiting.Contains(tt)) { self._waiting.Add(tt); Wait(tt.WaitForCompletion()); } }
        /// <summary>
        /// Polls the condition through a new unkeyed queue on the same MonoBehaviour, then waits
        /// for that queue.
        /// </summary>
        public void Wait(Func<bool> condition, float checkDelay) { Wait(self._instance.tt().Wait(condition, checkDelay)); }
    }

    public static class TeaTimeExtensions
    {
        /// <summary>
        /// Holds keyed queues, per MonoBehaviour and then per name. Nothing here removes entries,
        /// so every keyed queue stays reachable as long as the static dictionary does.
        /// </summary>
        static Dictionary<MonoBehaviour, Dictionary<string, TeaTime>> ttRegister;

        /// <summary>
        /// Creates a Queue of tasks that runs on any MonoBehaviour instance.
        /// </summary>
        /// <returns>
        /// A TeaTime object that can be configured.
        /// </returns>
        public static TeaTime tt(this MonoBehaviour instance) { return new TeaTime(instance); }

        /// <summary>
        /// Creates a keyed Queue of tasks that runs on any MonoBehaviour instance.
        /// If the same 'queueName' and 'instance' is provided multiple times 
        /// this function always returns the same TeaTime object.
        /// </summary>
        /// <returns>
        /// A TeaTime object that can be configured.
        /// </returns>
        public static TeaTime tt(this MonoBehaviour instance, string queueName)
        {
            // Both levels are created on demand, so the same name on two behaviours gives two
            // separate queues.
            if (ttRegister == null) ttRegister = new Dictionary<MonoBehaviour, Dictionary<string, TeaTime>>();
            if (!ttRegister.ContainsKey(instance)) ttRegister[instance] = new Dictionary<string, TeaTime>();
            if (!ttRegister[instance].ContainsKey(queueName)) ttRegister[instance][queueName] = new TeaTime(instance);
            return ttRegister[instance][queueName];
        }
    }

    internal class ttWaitForCompletion : CustomYieldInstruction
    {
        TeaTime tt;
        public ttWaitForCompletion(TeaTime tt) { this.tt = tt; }
        public override bool keepWaiting { get { return !tt.IsCompleted; } }
    }

    /// <summary>
    /// This class makes possible to cache new YieldInstructions without allocating new memory
    /// </summary>
    public static class ttYield
    {
        // we need a cache because "WaitForSeconds(0.3f)" allocates memory
        private static Dictionary<float, WaitForSeconds> _secondsCache = new Dictionary<float, WaitForSeconds>(100, new FloatComparer());
        /// <summary>
        /// One shared instance is returned to every caller, so yielding allocates nothing.
        /// </summary>
        private static WaitForEndOfFrame _endOfFrame = new WaitForEndOfFrame();
        private static WaitForFixedUpdate _fixedUpdate = new WaitForFixedUpdate();

        public static WaitForEndOfFrame EndOfFrame { get { return _endOfFrame; } }
        public static WaitForFixedUpdate FixedUpdate { get { return _fixedUpdate; } }

        /// <summary>
        /// Each distinct seconds value adds a cached entry that is never evicted; 100 is only the
        /// initial capacity. Keys match exactly, so 0.3f and 0.30000001f are separate entries.
        /// </summary>
        public static WaitForSeconds Seconds(float seconds)
        {
            WaitForSeconds wfs = null;
            if (!_secondsCache.TryGetValue(seconds, out wfs))
                _secondsCache.Add(seconds, wfs = new WaitForSeconds(seconds));
            return wfs;
        }

        // Required for Unity 4.3 (which don't have comparer for float)
        private class FloatComparer : IEqualityComparer<float>
        {
            /// <summary>
            /// NaN never equals itself, so a NaN key is never found and each Seconds(NaN) call adds
            /// another entry.
            /// </summary>
            bool IEqualityComparer<float>.Equals(float x, float y) { return x == y; }
            int IEqualityComparer<float>.GetHashCode(float obj) { return obj.GetHashCode(); }
        }
    }

}
