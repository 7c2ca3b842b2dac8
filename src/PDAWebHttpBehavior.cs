/*
 * Adapts WCF web HTTP hosting for handheld terminals. PDAWebHttpBehavior swaps in a query string
 * converter that reads parameters as JSON but lets empty string parameters through. It also
 * registers itself as the channel dispatcher's error handler, so an exception from an operation
 * becomes a JSON ActionResult sent with HTTP 400. PDAWebHttpElement lets configuration attach that
 * behavior. PDAEncodingBindingElement wraps a WebMessageEncodingBindingElement. Its encoder
 * buffers each incoming body, checks a JSON body by reading it to the end, and clears the content
 * type of an empty or unreadable body before the wrapped web encoder reads the bytes; replies are
 * written through unchanged.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Xml;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// 手持终端的 REST 行为：查询串中的实体参数按 JSON 读；读不了的请求答 400 与 ActionResult（Status -999），主机照常运行
    /// </summary>
    public class PDAWebHttpBehavior : WebHttpBehavior, IErrorHandler
    {
        /// <summary>
        /// WebHttpBehavior asks for a converter per operation, and every operation gets a new
        /// QueryConverter of the same kind.
        /// </summary>
        protected override QueryStringConverter GetQueryStringConverter(OperationDescription operationDescription)
        {
            return new QueryConverter();
        }

        /// <summary>
        /// 字符串参数的空值按空串交给操作（Mono 的 JSON 转换器读空串时抛出），其余按 JSON 读
        /// </summary>
        private class QueryConverter : JsonQueryStringConverter
        {
            /// <summary>
            /// Only the pair of an empty value and a string parameter skips the JSON reader; an
            /// empty value for any other type still goes to the base converter.
            /// </summary>
            public override object ConvertStringToValue(string parameter, Type parameterType) =>
                parameter == "" && parameterType == typeof(string) ? parameter : base.ConvertStringToValue(parameter, parameterType);
        }

        protected override void AddServerErrorHandlers(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // The base method is not called, so the only handler this behavior adds is itself, and
            // ProvideFault shapes every fault on this dispatcher.
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(this);
        }

        public bool HandleError(Exception error)
        {
            // Returning false leaves WCF's own handling of the error in place; only the reply body
            // and status come from ProvideFault.
            return false;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            // The client sees the exception's own message text under the ERROR status of
            // EnumResult.
            ActionResult result = new ActionResult { Status = (int)EnumResult.EnumResultType.ERROR, Message = error.Message };
            fault = Message.CreateMessage(version, null, result, new DataContractJsonSerializer(typeof(ActionResult)));
            // Without this property the web encoder would not write the ActionResult body as JSON.
            fault.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
            // Every fault gets 400, whatever kind of exception caused it.
            fault.Properties.Add(HttpResponseMessageProperty.Name, new HttpResponseMessageProperty { StatusCode = HttpStatusCode.BadRequest });
        }
    }

    /// <summary>
    /// App.config 中 &lt;pdaHttp /&gt; 的配置元素
    /// </summary>
    public class PDAWebHttpElement : BehaviorExtensionElement
    {
        public override Type BehaviorType => typeof(PDAWebHttpBehavior);

        /// <summary>
        /// Each time the configuration asks, a new behavior instance is made.
        /// </summary>
        protected override object CreateBehavior() => new PDAWebHttpBehavior();
    }

    /// <summary>
    /// 手持终端的消息编码：即所给的 Web 编码，只是没有内容类型、空的或读不了的 JSON 正文按原始正文读，交给操作答错误（Mono 的 Web 编码器读空正文时抛出的异常会使主机退出，读坏的 JSON 时不应答）
    /// </summary>
    public class PDAEncodingBindingElement : MessageEncodingBindingElement
    {
        private readonly WebMessageEncodingBindingElement web;

        public PDAEncodingBindingElement(WebMessageEncodingBindingElement web)
        {
            this.web = web;
        }

        /// <summary>
        /// Getting or setting MessageVersion goes straight to the wrapped element.
        /// </summary>
        public override MessageVersion MessageVersion { get => web.MessageVersion; set => web.MessageVersion = value; }

        /// <summary>
        /// The clone shares the same wrapped element, so setting MessageVersion on a clone also
        /// changes it on the original.
        /// </summary>
        public override BindingElement Clone() => new PDAEncodingBindingElement(web);

        /// <summary>
        /// The wrapped factory's encoder is taken once, here, and every read and write is delegated
        /// to it.
        /// </summary>
        public override MessageEncoderFactory CreateMessageEncoderFactory() => new Factory { Inner = new Encoder { Web = web.CreateMessageEncoderFactory().Encoder } };

        private class Factory : MessageEncoderFactory
        {
            public MessageEncoder Inner;

            public override MessageEncoder Encoder => Inner;

            public override MessageVersion MessageVersion => Encoder.MessageVersion;
        }

        private class Encoder : MessageEncoder
        {
            public MessageEncoder Web;

            public override string ContentType => Web.ContentType;

            public override string MediaType => Web.MediaType;

            public override MessageVersion MessageVersion => Web.MessageVersion;

            /// <summary>
            /// A request with no content type is accepted; ReadMessage also passes null on for
            /// empty or broken JSON bodies.
            /// </summary>
            public override bool IsContentTypeSupported(string contentType) => contentType == null || Web.IsContentTypeSupported(contentType);

            /// <summary>
            /// The buffered path wraps the segment in a stream so that both read paths run the same
            /// checks.
            /// </summary>
            public override Message ReadMessage(ArraySegment<byte> buffer, BufferManager bufferManager, string contentType) =>
                ReadMessage(new MemoryStream(buffer.Array, buffer.Offset, buffer.Count), 0, contentType);

            public override Message ReadMessage(Stream stream, int maxSizeOfHeaders, string contentType)
            {
                MemoryStream body = new MemoryStream();
                // The body is copied out in full because it is read twice: once for the JSON check
                // and again by the web encoder.
                stream.CopyTo(body);
                byte[] bytes = body.ToArray();
                try
                {
                    // The check is a case-sensitive substring test on the content type, so any
                    // type containing "json" is parsed in full.
                    if (bytes.Length == 0)
                        contentType = null;
                    else if (contentType != null && contentType.Contains("json"))
                        using (XmlReader reader = JsonReaderWriterFactory.CreateJsonReader(bytes, XmlDictionaryReaderQuotas.Max))
                            while (reader.Read()) { }
                }
                catch (XmlException)
                {
                    contentType = null;
                }
                // A fresh stream over the same bytes lets the web encoder read the body from its
                // start.
                return Web.ReadMessage(new MemoryStream(bytes), maxSizeOfHeaders, contentType);
            }

            /// <summary>
            /// Writing adds nothing; replies, including the fault built in PDAWebHttpBehavior, go
            /// out as the web encoder writes them.
            /// </summary>
            public override ArraySegment<byte> WriteMessage(Message message, int maxMessageSize, BufferManager bufferManager, int messageOffset) =>
                Web.WriteMessage(message, maxMessageSize, bufferManager, messageOffset);

            public override void WriteMessage(Message message, Stream stream) => Web.WriteMessage(message, stream);
        }
    }
}
