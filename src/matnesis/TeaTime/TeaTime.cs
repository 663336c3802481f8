using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;

namespace matnesis.TeaTime
{
    /// <summary>
    /// A queue of steps that runs in order as a coroutine on the MonoBehaviour it was made on. It
    /// starts by itself once a step is added.
    /// </summary>
    public class TeaTime
    {
        internal MonoBehaviour _instance;
        /// <summary>
        /// The queues that the running step already waits for.
        /// </summary>
        internal List<TeaTime> _waiting = new List<TeaTime>();
        private List<ttTask> _tasks = new List<ttTask>();
        private bool _repeat;
        private bool _running;

        public bool IsCompleted { get; private set; }

        public TeaTime(MonoBehaviour instance) { _instance = instance; }

        /// <summary>
        /// Waits that many seconds, then calls back once.
        /// </summary>
        public TeaTime Add(float time, Action<ttHandler> callback) { return Queue(new ttTask { time = time, callbackWithHandler = callback }); }

        public TeaTime Add(Action<ttHandler> callback) { return Add(0, callback); }

        /// <summary>
        /// Waits the seconds that timeByFunc gives each time the step starts, then calls back once.
        /// </summary>
        public TeaTime Add(Func<float> timeByFunc, Action<ttHandler> callback) { return Queue(new ttTask { timeByFunc = timeByFunc, callbackWithHandler = callback }); }

        /// <summary>
        /// Calls back once a frame for that long, or until the callback calls EndLoop.
        /// </summary>
        public TeaTime Loop(float duration, Action<ttHandler> callback) { return Queue(new ttTask { isLoop = true, time = duration, callbackWithHandler = callback }); }

        /// <summary>
        /// After its last step the queue starts over from its first.
        /// </summary>
        public TeaTime Repeat() { _repeat = true; return this; }

        /// <summary>
        /// What a coroutine yields to wait until the queue has run all its steps.
        /// </summary>
        public YieldInstruction WaitForCompletion() { return new ttWaitForCompletion(this); }

        /// <summary>
        /// Adds a step that checks the condition every checkDelay seconds and ends once it holds.
        /// </summary>
        public TeaTime Wait(Func<bool> condition, float checkDelay)
        {
            return Loop(float.PositiveInfinity, t =>
            {
                if (condition()) t.EndLoop();
                else t.Wait(checkDelay);
            });
        }

        private TeaTime Queue(ttTask task)
        {
            _tasks.Add(task);
            IsCompleted = false;
            if (!_running)
            {
                _running = true;
                _instance.StartCoroutine(Run());
            }
            return this;
        }

        private IEnumerator Run()
        {
            for (int i = 0; i < _tasks.Count; i++)
            {
                ttTask task = _tasks[i];
                if (task.timeByFunc != null) task.time = task.timeByFunc();
                ttHandler handler = new ttHandler { self = this, isLooping = task.isLoop, timeSinceStart = task.isLoop ? 0 : task.time };
                if (!task.isLoop && task.time > 0) yield return ttYield.Seconds(task.time);
                while (true)
                {
                    handler.deltaTime = Time.deltaTime;
                    handler.t = task.isLoop ? Math.Min(1, handler.timeSinceStart / task.time) : 1;
                    task.callbackWithHandler(handler);
                    if (handler.yieldsToWait != null)
                    {
                        foreach (YieldInstruction yi in handler.yieldsToWait.ToArray()) yield return yi;
                        handler.yieldsToWait = null;
                        _waiting.Clear();
                    }
                    if (!handler.isLooping || handler.timeSinceStart >= task.time) break;
                    yield return null;
                    handler.timeSinceStart += Time.deltaTime;
                }
                if (i == _tasks.Count - 1 && _repeat) i = -1;
            }
            _running = false;
            IsCompleted = true;
        }
    }
}
