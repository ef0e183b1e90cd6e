using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using AccountManagement.Enumeratioins;
using AccountManagement.Exceptions;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AccountManagement.Dtos
{
    /// <summary>
    /// The account service over HTTP and JSON. Login gives a token that is sent as the
    /// Authorization header and renewed by logging in again when its lifetime ends.
    /// </summary>
    internal class RestService : IRestService
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly string _baseUri;
        private readonly ITokenProvider _tokenProvider = new TutkTokenProvider();
        private IWebProxy _webProxy;
        private HttpClient _client;
        private LoginRequest _loginRequest;

        public RestService(string baseUri)
        {
            _baseUri = baseUri.TrimEnd('/') + "/";
        }

        public IWebProxy WebProxy
        {
            get { return _webProxy; }
            set { _webProxy = value; _client = null; }
        }

        private HttpClient Client => _client ?? (_client = MakeClient(_webProxy));

        internal static HttpClient MakeClient(IWebProxy proxy)
        {
            return new HttpClient(new HttpClientHandler { Proxy = proxy, UseProxy = proxy != null }) { Timeout = TimeSpan.FromSeconds(30) };
        }

        public async Task InitializeSession(LoginRequest loginRequest)
        {
            var failures = AccountManagerFactory.MakeLoginFailureRepository();
            var response = await SendAsync<LoginRestResponse>(loginRequest, null).ConfigureAwait(false);
            var code = TokenResponseMapper.Map(response.TutkResponseCode.ResponseCode);
            if (code != ResponseCodes.Success || string.IsNullOrEmpty(response.Token))
            {
                var settings = failures.IncrementConsecutiveAccountLoginFailures();
                Logger.Info($"Login failed: {code} - {response.Message}; consecutive failures {settings.ConsecutiveAccountLoginFailures}");
                throw new AccountManagementException(code == ResponseCodes.Success ? ResponseCodes.UnexpectedError : code, response.Message)
                {
                    AccountLockedOutUntil = settings.LockedOutUntil
                };
            }

            failures.ResetConsecutiveAccountLoginFailures();
            _tokenProvider.SetToken(response.Token);
            _loginRequest = loginRequest;
        }

        public async Task EndSession()
        {
            var token = _tokenProvider.GetToken();
            try
            {
                if (token != null && token.IsValid)
                    await SendAsync<BaseRestResponse>(new LogoutRequest(), token.Token).ConfigureAwait(false);
            }
            catch (AccountManagementException e)
            {
                Logger.Info($"Logout not sent: {e.Message}");
            }
            _tokenProvider.Clear();
            _loginRequest = null;
        }

        public async Task<T> ExecuteAsync<T>(BaseRestRequest request) where T : BaseRestResponse, new()
        {
            var token = _tokenProvider.GetToken();
            if (request.NeedsToken && (token == null || !token.IsValid) && _loginRequest != null)
            {
                Logger.Info("Token expired, logging in again");
                await InitializeSession(_loginRequest).ConfigureAwait(false);
                token = _tokenProvider.GetToken();
            }

            var response = await SendAsync<T>(request, request.NeedsToken ? token?.Token : null).ConfigureAwait(false);
            if (request is ChangePasswordRequest change && !response.TutkResponseCode.IsError && _loginRequest != null)
                _loginRequest = new LoginRequest(_loginRequest.Email, change.NewPassword, _loginRequest.AutoLogin);
            return response;
        }

        private async Task<T> SendAsync<T>(BaseRestRequest request, string authorization) where T : BaseRestResponse, new()
        {
            var uri = _baseUri + request.Route;
            var method = new HttpMethod(request.Method);
            var message = request.Method == "GET" || request.Method == "DELETE"
                ? new HttpRequestMessage(method, ParameterHelpers.BuildQueryString(uri, request.Parameters()))
                : new HttpRequestMessage(method, uri) { Content = new StringContent(ParameterHelpers.BuildJsonBody(request.Parameters()), Encoding.UTF8, "application/json") };
            if (authorization != null)
                message.Headers.TryAddWithoutValidation("Authorization", authorization);

            string body;
            HttpStatusCode status;
            try
            {
                using (var httpResponse = await Client.SendAsync(message).ConfigureAwait(false))
                {
                    status = httpResponse.StatusCode;
                    body = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                Logger.Error($"{request.Method} {uri} failed", e);
                throw new AccountManagementException(ResponseCodes.ConnectionFailure, e.Message);
            }

            var json = ParseObject(body);
            var response = json?.ToObject<T>() ?? new T();
            response.TutkResponseCode = new TutkResponseCode { ResponseCode = (int?)json?["code"] ?? (int)status };
            Logger.Info($"{request.Method} {request.Route}: {response}");
            return response;
        }

        internal static JObject ParseObject(string body)
        {
            try
            {
                return JToken.Parse(body) as JObject;
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        private class LogoutRequest : BaseRestRequest
        {
            internal override string Route => "user/logout";

            internal override Dictionary<string, object> Parameters()
            {
                return new Dictionary<string, object>();
            }
        }
    }
}
