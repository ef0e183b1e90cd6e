using System;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using AccountManagement.Enumeratioins;
using AccountManagement.Exceptions;
using log4net;

namespace AccountManagement.Dtos
{
    /// <summary>
    /// The push service over HTTP: each request is a GET of the base address with the command and
    /// its fields in the query string; the answer is JSON {code, message}, code 1 meaning success.
    /// </summary>
    internal class PushRestService : IPushRestService
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly string _baseUri;
        private IWebProxy _webProxy;
        private HttpClient _client;

        public PushRestService(string baseUri)
        {
            _baseUri = baseUri;
        }

        public IWebProxy WebProxy
        {
            get { return _webProxy; }
            set { _webProxy = value; _client = null; }
        }

        private HttpClient Client => _client ?? (_client = RestService.MakeClient(_webProxy));

        public async Task<PushNotificationResponse> ExecuteAsync(BaseRestPushRequest request)
        {
            var response = new PushNotificationResponse { Endpoint = new Uri(ParameterHelpers.BuildQueryString(_baseUri, request.Parameters())) };
            try
            {
                using (var httpResponse = await Client.GetAsync(response.Endpoint).ConfigureAwait(false))
                {
                    var json = RestService.ParseObject(await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false));
                    response.TutkResponseCode.ResponseCode = (int?)json?["code"] ?? (int)httpResponse.StatusCode;
                    response.Message = (string)json?["message"] ?? httpResponse.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                Logger.Error($"Push request {request} failed", e);
                throw new PushNotificationManagementException(PushNotificationManagementErrorCode.UnexpectedError, e.Message);
            }
            return response;
        }
    }
}
