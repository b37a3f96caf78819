namespace Jalsarix
{
    /// <summary>
    /// Notification ids for the many-money effects, the career window and manager items. A value
    /// below 200 is the message's own number, which code elsewhere may also write as a literal.
    /// </summary>
    public static class NotificationName
    {
        public const uint MANYMONEY_ADDMONEY_FINISH = 26;
        public const uint MANYMONEY_ADD_TOTALMONEY = 38;
        public const uint UPDATE_INVENTORY_PANEL_POPUP_LIST = 218;
        public const uint SWITCH_CAREER_PANEL = 219;
        public const uint SWITCH_CAREER_PANEL_TO = 139;
        public const uint SWITCH_CAREER_PANEL_COMPLETED = 140;
        public const uint BUY_SUIT_SUCCESS = 100;
        public const uint RESET_CLOT = 220;
        public const uint EQUIP_STATU_CHANGE = 133;
        public const uint MANAGER_REMOVE = 221;
        public const uint MANAGER_CASH_DIRECTOR = 222;
        public const uint MANAGER_BUSINESS_DIRECTOR = 9;
        public const uint MANAGER_CRATE_DIRECTOR = 223;
        public const uint MANAGERITEM_LOCKSTATE = 224;
        public const uint MANAGERITEM_BUY_ANGEL = 225;
        public const uint DAILY_NOTIY_CHANGED = 226;
        public const uint TIME_BOX_FRESH = 227;
        public const uint CLOSE_VIEW_COMPLETED = 228;
        public const uint CLOSE_VIEW_COMPLETED_NEW = 229;
        public const uint UI_STATE_CHANGED = 230;
        public const uint SHOW_OPEN_BOX_VIEW = 231;
        public const uint MANUAL_CLICK_BOX = 232;
        public const uint SYS_GUIDE_NEXT = 233;
        public const uint ACTIVITY_SKIP_CLICKED = 234;
    }
}
