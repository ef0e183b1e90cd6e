/*
 * Declares a push REST client with a settable proxy and one async request-to-response call.
 */
using System.Net;
using System.Threading.Tasks;

namespace AccountManagement.Dtos
{
	/// <summary>
	/// Push service interface.
	/// </summary>
	interface IPushRestService
	{
		IWebProxy WebProxy { get; set; }

		Task<PushNotificationResponse> ExecuteAsync(BaseRestPushRequest request);
	}
}
