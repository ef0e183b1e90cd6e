/*
 * Turns a parameter dictionary into either a URL query string or an indented JSON request body.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace AccountManagement
{
    public static class ParameterHelpers
    {
        public static string BuildQueryString(string baseUri, Dictionary<string, object> paramters)
        {
            // With no entries the base URI comes back untouched, with no trailing '?' added.
            if (!paramters.Any())
            {
                return baseUri;
            }

            var parameterList = new List<string>();
            foreach (var parameter in paramters)
            {
                parameterList.Add(string.Format("{0}={1}", parameter.Key, Uri.EscapeDataString(Convert.ToString(parameter.Value, CultureInfo.InvariantCulture) ?? "")));
            }

            // TrimEnd strips every trailing slash before the '?' is appended.
            return baseUri.TrimEnd('/') + '?' + string.Join("&", parameterList);
        }

        public static string BuildJsonBody(Dictionary<string, object> parameters)
        {
            return JsonConvert.SerializeObject(parameters, Formatting.Indented);
        }
    }
}
