namespace Jalsarix.UGC
{
    /// <summary>
    /// One reward of an event's rank tier as the server sends it, e.g. "diamond" with detail "50".
    /// </summary>
    public class Network_EventRewardModel
    {
        public string reward_type;
        public string reward_detail;
    }
}
