using System.Web;

namespace MockingBird.Common.Infrastructure.Http
{
    public static class HttpResponseWriter
    {
        /// <summary>
        /// Writes the text to the response of the current HTTP request.
        /// </summary>
        public static void WriteResponse(string data)
        {
            HttpContext.Current.Response.Write(data);
        }
    }
}
