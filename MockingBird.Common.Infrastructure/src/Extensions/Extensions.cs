using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace MockingBird.Common.Infrastructure.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Joins the items, each followed by the delimiter; a null or empty list gives "".
        /// </summary>
        public static string Flatten(this List<string> list, string delimiter)
        {
            StringBuilder sb = new StringBuilder();
            if (list == null || list.Count == 0)
            {
                return "";
            }
            foreach (string item in list)
            {
                sb.Append(item);
                sb.Append(delimiter);
            }
            return sb.ToString();
        }
    }

    public static class XmlDocumentExtensions
    {
        /// <summary>
        /// Evaluates the expression as a node set and compares the typed value of the node it
        /// reaches after two moves with result.
        /// </summary>
        public static bool IsSuccessfulEvaluation(this XmlDocument xDoc, string expression, string result)
        {
            XPathNavigator navigator = xDoc.CreateNavigator();
            XPathNodeIterator iter = (XPathNodeIterator)navigator.Evaluate(expression);
            if (iter == null)
            {
                return false;
            }
            iter.MoveNext();
            iter.MoveNext();
            string evaluation = (string)iter.Current.TypedValue;
            return evaluation.Equals(result);
        }
    }
}
