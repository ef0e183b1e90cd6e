/*
 * Plain carrier for one push message: its sequence number, timestamp, text and category.
 */
using System;
using Newtonsoft.Json;
using ServiceModel.Enumerations;

namespace AccountManagement
{
    public class PushNotificationMessage
    {
        public int SequenceNumber { get; set; }
        public DateTime Timestamp { get; set; }
        public string Message { get; set; }
        public MessageCategories MessageCategory { get; set; }
    }
}
