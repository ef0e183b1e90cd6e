/*
 * Maps one push event-type code back to a single EventCategories flag, the reverse of
 * ToTutkString.
 */
using System;
using ServiceModel.Enumerations;

namespace AccountManagement
{
    public class PushNotificationCategoryConverter : IPushNotificationCategoryConverter
    {
        public EventCategories Convert(string eventType)
        {
            switch (eventType)
            {
                case "7721":
                    return EventCategories.Alarm;
                case "7722":
                    return EventCategories.SystemTroubles;
                case "7723":
                    return EventCategories.AreaStatusChanges;
                // Pipe-joined lists, empty text and null all land here and throw
                // NotSupportedException.
                default:
                    throw new NotSupportedException("Invalid eventType " + eventType);
            }
        }
    }
}
