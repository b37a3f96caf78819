/*
 * Runs work queued from any thread on Unity's main thread. Enqueue stores a closure in a static
 * queue while holding its lock. Update drains the queue, and each closure starts a coroutine
 * through StartCoroutine. BUDebug is a static switch that decides whether log lines, with a fixed
 * prefix, go to Unity's log.
 */
using UnityEngine;

namespace DalbeBex
{
    public class BUAdsMainThredHandler : BUMonoSingleton<BUAdsMainThredHandler>
    {
        private static readonly System.Collections.Generic.Queue<System.Action> _executionQueue = new System.Collections.Generic.Queue<System.Action>();

        /// <summary>
        /// Has no body. Reaching it through BUMonoSingleton's Instance is what creates the
        /// handler's GameObject, so that Update starts being called.
        /// </summary>
        public void Activate() { }
       
        public void Update()
        {
            int count;
            lock (_executionQueue)
            {
                count = _executionQueue.Count;
            }
            // Only the actions queued before this Update run, each after the lock is released. An
            // action that enqueues more work has it run in the next Update.
            for (int i = 0; i < count; i++)
            {
                System.Action action;
                lock (_executionQueue)
                {
                    action = _executionQueue.Dequeue();
                }
                action.Invoke();
            }
        }    

        public void Enqueue(System.Collections.IEnumerator action)
        {
            lock (_executionQueue)
            {
                // A null enumerator is accepted here and is only skipped when the closure runs.
                _executionQueue.Enqueue(() =>
                {
                    if (action != null)
                    {
                        StartCoroutine(action);
                    }
                });
            }
        }

        public void Enqueue(System.Action action)
        {
            // The action becomes a coroutine body that calls it before its first yield, so it runs
            // while Update is starting the coroutine.
            Enqueue(ActionWrapper(action));
        }

        System.Collections.IEnumerator EndOfFrameActionWrapper(System.Action a)
        {
            yield return new WaitForEndOfFrame();
            a();
        }

        System.Collections.IEnumerator ActionWrapper(System.Action a)
        {
            a();
            yield return null;
        }
    }


    public class BUDebug
    {
        private static bool _enableDebug = false;

        public static void SetDebugEnable(bool enable)
        {
            _enableDebug = enable;
        }

        public static void Log(string info)
        {
            if (_enableDebug && info != null)
            {
                UnityEngine.Debug.Log("[BUADS] : " + info);
            }
        }
    }
}
