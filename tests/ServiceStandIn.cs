using SynapseService;
using System;
using System.Configuration;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using WebApiContrib.Formatting;

namespace Ixtelin.Tests
{
    /// <summary>
    /// The Synapse service stand-in, hosted once for all tests at the address the tests' App.config names.
    /// </summary>
    internal static class ServiceStandIn
    {
        private static readonly Lazy<SynapseServiceStandIn> service = new Lazy<SynapseServiceStandIn>(() => new SynapseServiceStandIn(Address));

        public static string Address
        {
            get { return ConfigurationManager.AppSettings["synapse_service_url"]; }
        }

        public static SynapseServiceStandIn Start()
        {
            return service.Value;
        }

        private static HttpClient Http()
        {
            Start();
            return new HttpClient { BaseAddress = new Uri(Address) };
        }

        public static void Put(string path, HttpContent content)
        {
            using (HttpClient http = Http())
            {
                // A non-success status throws, so a failed setup call fails the test.
                http.PutAsync(path, content).Result.EnsureSuccessStatusCode();
            }
        }

        public static void PutJson(string path, object value)
        {
            Put(path, new ObjectContent<object>(value, new JsonMediaTypeFormatter()));
        }

        public static void PutProtobuf<T>(string path, T value)
        {
            Put(path, new ObjectContent<T>(value, new ProtoBufFormatter()));
        }

        public static void Delete(string path)
        {
            using (HttpClient http = Http())
            {
                // The status is not checked, so deleting a path that holds nothing does not fail.
                http.DeleteAsync(path).Wait();
            }
        }

        /// <summary>
        /// Pushes a hub method call with the given JSON array of arguments to the hub's clients.
        /// </summary>
        public static void Raise(string hub, string method, string args)
        {
            using (HttpClient http = Http())
            {
                http.PostAsync("/hubs/" + hub + "/" + method + "/raise", new StringContent(args)).Result.EnsureSuccessStatusCode();
            }
        }

        /// <summary>
        /// What the service keeps at the path, null when it keeps nothing there.
        /// </summary>
        public static HttpContent Read(string path)
        {
            using (HttpClient http = Http())
            {
                HttpResponseMessage response = http.GetAsync(path).Result;
                // GetAsync buffers the whole body by default, so the content stays readable after
                // the client is disposed.
                return response.IsSuccessStatusCode ? response.Content : null;
            }
        }

        /// <summary>
        /// Waits up to five seconds for the condition.
        /// </summary>
        public static async Task<bool> Eventually(Func<bool> condition)
        {
            // Fifty checks 100 ms apart make the five seconds; the final check catches a condition
            // that turns true during the last delay.
            for (int i = 0; i < 50 && !condition(); i++)
                await Task.Delay(100);
            return condition();
        }

        public static T ReadProtobuf<T>(string path)
        {
            // Read returns null for a path that holds nothing, and this call then throws.
            return Read(path).ReadAsAsync<T>(new MediaTypeFormatter[] { new ProtoBufFormatter() }).Result;
        }
    }
}
