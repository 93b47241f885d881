// Stands in for the Unity engine: AsyncOperation (scene loads) and the queue of operations that finish on a later frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> completedCallbacks;

        public bool isDone { get; private set; }

        public bool allowSceneActivation { get; set; } = true;

        internal void Finish()
        {
            isDone = true;
            Action<AsyncOperation> callbacks = completedCallbacks;
            completedCallbacks = null;
            if (callbacks != null)
            {
                try
                {
                    callbacks(this);
                }
                catch (Exception e)
                {
                    EngineLoop.ReportException(e);
                }
            }
        }
    }

    // Operations that complete at the end of a later frame than the one they were started in.
    internal static class AsyncOperations
    {
        private static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

        internal static void Add(Action complete)
        {
            pending.Add(new KeyValuePair<int, Action>(Time.frameCount, complete));
        }

        internal static void Run()
        {
            List<KeyValuePair<int, Action>> due = pending.FindAll(p => p.Key < Time.frameCount);
            pending.RemoveAll(p => p.Key < Time.frameCount);
            foreach (KeyValuePair<int, Action> p in due)
            {
                try
                {
                    p.Value();
                }
                catch (Exception e)
                {
                    EngineLoop.ReportException(e);
                }
            }
        }

        internal static void Reset()
        {
            pending.Clear();
        }
    }
}
