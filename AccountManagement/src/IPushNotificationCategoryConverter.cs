/*
 * Declares a mapping from an event type string to an EventCategories value.
 */
using ServiceModel.Enumerations;

namespace AccountManagement
{
	public interface IPushNotificationCategoryConverter
    {
		EventCategories Convert(string eventType);
    }
}
