using System;

namespace Jalsarix.Network
{
    /// <summary>
    /// The wait before a repeated request: the base interval, doubled for each error since the last
    /// success, up to 8 times the base.
    /// </summary>
    public class ErrorRequestInterval
    {
        private readonly float baseInterval;
        private int errorCount;

        public ErrorRequestInterval(float interval)
        {
            baseInterval = interval;
        }

        public float RequestInterval
        {
            get { return baseInterval * (1 << Math.Min(errorCount, 3)); }
        }

        public void OnError()
        {
            errorCount++;
        }

        public void OnSuccess()
        {
            errorCount = 0;
        }
    }
}
