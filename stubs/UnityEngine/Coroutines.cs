// Stand-in of the Unity engine (UnityEngine) for building and running the game on .NET: coroutines and what
// they yield (WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, Coroutine,
// AsyncOperation, ResourceRequest).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public sealed class WaitForFixedUpdate { }

    public class AsyncOperation
    {
        /// <summary>
        /// Unity exposes completion as a public isDone, but here only engine code can read it.
        /// </summary>
        internal bool done;

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        MonoBehaviour owner;
        IEnumerator routine;
        string method;
        object wait;
        double until;
        int frame;
        bool done;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            running.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, string method, IEnumerator routine)
        {
            foreach (var c in running)
                if (c.owner == (object)owner && (method == null && routine == null || method != null && c.method == method || routine != null && c.routine == routine))
                    c.done = true;
        }

        void Step()
        {
            while (true)
            {
                try
                {
                    if (!routine.MoveNext()) done = true;
                }
                catch (Exception e)
                {
                    done = true;
                    Debug.LogException(e);
                }
                if (done) return;
                wait = routine.Current is IEnumerator nested ? Start(owner, nested, null) : routine.Current;
                frame = EngineHost.frameCount;
                if (wait is WaitForSeconds w) until = EngineHost.time + w.seconds;
                if (!(wait is Coroutine k && k.done)) return;
            }
        }

        // phase 0: after physics (WaitForFixedUpdate); 1: after Update (null, seconds, coroutines, loads);
        // 2: end of frame (WaitForEndOfFrame).
        internal static void Resume(int phase)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                // WaitForFixedUpdate resumes at most once per frame, in phase 0 of a later frame
                // than the one it was yielded in, whereas Unity resumes it after every fixed
                // physics step, which need not match frames one to one.
                bool ready = c.wait is WaitForEndOfFrame ? phase == 2
                    : c.wait is WaitForFixedUpdate ? phase == 0 && c.frame < EngineHost.frameCount
                    : phase == 1 && c.frame < EngineHost.frameCount && (c.wait is WaitForSeconds ? EngineHost.time >= c.until
                        : c.wait is Coroutine k ? k.done : !(c.wait is AsyncOperation a) || a.done);
                if (ready) c.Step();
            }
            running.RemoveAll(c => c.done);
        }
    }
}
