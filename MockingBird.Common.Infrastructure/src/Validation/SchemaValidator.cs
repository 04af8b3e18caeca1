using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Schema;

namespace MockingBird.Common.Infrastructure.Validation
{
    /// <summary>
    /// Validates a document against one schema file. ValidationErrors holds the errors of the
    /// last call, in a new list each time.
    /// </summary>
    public static class SchemaValidator
    {
        public static List<string> ValidationErrors { get; private set; } = new List<string>();

        public static bool ValidateXml(XDocument xDoc, string schemaFilePath)
        {
            List<string> errors = new List<string>();
            XmlSchemaSet schemas = new XmlSchemaSet();
            schemas.Add(null, schemaFilePath);
            xDoc.Validate(schemas, (sender, e) => errors.Add(e.Message));
            ValidationErrors = errors;
            return errors.Count == 0;
        }
    }
}
