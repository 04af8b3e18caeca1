/*
 * Lets tests push a POST request through ASP.NET without a web server. HostedWebApplication
 * creates, once per web folder, an ASP.NET application domain over the working copy of that
 * folder. Its Post runs inside that domain: it builds a TestWorkerRequest, hands it to
 * HttpRuntime, and waits for EndOfRequest before returning the response body. The worker request
 * answers ASP.NET's questions from its fields and keeps only the response bytes, dropping status
 * and headers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace MockingBird.Tests
{
    /// <summary>
    /// An ASP.NET request with a POST body and no server: the handlers under test read it through
    /// an HttpContext, and what they write is collected in Output.
    /// </summary>
    internal class TestWorkerRequest : HttpWorkerRequest
    {
        private readonly string path;
        private readonly string query;
        private readonly byte[] body;
        private readonly string contentType;
        private readonly string soapAction;
        /// <summary>
        /// Collects every chunk passed to SendResponseFromMemory.
        /// </summary>
        private readonly MemoryStream output = new MemoryStream();
        /// <summary>
        /// Set by EndOfRequest, because ProcessRequest can return before the request has finished.
        /// </summary>
        private readonly ManualResetEvent ended = new ManualResetEvent(false);

        internal TestWorkerRequest(string pathAndQuery, string body, string soapAction, string contentType = "text/xml; charset=utf-8")
        {
            // "/x.asmx?wsdl" gives path "/x.asmx" and query "wsdl"; anything after a second '?' is
            // dropped.
            string[] parts = pathAndQuery.Split('?');
            path = parts[0];
            query = parts.Length > 1 ? parts[1] : "";
            // The body is always encoded as UTF-8, whatever charset the content type names.
            this.body = Encoding.UTF8.GetBytes(body);
            this.soapAction = soapAction;
            this.contentType = contentType;
        }

        /// <summary>
        /// Drops a leading byte order mark the response encoder may have written, so callers can
        /// compare or parse the text directly.
        /// </summary>
        internal string Output => Encoding.UTF8.GetString(output.ToArray()).TrimStart('\uFEFF');

        /// <summary>
        /// Runs the request through ASP.NET in the calling (hosted) application domain, so the
        /// application's Web.config picks its handler, and returns what was written back.
        /// </summary>
        internal string Process()
        {
            HttpRuntime.ProcessRequest(this);
            // After 30 seconds without EndOfRequest it returns whatever was written so far,
            // without failing.
            ended.WaitOne(TimeSpan.FromSeconds(30));
            return Output;
        }

        public override string GetUriPath() => path;
        public override string GetQueryString() => query;
        public override string GetRawUrl() => query.Length > 0 ? path + "?" + query : path;
        public override string GetHttpVerbName() => "POST";
        public override string GetHttpVersion() => "HTTP/1.0";
        public override string GetRemoteAddress() => "127.0.0.1";
        public override int GetRemotePort() => 50000;
        public override string GetLocalAddress() => "127.0.0.1";
        public override int GetLocalPort() => 8080;
        public override string GetServerName() => "127.0.0.1";
        public override string GetAppPath() => HttpRuntime.AppDomainAppVirtualPath;
        public override string GetAppPathTranslated() => HttpRuntime.AppDomainAppPath;
        public override string GetFilePath() => path;
        /// <summary>
        /// "/bin/a.dll" maps to the application's physical folder plus "bin/a.dll".
        /// </summary>
        public override string MapPath(string virtualPath) => Path.Combine(HttpRuntime.AppDomainAppPath, virtualPath.TrimStart('/'));
        /// <summary>
        /// The whole body is handed over up front, so ReadEntityBody has nothing further to give
        /// and returns 0.
        /// </summary>
        public override byte[] GetPreloadedEntityBody() => body;
        public override bool IsEntireEntityBodyIsPreloaded() => true;
        public override int ReadEntityBody(byte[] buffer, int size) => 0;

        public override string GetKnownRequestHeader(int index)
        {
            switch (index)
            {
                // Only Content-Type and Content-Length are served; every other known header is
                // absent.
                case HeaderContentType: return contentType;
                case HeaderContentLength: return body.Length.ToString();
                default: return null;
            }
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            // With no SOAPAction given, the request has no unknown headers at all.
            return soapAction == null ? new string[0][] : new[] { new[] { "SOAPAction", soapAction } };
        }

        public override string GetUnknownRequestHeader(string name) => name == "SOAPAction" ? soapAction : null;
        public override void SendStatus(int statusCode, string statusDescription) { }
        public override void SendKnownResponseHeader(int index, string value) { }
        public override void SendUnknownResponseHeader(string name, string value) { }
        public override void SendResponseFromMemory(byte[] data, int length) => output.Write(data, 0, length);
        public override void SendResponseFromFile(string filename, long offset, long length) { }
        public override void SendResponseFromFile(System.IntPtr handle, long offset, long length) { }
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() => ended.Set();
    }

    /// <summary>
    /// A web folder (its Web.config, Default.aspx and bin/) hosted by ASP.NET in an application
    /// domain of its own, as a web server hosts it.
    /// </summary>
    public class HostedWebApplication : MarshalByRefObject
    {
        /// <summary>
        /// Per-folder cache, so each web folder gets one application domain for the whole test run.
        /// </summary>
        private static readonly Dictionary<string, HostedWebApplication> hosts = new Dictionary<string, HostedWebApplication>();

        /// <summary>
        /// Hosts the working copy of the repository's web folder, with this test assembly in its bin/.
        /// </summary>
        internal static HostedWebApplication For(string webFolder)
        {
            if (!hosts.TryGetValue(webFolder, out HostedWebApplication host))
            {
                string physicalPath = Path.Combine(TestSupport.UseWorkingCopy(), webFolder);
                string testAssembly = typeof(HostedWebApplication).Assembly.Location;
                // The hosted domain must load HostedWebApplication from its own bin folder, so the
                // test assembly is copied there, overwriting any earlier copy.
                File.Copy(testAssembly, Path.Combine(physicalPath, "bin", Path.GetFileName(testAssembly)), true);
                // Creates the ASP.NET application domain with the folder mounted at "/" and
                // returns a proxy to the instance created inside it.
                host = (HostedWebApplication)ApplicationHost.CreateApplicationHost(typeof(HostedWebApplication), "/", physicalPath);
                hosts[webFolder] = host;
            }
            return host;
        }

        public string Post(string pathAndQuery, string body, string soapAction, string contentType = "text/xml; charset=utf-8")
        {
            // Called through the proxy, so the request is processed inside the hosted domain.
            return new TestWorkerRequest(pathAndQuery, body, soapAction, contentType).Process();
        }

        /// <summary>
        /// A null lease keeps the proxy alive for the whole run instead of expiring between tests.
        /// </summary>
        public override object InitializeLifetimeService() => null;
    }
}
