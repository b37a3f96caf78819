/*
 * Holds the uint ids that views and managers use as notification names for the main view
 * activities, map stars and the guide.
 */
namespace Jalsarix
{
    /// <summary>
    /// Notification ids for the main view activities, map stars and the guide. A value below 200
    /// is the message's own number, which code elsewhere may also write as a literal.
    /// </summary>
    public static class NotificationDefine
    {
        /// <summary>
        /// The ids from 200 up run one after another from here to kGuideStepDone at 217, mixed with
        /// the lower ids.
        /// </summary>
        public const uint UPDATE_ACTIVITY = 200;
        public const uint NOTI_GUIDE_MAIN_COMPLETE = 201;
        /// <summary>
        /// Values below 200 such as this one are kept as they stand, since a sender or listener
        /// elsewhere may use the bare number.
        /// </summary>
        public const uint SLOT_FREE_BONUS_COMPLETE = 29;
        public const uint NOTI_CHANGE_MAINVIEW_ACTIVITY_STATE = 202;
        public const uint NOTI_CHANGED_MAINVIEW_ACTIVITY_STATE = 203;
        public const uint NOTI_GET_MAINVIEW_ACTIVITY_STATE = 204;
        public const uint NOTI_GOT_MAINVIEW_ACTIVITY_STATE = 205;
        public const uint NOTI_BACK_INDEX = 206;
        public const uint REMOVE_SNEAKYOFFER = 207;
        public const uint REMOVE_XMASOFFER = 208;
        /// <summary>
        /// A notification is matched on its uint name alone, so this constant and a literal 82 at
        /// another call site reach the same listeners.
        /// </summary>
        public const uint POULTRY_FARMING_LOCK_STATE_CHANGED = 82;
        public const uint NOTI_ACTION_GUIDE = 209;
        public const uint NOTI_UPDATE_MAPORDER = 210;
        public const uint NOTI_DEBUG_CHANGE_LEVEL = 211;
        public const uint NOTI_DEBUG_SETOPTION_CHANGE = 212;
        public const uint HAS_UNPLAY_TASKCELEBRATE = 66;
        public const uint NOTI_MAP_LEVEL_CHANGED = 213;
        public const uint NOTI_MAP_LEVEL_ADDED = 149;
        /// <summary>
        /// The k-prefixed guide ids share the same numbering as the upper-case ones.
        /// </summary>
        public const uint kChooseWindowComplete = 214;
        public const uint kGuideStepClick = 215;
        public const uint kSendItemViewTweenTarget = 67;
        public const uint kSpecialGuidePlayCircleMask = 151;
        public const uint kSpecialGuideEnableClick = 152;
        public const uint kGuideReqChickenSwitch = 56;
        public const uint kGuideNeedShowCharacter = 216;
        public const uint kSpecialGuideSendClickMsg = 64;
        public const uint kGuideStepDone = 217;
    }
}
