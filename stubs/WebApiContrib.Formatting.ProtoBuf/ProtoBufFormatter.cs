// Stand-in for WebApiContrib.Formatting.ProtoBufFormatter (package not served here): a media type formatter
// that reads and writes "application/x-protobuf" bodies by handing them to protobuf-net.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ProtoBuf;

namespace WebApiContrib.Formatting
{
    public class ProtoBufFormatter : MediaTypeFormatter
    {
        public ProtoBufFormatter()
        {
            SupportedMediaTypes.Add(new MediaTypeHeaderValue("application/x-protobuf"));
        }

        public override bool CanReadType(Type type)
        {
            return true;
        }

        public override bool CanWriteType(Type type)
        {
            return true;
        }

        public override Task<object> ReadFromStreamAsync(Type type, Stream readStream, HttpContent content, IFormatterLogger formatterLogger)
        {
            return Task.FromResult(Serializer.NonGeneric.Deserialize(type, readStream));
        }

        public override Task WriteToStreamAsync(Type type, object value, Stream writeStream, HttpContent content, TransportContext transportContext)
        {
            Serializer.NonGeneric.Serialize(writeStream, value);
            return Task.CompletedTask;
        }
    }
}
