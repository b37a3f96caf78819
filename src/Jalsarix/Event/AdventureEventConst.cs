/*
 * Defines string keys for adventure event reward kinds, event states and equipment scope, plus one
 * integer limit. All are compile-time constants, so their values are copied into callers when
 * those callers are compiled.
 */
using Jalsarix;
using Jalsarix.Cache;
using Jalsarix.Event;
using LitJson;

using UnityEngine;



namespace Jalsarix.Event
{
    public sealed class AdventureEventConst
    {
        public const string DIAMOND = "diamond";
        public const string FASHION_DRESS = "fashion_dress";
        public const string EQUIPMENT = "equipment";
        public const string BADGE = "badge";
        public const string GILD = "gild";
        public const string Event_State_Waiting = "waiting";
        public const string Event_State_Ongoing = "ongoing";
        public const string Event_State_Finished = "finished";
        public const string EQUIP_ALL = "all";
        public const string EQUIP_ITEM = "item";
        public const int EVENT_MAX_LENGTH = 2;
    }
}
