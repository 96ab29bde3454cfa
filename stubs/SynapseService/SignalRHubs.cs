// SignalR 2 side of the Synapse service stand-in: the server half of the protocol that the SignalR .NET client speaks
// (negotiate without WebSockets, serverSentEvents transport, start, send, abort, ping, keep-alives). A hub method call
// answers with the JSON kept at /hubs/{Hub}/{Method}, null when nothing is kept there; a POST of a JSON array to
// /hubs/{Hub}/{Method}/raise pushes that call to the connected clients of the hub. Each call is written to the console.
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace SynapseService
{
    public partial class SynapseServiceStandIn
    {
        private const int KEEP_ALIVE_PERIOD = 10000;

        private readonly ConcurrentDictionary<string, HubConnectionState> connections = new ConcurrentDictionary<string, HubConnectionState>();
        private readonly Timer keepAlive;
        private long messageId = 0;

        /// <summary>
        /// Raised for each hub method call a client makes: hub, method and the JSON array of its arguments.
        /// </summary>
        public event Action<string, string, string> HubMethodCalled;

        private bool HandleSignalR(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            // The token is used as given and never checked, unlike a SignalR 2 server, which
            // refuses a request whose connectionToken it did not issue.
            string token = request.QueryString["connectionToken"];
            HubConnectionState connection;
            switch (request.Url.AbsolutePath.TrimEnd('/'))
            {
                case "/signalr/negotiate":
                    // This stub gives the same GUID as both ConnectionToken and ConnectionId,
                    // whereas a SignalR 2 server hands out a protected token distinct from the id.
                    string id = Guid.NewGuid().ToString();
                    WriteJson(context.Response, new JObject
                    {
                        ["Url"] = "/signalr", ["ConnectionToken"] = id, ["ConnectionId"] = id, ["KeepAliveTimeout"] = 20.0,
                        ["DisconnectTimeout"] = 30.0, ["ConnectionTimeout"] = 110.0, ["TryWebSockets"] = false,
                        ["ProtocolVersion"] = "2.1", ["TransportConnectTimeout"] = 5.0, ["LongPollDelay"] = 0.0,
                    });
                    return false;
                case "/signalr/connect":
                case "/signalr/reconnect":
                    string[] hubs = JArray.Parse(request.QueryString["connectionData"] ?? "[]").Select(hub => (string)hub["name"] ?? (string)hub["Name"]).ToArray();
                    connection = new HubConnectionState(context.Response, hubs);
                    connections.AddOrUpdate(token, connection, (key, old) => { old.Close(); return connection; });
                    connection.Write("initialized");
                    if (request.Url.AbsolutePath.EndsWith("/connect"))
                        connection.Write("{\"C\":\"d-0\",\"S\":1,\"M\":[]}");
                    return true;
                case "/signalr/start":
                    WriteJson(context.Response, new JObject { ["Response"] = "started" });
                    return false;
                case "/signalr/ping":
                    WriteJson(context.Response, new JObject { ["Response"] = "pong" });
                    return false;
                case "/signalr/abort":
                    if (connections.TryRemove(token ?? "", out connection))
                        connection.Close();
                    return false;
                case "/signalr/send":
                    string form = Encoding.UTF8.GetString(ReadBody(request));
                    JObject call = JObject.Parse(WebUtility.UrlDecode(form.Substring(form.IndexOf('=') + 1)));
                    WriteJson(context.Response, new JObject { ["I"] = call["I"], ["R"] = Call((string)call["H"], (string)call["M"], (JArray)call["A"]) });
                    return false;
                default:
                    context.Response.StatusCode = 404;
                    return false;
            }
        }

        private JToken Call(string hub, string method, JArray args)
        {
            string json = args.ToString(Newtonsoft.Json.Formatting.None);
            Console.WriteLine("Hub call " + hub + "." + method + json);
            HubMethodCalled?.Invoke(hub, method, json);
            Resource kept;
            return store.TryGetValue("/hubs/" + hub + "/" + method, out kept) ? JToken.Parse(Encoding.UTF8.GetString(kept.Body)) : JValue.CreateNull();
        }

        private void Raise(string path, byte[] body)
        {
            string[] parts = path.Split('/');
            string hub = parts[2];
            JObject message = new JObject { ["H"] = hub, ["M"] = parts[3], ["A"] = JArray.Parse(Encoding.UTF8.GetString(body)) };
            string frame = new JObject { ["C"] = "d-" + Interlocked.Increment(ref messageId), ["M"] = new JArray(message) }.ToString(Newtonsoft.Json.Formatting.None);
            foreach (HubConnectionState connection in connections.Values.Where(c => c.Hubs.Contains(hub, StringComparer.OrdinalIgnoreCase)))
                connection.Write(frame);
        }

        private void KeepAlive()
        {
            foreach (HubConnectionState connection in connections.Values)
                connection.Write("{}");
        }

        private static void WriteJson(HttpListenerResponse response, JToken json)
        {
            Write(response, new Resource(Encoding.UTF8.GetBytes(json.ToString(Newtonsoft.Json.Formatting.None)), "application/json; charset=UTF-8"));
        }

        /// <summary>
        /// An open server-sent events stream to one client.
        /// </summary>
        private class HubConnectionState
        {
            private readonly HttpListenerResponse response;

            public HubConnectionState(HttpListenerResponse response, string[] hubs)
            {
                this.response = response;
                Hubs = hubs;
                response.ContentType = "text/event-stream";
                response.SendChunked = true;
            }

            public string[] Hubs { get; }

            public void Write(string data)
            {
                byte[] bytes = Encoding.UTF8.GetBytes("data: " + data + "\n\n");
                lock (this)
                {
                    try
                    {
                        response.OutputStream.Write(bytes, 0, bytes.Length);
                        response.OutputStream.Flush();
                    }
                    catch (Exception)
                    {
                        // the client has gone; its abort or next reconnect removes it
                    }
                }
            }

            public void Close()
            {
                lock (this)
                {
                    try
                    {
                        response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
