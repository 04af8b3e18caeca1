/*
 * Copies one ASP.NET request into plain properties at construction: the URL, endpoint names taken
 * from the last URL segment, the application path, the content type, the headers and the body. The
 * body is read once, here, so later code works from RequestMessage. ResponseMessage is not set
 * here.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Web;

namespace MockingBird.Engine.Framework.Core
{
    /// <summary>
    /// The parts of one HTTP request that the engine works with, and the response it produced.
    /// </summary>
    public class OperationContext
    {
        public Uri Uri { get; set; }
        public string EndpointName { get; set; }
        public string EndpointFullName { get; set; }
        public string PhysicalApplicationPath { get; set; }
        public string ContentType { get; set; }
        public NameValueCollection HttpHeaders { get; set; }
        public string RequestMessage { get; set; }
        public string ResponseMessage { get; set; }

        public OperationContext(HttpContext context)
        {
            Uri = context.Request.Url;
            // ".../Calculator.asmx" gives EndpointFullName "Calculator.asmx" and EndpointName "Calculator".
            EndpointFullName = Uri.Segments[Uri.Segments.Length - 1];
            EndpointName = Path.GetFileNameWithoutExtension(EndpointFullName);
            PhysicalApplicationPath = context.Request.PhysicalApplicationPath;
            ContentType = context.Request.ContentType;
            // A new collection is filled from the request headers, so changes to it leave the
            // request's own headers as they were.
            HttpHeaders = new NameValueCollection(context.Request.Headers);
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                // The body is decoded as UTF-8, whatever charset the content type names.
                RequestMessage = reader.ReadToEnd();
            }
        }
    }
}
