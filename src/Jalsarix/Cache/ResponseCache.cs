using System;
using System.Collections.Generic;

namespace Jalsarix.Cache
{
    /// <summary>
    /// Server answers that arrived off the main thread, held until the main thread takes them.
    /// </summary>
    public static class ResponseCache
    {
        private static readonly Queue<Action> _pending = new Queue<Action>();

        public static void Add(Action callback)
        {
            lock (_pending)
            {
                _pending.Enqueue(callback);
            }
        }

        /// <summary>
        /// Runs the held callbacks in arrival order. Each one is taken out before it runs, so one
        /// that throws does not run again.
        /// </summary>
        public static void Flush()
        {
            while (true)
            {
                Action callback;
                lock (_pending)
                {
                    if (_pending.Count == 0)
                    {
                        return;
                    }
                    callback = _pending.Dequeue();
                }
                callback();
            }
        }
    }
}
