/*
 * Holds the HttpClient instances that talk to the local Synapse service and wraps their calls. The
 * constructor creates Client at once; the other two clients are built on the first Connect call
 * and then reused, and Dispose releases whichever exist. Get<T> and Put<T> build a root-relative
 * path from a module identifier, log the status, pass the still-open response to a callback and
 * return whether the status was a success. Bodies are read with Json.NET, except in
 * ReadToObjectAsync, which uses DataContractJsonSerializer.
 */
using Ixtelin.Synapse3.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// HTTP access to the local Synapse service. The addresses come from the appSettings
    /// synapse_service_url, local_service2_url and synapse3_runtime_url; the last two default to the first.
    /// </summary>
    public class HttpConnectionHelper : IDisposable
    {
        internal const string SERVICE_URL_SETTING = "synapse_service_url";
        private const string DEFAULT_SERVICE_URL = "http://localhost:54235/";

        private HttpClient _localService2 = null;
        private HttpClient _synapse3Runtime = null;

        public HttpConnectionHelper()
        {
            Client = new HttpClient { BaseAddress = ServiceAddress(SERVICE_URL_SETTING) };
        }

        public HttpClient Client { get; private set; }

        internal static Uri ServiceAddress(string setting)
        {
            string address = ConfigurationManager.AppSettings[setting] ?? ConfigurationManager.AppSettings[SERVICE_URL_SETTING] ?? DEFAULT_SERVICE_URL;
            return new Uri(address.TrimEnd('/') + "/");
        }

        public HttpClient ConnectLocalService2()
        {
            // Built once and cached; it is disposed with this helper, so a caller that disposes it
            // leaves a disposed client in the cache.
            return _localService2 ?? (_localService2 = new HttpClient { BaseAddress = ServiceAddress("local_service2_url") });
        }

        public HttpClient ConnectSynapse3Runtime()
        {
            return _synapse3Runtime ?? (_synapse3Runtime = new HttpClient { BaseAddress = ServiceAddress("synapse3_runtime_url") });
        }

        /// <summary>
        /// Fallback for a named service that could not be reached: logs the failure; there is no offline answer.
        /// </summary>
        public HttpResponseMessage DummyServer(string url, Exception ex, object keyParam, HttpClient client, HttpResponseMessage response)
        {
            // ex must not be null, while client and response may be; the result is always null, so
            // callers must handle a null response.
            RzLogger.WriteLine($"HttpConnectionHelper: {client?.BaseAddress}{url} {keyParam} failed, status {response?.StatusCode}: {ex.Message}");
            return null;
        }

        public Task<HttpResponseMessage> HttpGetAsync(string relativePath)
        {
            return Client.GetAsync(relativePath);
        }

        public Task<HttpResponseMessage> HttpPostAsync<T>(string relativePath, T body)
        {
            return Client.PostAsJsonAsync(relativePath, body);
        }

        public Task<HttpResponseMessage> Get(string relativeUrl)
        {
            return Client.GetAsync(relativeUrl);
        }

        public Task<HttpResponseMessage> GetAsync(string endpoint)
        {
            return Client.GetAsync(endpoint);
        }

        public Task<HttpResponseMessage> Delete(string relativeUrl)
        {
            return Client.DeleteAsync(relativeUrl);
        }

        public async Task<T> Deserialize<T>(HttpContent content)
        {
            return await Deserialize<T>(await content.ReadAsStringAsync());
        }

        public Task<T> Deserialize<T>(string json)
        {
            // Json.NET runs before Task.FromResult, so bad JSON throws from this call itself, not
            // from the awaited task.
            return Task.FromResult(JsonConvert.DeserializeObject<T>(json));
        }

        /// <summary>
        /// Reads a data contract JSON body.
        /// </summary>
        public async Task<T> ReadToObjectAsync<T>(HttpResponseMessage response)
        {
            using (Stream stream = await response.Content.ReadAsStreamAsync())
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }

        /// <summary>
        /// Reads relativeUrl of the given module and hands the response to onResponse; T names the calling client.
        /// </summary>
        public async Task<bool> Get<T>(string moduleIdentifier, Action<HttpResponseMessage> onResponse, string relativeUrl)
        {
            // The response is disposed as soon as onResponse returns, so the callback must finish
            // with the content first. A non-success status still reaches onResponse and gives
            // false, while a failed connection throws.
            using (HttpResponseMessage response = await Client.GetAsync(ModuleUrl(moduleIdentifier, relativeUrl)))
            {
                RzLogger.WriteLine($"{typeof(T).Name} GET {response.RequestMessage.RequestUri}: {(int)response.StatusCode}");
                onResponse(response);
                return response.IsSuccessStatusCode;
            }
        }

        /// <summary>
        /// Writes item as JSON to relativeUrl of the given module and hands the response to onResponse; T names the calling client.
        /// </summary>
        public async Task<bool> Put<T>(string relativeUrl, string moduleIdentifier, object item, Action<HttpResponseMessage> onResponse)
        {
            // Here relativeUrl comes before moduleIdentifier, the reverse of Get<T>.
            using (HttpResponseMessage response = await Client.PutAsJsonAsync(ModuleUrl(moduleIdentifier, relativeUrl), item))
            {
                RzLogger.WriteLine($"{typeof(T).Name} PUT {response.RequestMessage.RequestUri}: {(int)response.StatusCode}");
                onResponse(response);
                return response.IsSuccessStatusCode;
            }
        }

        private static string ModuleUrl(string moduleIdentifier, string relativeUrl)
        {
            // ("audio", "calibration/5") gives "/audio/calibration/5"; the leading slash resolves
            // from the host root, so a path in BaseAddress is dropped.
            return $"/{moduleIdentifier}/{relativeUrl}";
        }

        public void Dispose()
        {
            Client?.Dispose();
            _localService2?.Dispose();
            _synapse3Runtime?.Dispose();
        }
    }

    /// <summary>
    /// Synchronous reads of the JSON body of a service response.
    /// </summary>
    public static class HttpResponseMessageExtensions
    {
        public static bool IsSuccessStatusCode(this HttpResponseMessage response)
        {
            return response.IsSuccessStatusCode;
        }

        public static T ToSingle<T>(this HttpResponseMessage response)
        {
            return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
        }

        public static IEnumerable<T> ToMultiple<T>(this HttpResponseMessage response)
        {
            // A body of null deserializes to null, which becomes an empty list.
            return JsonConvert.DeserializeObject<List<T>>(response.Content.ReadAsStringAsync().Result) ?? new List<T>();
        }
    }
}
