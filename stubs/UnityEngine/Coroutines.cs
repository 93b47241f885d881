// Stands in for the Unity engine: coroutines, yield instructions and MonoBehaviour.Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        // What the coroutine waits for, and the frame it yielded in.
        internal object waitFor;
        internal int yieldFrame;
        internal float resumeTime;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float waitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f)
                {
                    // Time.realtimeSinceStartup here is the simulated unscaled clock that
                    // EngineLoop.Step advances, so the wait ends after enough stepped seconds, not
                    // after wall-clock seconds as in Unity.
                    waitUntil = Time.realtimeSinceStartup + waitTime;
                }
                bool wait = Time.realtimeSinceStartup < waitUntil;
                if (!wait)
                {
                    waitUntil = -1f;
                }
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Reset()
        {
            running.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.gameObject == null || !owner.gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            c.methodName = methodName;
            running.Add(c);
            Advance(c);
            return c;
        }

        // Runs the coroutine up to its next yield and records what it waits for.
        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    EngineLoop.ReportException(e);
                    more = false;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    Finish(c);
                    // What waited for this coroutine goes on in the same frame.
                    foreach (Coroutine waiting in running.ToArray())
                    {
                        if (waiting.waitFor == c && !waiting.done)
                        {
                            waiting.waitFor = null;
                            Advance(waiting);
                        }
                    }
                    return;
                }
                object current = c.routine.Current;
                c.yieldFrame = Time.frameCount;
                if (current is IEnumerator nested)
                {
                    Coroutine child = Start(c.owner, nested, null);
                    if (child == null || child.done)
                    {
                        continue;
                    }
                    current = child;
                }
                if (current is Coroutine other && other.done)
                {
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    c.resumeTime = Time.time + wait.seconds;
                }
                c.waitFor = current;
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.waitFor;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || Time.frameCount <= c.yieldFrame)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= c.resumeTime;
            }
            if (w is Coroutine other)
            {
                return other.done;
            }
            if (w is AsyncOperation op)
            {
                return op.isDone;
            }
            return true;
        }

        // Resumes the coroutines whose wait is over (after Update, or at the end of the frame).
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && Ready(c, endOfFrame))
                {
                    c.waitFor = null;
                    Advance(c);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine c)
        {
            if (c != null && c.owner == owner)
            {
                Finish(c);
            }
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.owner == owner && c.methodName == methodName)
                {
                    Finish(c);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.owner == owner)
                {
                    Finish(c);
                }
            }
        }
    }

    internal static class Invokes
    {
        private sealed class Call
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float time;
            internal float repeatRate;
            internal int frame;
        }

        private static readonly List<Call> calls = new List<Call>();

        internal static void Reset()
        {
            calls.Clear();
        }

        internal static void Add(MonoBehaviour owner, string methodName, float delay, float repeatRate)
        {
            if (Messages.Find(owner.GetType(), methodName) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Call call = new Call();
            call.owner = owner;
            call.methodName = methodName;
            call.time = Time.time + delay;
            call.repeatRate = repeatRate;
            call.frame = Time.frameCount;
            calls.Add(call);
        }

        internal static void Cancel(MonoBehaviour owner, string methodName)
        {
            calls.RemoveAll(c => c.owner == owner && (methodName == null || c.methodName == methodName));
        }

        // Calls what is due (before Update, as Unity does).
        internal static void Run()
        {
            foreach (Call call in calls.ToArray())
            {
                if (!calls.Contains(call) || call.time > Time.time || call.frame >= Time.frameCount)
                {
                    continue;
                }
                if (call.repeatRate > 0f)
                {
                    call.time += call.repeatRate;
                }
                else
                {
                    calls.Remove(call);
                }
                if (call.owner != null)
                {
                    Messages.CallByName(call.owner, call.methodName, null);
                }
            }
        }
    }
}
