/*
 * Groups a push message with its display text, panel name and event category.
 */
using ServiceModel.Enumerations;
using ServiceModel.Model;

namespace AndroidRSC.Model
{
    public class NotificationBundle
    {
        public PushMessage PushMessage { get; set; }
        public string Message { get; set; }
        public string PanelName { get; set; }
        public EventCategories EventCategory { get; set; }
        public override string ToString()
        {
            // Reads PushMessage's EventId and Sequence, so PushMessage must be set before ToString
            // is called.
            return $"{PanelName}; EventId: {PushMessage.EventId}; Seq#: {PushMessage.Sequence} {Message}";
        }
    }
}
