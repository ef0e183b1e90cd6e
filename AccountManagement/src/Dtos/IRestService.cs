using System.Net;
using System.Threading.Tasks;

namespace AccountManagement.Dtos
{
	/// <summary>
	/// Rest service interface.
	/// </summary>
	interface IRestService
	{		
		/// <summary>
		/// Gets or sets the web proxy.
		/// </summary>
		IWebProxy WebProxy { get; set; }

		/// <summary>
		/// Executes the RESTful API.
		/// </summary>
		/// <returns>The async.</returns>
		/// <param name="request">Request.</param>
		/// <typeparam name="T">The 1st type parameter response.</typeparam>
		Task<T> ExecuteAsync<T>(BaseRestRequest request) where T : BaseRestResponse, new ();

		/// <summary>
		/// Initializes the session.
		/// This is_special_ method will begin the RESTful API service and also renews cookie.
		/// This is an async method.
		/// </summary>
		/// <returns>The session.</returns>
		/// <param name="loginRequest">Login request.</param>
		Task InitializeSession(LoginRequest loginRequest);

		/// <summary>
		/// Ends the session.
		/// This is_special_ method will end the RESTful API service.
		/// This is an async method.
		/// </summary>
		/// <returns>The session.</returns>
		Task EndSession();
	}
}
