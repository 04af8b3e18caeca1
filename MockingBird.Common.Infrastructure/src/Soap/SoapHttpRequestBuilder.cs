/*
 * Wraps the root element of an XML file in a SOAP envelope, POSTs it to a URL with a SOAPAction
 * header, and returns the response body as a string. DispatchSoapRequest stores its arguments in
 * fields, then runs ConstructSoapRequest, MakeHttpRequest and SaveResponseToString in that order,
 * each step reading fields set by the earlier ones.
 */
using System;
using System.Text;
using System.Xml;
using System.Net;
using System.IO;

namespace MockingBird.Common.Infrastructure.Soap
{
    public class SoapHttpRequestBuilder
    {
        private string url;
        private string soapAction;
        private string inputFile;
        private string soapRequest;

        #region Soap Specific Methods

        public SoapHttpRequestBuilder()
        {

        }

        #endregion

        #region Utility Methods

        public string DispatchSoapRequest(string url, string soapAction, string bodyFileName)
        {
            // Each call overwrites these fields, which the private helpers read instead of taking
            // parameters.
            this.url = url;
            this.soapAction = soapAction;
            this.inputFile = bodyFileName;

            //Construct a SOAP Request Envelope
            ConstructSoapRequest();

            HttpWebRequest soapWebRequest = MakeHttpRequest();

            //Dispatch the SOAP request and save response to a string variable.
            return SaveResponseToString(soapWebRequest);

        }

        private void ConstructSoapRequest()
        {
            string beginPart = "<?xml version=\"1.0\"?>" +
                "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                "<soap:Body>";
            string endPart = "</soap:Body>" + "</soap:Envelope>";

            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(inputFile);
            // OuterXml of the root drops the XML declaration and anything outside the root, so
            // only one element lands inside soap:Body.
            string innerPart = doc.DocumentElement.OuterXml;

            soapRequest = beginPart + innerPart + endPart;
        }

        private HttpWebRequest MakeHttpRequest()
        {
            Uri u = new Uri(url);
            HttpWebRequest soapWebRequest = (HttpWebRequest)WebRequest.Create(u);
            soapWebRequest.Headers.Add("SOAPAction", soapAction);
            Byte[] bytes = System.Text.Encoding.UTF8.GetBytes(soapRequest);
            soapWebRequest.ContentType = "text/xml";
            soapWebRequest.Method = "POST";
            // Length is the UTF-8 byte count, not the character count; "é" is one character but
            // two bytes.
            soapWebRequest.ContentLength = bytes.Length;

            Stream requestStream = soapWebRequest.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();

            return soapWebRequest;
        }

        private string SaveResponseToString(HttpWebRequest httpRequest)
        {
            // GetResponse throws WebException on error statuses such as 500, so SOAP faults
            // surface as exceptions, not as returned strings.
            HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse();
            Stream receivedStream = httpResponse.GetResponseStream();
            StreamReader readStream = new StreamReader(receivedStream, Encoding.UTF8);
            string result = readStream.ReadToEnd();
            // Closing the response also closes its stream and frees the connection.
            httpResponse.Close();
            return result;
        }
        #endregion
    }
}
