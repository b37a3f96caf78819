/*
 * Holds string constants for feedback record statuses, message types and a success message;
 * RECORD_STATUS_SUCCEED and FEEBACK_MSG_SUCCEED have the same text.
 */
namespace Jalsarix.Network
{
    public static class FeedbackConstant
    {
        public const string RECORD_STATUS_SENDING = "sending";
        public const string RECORD_STATUS_SUCCEED = "succeed";
        public const string RECORD_STATUS_FAILED  = "failed";

        public const string FEEBACK_MSG_SUCCEED = "succeed";

        public const string MSG_TYPE_FEEDBACK = "feedback";
        public const string MSG_TYPE_REPLY    = "reply";
    }
}
