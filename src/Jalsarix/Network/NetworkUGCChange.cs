/*
 * Defines the GET call that fetches event feeds for a user, with an input that serializes to an
 * empty string.
 */
using UnityEngine;
using LitJson;

namespace Jalsarix.Network
{
    public class EventUpdateOperation : APIOperation
    {
        public string userId;

        public EventUpdateOperation()
        {
            method = "GET";
        }

        public override string route
        {
            get
            {
                return "/tbc/game_event/event_feeds/" + userId;
            }
        }
    }

    public class EventUpdateInput : APIInput
    {
        public EventUpdateInput()
        {
        }

        public override string ToJson()
        {
            // An empty string is returned instead of serialized fields, so this input contributes
            // no JSON.
            return string.Empty;
        }
    }
}
