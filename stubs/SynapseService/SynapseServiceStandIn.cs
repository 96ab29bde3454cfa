// Stand-in for the local Synapse service, a server that commands the devices and is not rebuilt here. It is a plain
// resource store over HTTP with no Synapse logic and no canned values:
// - PUT or POST keeps the body and its content type at the request's path (query included) and answers with them;
// - GET answers with what is kept at the path, 404 when nothing is;
// - DELETE removes what is kept at the path and under it (404 when there was nothing);
// - a folder named at start is served at its files' relative paths: "x.json" is kept at "x" as application/json,
//   "x.pb" at "x" as application/x-protobuf, any other file at its own path (".png" as image/png);
// - SignalR 2 hubs at /signalr (SignalRHubs.cs): a hub method call answers with the JSON kept at
//   /hubs/{Hub}/{Method} (null when nothing is kept); a POST of a JSON array to /hubs/{Hub}/{Method}/raise pushes
//   that call to the hub's connected clients.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace SynapseService
{
    public partial class SynapseServiceStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, Resource> store = new ConcurrentDictionary<string, Resource>();

        /// <param name="address">The prefix to listen on, such as http://localhost:54235/</param>
        /// <param name="folder">Optional folder whose files are served at their relative paths</param>
        public SynapseServiceStandIn(string address, string folder = null)
        {
            if (folder != null)
            {
                LoadFolder(Path.GetFullPath(folder));
            }
            listener.Prefixes.Add(address);
            listener.Start();
            keepAlive = new Timer(state => KeepAlive(), null, KEEP_ALIVE_PERIOD, KEEP_ALIVE_PERIOD);
            Task.Run(() => Listen());
        }

        private void LoadFolder(string folder)
        {
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                string path = file.Substring(folder.Length).Replace('\\', '/');
                string type = "application/octet-stream";
                switch (Path.GetExtension(path))
                {
                    case ".json":
                        type = "application/json";
                        path = path.Substring(0, path.Length - 5);
                        break;
                    case ".pb":
                        type = "application/x-protobuf";
                        path = path.Substring(0, path.Length - 3);
                        break;
                    case ".png":
                        type = "image/png";
                        break;
                }
                store["/" + path.TrimStart('/')] = new Resource(File.ReadAllBytes(file), type);
            }
        }

        private async Task Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Task handling = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string path = Uri.UnescapeDataString(context.Request.RawUrl);
            HttpListenerResponse response = context.Response;
            bool keepOpen = false;
            try
            {
                if (path.StartsWith("/signalr/"))
                    keepOpen = HandleSignalR(context);
                else if (context.Request.HttpMethod == "POST" && path.StartsWith("/hubs/") && path.EndsWith("/raise"))
                    Raise(path, ReadBody(context.Request));
                else
                    HandleStore(context, path);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Synapse service stand-in: " + path + ": " + ex.Message);
                response.StatusCode = 500;
            }
            finally
            {
                if (!keepOpen)
                    response.Close();
            }
        }

        private void HandleStore(HttpListenerContext context, string path)
        {
            HttpListenerResponse response = context.Response;
            Resource resource;
            switch (context.Request.HttpMethod)
            {
                case "PUT":
                case "POST":
                    resource = new Resource(ReadBody(context.Request), context.Request.ContentType);
                    store[path] = resource;
                    Write(response, resource);
                    break;
                case "GET":
                    if (store.TryGetValue(path, out resource))
                        Write(response, resource);
                    else
                        response.StatusCode = 404;
                    break;
                case "DELETE":
                    string[] under = store.Keys.Where(key => key == path || key.StartsWith(path.TrimEnd('/') + "/") || key.StartsWith(path + "?")).ToArray();
                    foreach (string key in under)
                        store.TryRemove(key, out resource);
                    response.StatusCode = under.Length > 0 ? 200 : 404;
                    break;
                default:
                    response.StatusCode = 405;
                    break;
            }
        }

        private static byte[] ReadBody(HttpListenerRequest request)
        {
            using (MemoryStream body = new MemoryStream())
            {
                request.InputStream.CopyTo(body);
                return body.ToArray();
            }
        }

        private static void Write(HttpListenerResponse response, Resource resource)
        {
            response.StatusCode = 200;
            if (resource.ContentType != null)
                response.ContentType = resource.ContentType;
            response.ContentLength64 = resource.Body.Length;
            response.OutputStream.Write(resource.Body, 0, resource.Body.Length);
        }

        public void Dispose()
        {
            keepAlive.Dispose();
            foreach (HubConnectionState connection in connections.Values)
                connection.Close();
            listener.Close();
        }

        private class Resource
        {
            public Resource(byte[] body, string contentType)
            {
                Body = body;
                ContentType = contentType;
            }

            public byte[] Body { get; }
            public string ContentType { get; }
        }
    }
}
