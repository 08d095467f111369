/*
 * Runs a throwaway HTTP endpoint for client tests. The constructor picks a free loopback port,
 * starts an HttpListener under /ows/ and hands the accept loop to a background task. Each request
 * overwrites Query, ContentType, Authorization and Body before it is answered, so tests read what
 * the latest request carried. Dispose closes the listener, which ends the loop. Static helpers
 * supply a stored capabilities document and wrap XML in a SOAP envelope for use as replies.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace LANVARIO.Ogc.Ows.Tests
{
    /// <summary>
    /// An OWS server on 127.0.0.1 at a free port: answers every request with one reply and keeps
    /// what it received last.
    /// </summary>
    internal sealed class TestServer : IDisposable
    {
        public const string SoapEnvelopeUri = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _reply;
        private readonly string _basicAuthorization;

        public string Url { get; }
        public string Query { get; private set; }
        public string ContentType { get; private set; }
        public string Body { get; private set; }
        public string Authorization { get; private set; }

        /// <param name="reply">The body of every answer.</param>
        /// <param name="basicUserPassword">When set ("user:password"), requests without these
        /// Basic credentials are answered 401.</param>
        public TestServer(string reply, string basicUserPassword = null)
        {
            // Binding a TcpListener to port 0 makes the OS assign an unused port. The probe is
            // stopped straight away so the HttpListener prefix can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            _reply = reply;
            if (basicUserPassword != null)
            {
                // The expected header is built once, for example "user:pw" becomes "Basic
                // dXNlcjpwdw==", and each request's Authorization header is compared to it as an
                // exact string.
                _basicAuthorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(basicUserPassword));
            }
            Url = "http://127.0.0.1:" + port + "/ows/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            Task.Run(Serve);
        }

        public static string Capabilities
        {
            // The file is read from the Data folder beside the test binaries on every access, so a
            // missing copy fails only in the tests that use it.
            get { return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "capabilities.xml")); }
        }

        public static string InSoapBody(string xml)
        {
            return "<soap:Envelope xmlns:soap=\"" + SoapEnvelopeUri + "\"><soap:Body>" + xml + "</soap:Body></soap:Envelope>";
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    // GetContext blocks until a request arrives. Once Dispose closes the listener
                    // it throws, and returning here is the only way the loop stops.
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                HttpListenerRequest request = context.Request;
                // These fields are written before the credential check, so a rejected request
                // still shows up in the properties.
                Query = request.Url.Query;
                ContentType = request.ContentType;
                Authorization = request.Headers["Authorization"];
                using (StreamReader reader = new StreamReader(request.InputStream))
                {
                    Body = reader.ReadToEnd();
                }

                HttpListenerResponse response = context.Response;
                // Without configured credentials every request passes. Otherwise any header other
                // than the exact expected one, including a missing one, gets 401 with a Basic
                // challenge and an empty body.
                if (_basicAuthorization != null && Authorization != _basicAuthorization)
                {
                    response.StatusCode = 401;
                    response.AddHeader("WWW-Authenticate", "Basic realm=\"ows\"");
                    response.Close();
                    continue;
                }
                byte[] data = Encoding.UTF8.GetBytes(_reply);
                response.ContentType = "text/xml";
                // The length is set from the UTF-8 byte count rather than the character count, and
                // it must be set before the body is written.
                response.ContentLength64 = data.Length;
                response.OutputStream.Write(data, 0, data.Length);
                response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
