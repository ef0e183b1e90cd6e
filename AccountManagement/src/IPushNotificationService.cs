using System;
using System.Threading.Tasks;
using AccountManagement.Dtos;

namespace AccountManagement
{
	/// <summary>
	/// Each ExecuteAsync overload is one push-cloud operation, and the request type picks the
	/// operation.
	/// </summary>
	interface IPushNotificationService
    {
		/// <summary>
		/// Register panel to the cloud.
		/// </summary>
		/// <returns>Task.</returns>
		/// <param name="request">Request.</param>
		Task ExecuteAsync(RegisterPanelRequest request);

		/// <summary>
		/// Register the mobile device.
		/// </summary>
		/// <returns>Task.</returns>
		/// <param name="request">Request.</param>
		Task ExecuteAsync(RegisterMobileDeviceRequest request);

		/// <summary>
		/// Map the mobile device to the panel.
		/// </summary>
		/// <returns>Task.</returns>
		/// <param name="request">Request.</param>
		Task ExecuteAsync(MapPanelToMobileDeviceRequest request);

		/// <summary>
		/// Sync the map (registration id) to the panel.
		/// </summary>
		/// <returns>Task.</returns>
		/// <param name="request">Request.</param>
		Task ExecuteAsync(SyncMappingRequest request);

		/// <summary>
		/// Unmap panel from the mobile device.
		/// </summary>
		/// <returns>Task.</returns>
		/// <param name="request">Request.</param>
		Task ExecuteAsync(UnmapPanelFromMobileDeviceRequest request);

		/// <summary>
		/// Account Push Notification.
		/// </summary>
		/// <returns>Task.</returns>
		/// <param name="request">Request.</param>
		Task ExecuteAsync(EventPushRequest request);

		/// <summary>
		/// Records the address of the last request made, so it can be read back afterwards.
		/// </summary>
		string LastUri { get; set; }

		/// <summary>
		/// Raised with two strings when the registrar changes. Subscribers should persist the new
		/// values so that later requests go to the right endpoint.
		/// </summary>
		event Action<string, string> RegistrarChanged;
    }
}
