// Stand-in for ServiceStack.Client's JsonServiceClient and WebServiceException: request DTOs sent
// by their [Route] over HttpClient, JSON by ServiceStack.Text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Reflection;
using System.Text;

namespace ServiceStack
{
    public class WebServiceException : Exception
    {
        public WebServiceException(string message, int statusCode, string statusDescription, string responseBody)
            : base(message)
        {
            StatusCode = statusCode;
            StatusDescription = statusDescription;
            ResponseBody = responseBody;
        }

        public int StatusCode { get; }
        public string StatusDescription { get; }
        public string ResponseBody { get; }
    }

    public class JsonServiceClient : IDisposable
    {
        private readonly HttpClient _client;

        public JsonServiceClient(string baseUri)
        {
            BaseUri = baseUri.TrimEnd('/');
            // HttpClient ignores ServicePointManager, so its process-wide check is applied here.
            var handler = new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) =>
                    ServicePointManager.ServerCertificateValidationCallback?.Invoke(request, certificate, chain, errors)
                    ?? errors == SslPolicyErrors.None
            };
            _client = new HttpClient(handler);
        }

        public string BaseUri { get; }
        public string BearerToken { get; set; }
        public TimeSpan? Timeout { get; set; }

        public TResponse Get<TResponse>(IReturn<TResponse> requestDto)
        {
            return Send<TResponse>(HttpMethod.Get, requestDto);
        }

        public TResponse Post<TResponse>(IReturn<TResponse> requestDto)
        {
            return Send<TResponse>(HttpMethod.Post, requestDto);
        }

        private TResponse Send<TResponse>(HttpMethod method, object requestDto)
        {
            var type = requestDto.GetType();
            var routes = type.GetCustomAttributes<RouteAttribute>().ToList();
            var route = routes.FirstOrDefault(r => r.Verbs == null || r.Verbs.ToUpperInvariant().Contains(method.Method))
                        ?? routes.FirstOrDefault();
            var path = route != null ? route.Path : "/json/reply/" + type.Name;
            var rest = new List<string>();
            foreach (var property in type.GetProperties().Where(p => p.CanRead))
            {
                var value = property.GetValue(requestDto);
                var placeholder = "{" + property.Name + "}";
                if (path.IndexOf(placeholder, StringComparison.OrdinalIgnoreCase) >= 0)
                    path = path.Replace(placeholder, Uri.EscapeDataString(value?.ToString() ?? ""), StringComparison.OrdinalIgnoreCase);
                else if (value != null)
                    rest.Add(property.Name + "=" + Uri.EscapeDataString(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)));
            }
            if (method == HttpMethod.Get && rest.Count > 0)
                path += "?" + string.Join("&", rest);

            using (var message = new HttpRequestMessage(method, BaseUri + path))
            {
                message.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                if (BearerToken != null)
                    message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", BearerToken);
                if (method != HttpMethod.Get)
                    message.Content = new StringContent(requestDto.ToJson(), Encoding.UTF8, "application/json");
                using (var cancel = new System.Threading.CancellationTokenSource(Timeout ?? TimeSpan.FromSeconds(100)))
                using (var response = _client.Send(message, cancel.Token))
                {
                    var body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                        throw new WebServiceException(response.ReasonPhrase, (int)response.StatusCode, response.ReasonPhrase, body);
                    return body.FromJson<TResponse>();
                }
            }
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
