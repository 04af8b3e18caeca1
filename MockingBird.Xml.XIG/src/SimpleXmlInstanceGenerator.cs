/*
 * Builds a sample XML document for a root element by wrapping an XmlSampleGenerator. Schema-file
 * input is read with its errors collected by a callback, and it is rejected if any appear. A
 * single schema is wrapped in a new set. The set path builds a generator, copies the settings onto
 * it, writes to memory and loads the result.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xml.XMLGen;
using System.Xml;
using System.Xml.Schema;
using System.IO;

namespace MockingBird.Xml.XIG
{
	/// <summary>
	/// Wraps XmlSampleGenerator; SchemaValidationErrors holds the errors of the last schema file read.
	/// </summary>
	public class SimpleXmlInstanceGenerator : IXmlInstanceGenerator
	{
		private XmlSampleGenerator generator;
		private List<string> schemaValidationErrors;
		private IGeneratorSettings settings;
		private XmlSchemaSet schemaSet;
		private XmlQualifiedName rootElementName;

		public SimpleXmlInstanceGenerator()
		{
			SchemaValidationErrors = new List<string> ();
		}

		/// <summary>
		/// With the parameterless constructor, settings stay null here, and InitGenerator then
		/// supplies defaults.
		/// </summary>
		public SimpleXmlInstanceGenerator(GeneratorSettings generatorSettings) : this()
		{
			this.settings = generatorSettings;
		}

		public List<string> SchemaValidationErrors
		{
			get { return this.schemaValidationErrors; }
			private set { this.schemaValidationErrors = value; }
		}

		public XmlDocument GenerateInstance(XmlSchemaSet schemaSet, XmlQualifiedName rootElementQName)
		{
			this.InitGenerator (schemaSet, rootElementQName);

			return this.CreateInstanceDocument ();
		}

		public XmlDocument GenerateInstance(XmlSchema schema, XmlQualifiedName rootElement)
		{
			XmlSchemaSet schemaSet = new XmlSchemaSet ();
			schemaSet.Add (schema);

			return this.GenerateInstance (schemaSet, rootElement);
		}

		public XmlDocument GenerateInstance(string schemaFileUrl, XmlQualifiedName rootElement)
		{
			// Clearing first makes the count check below reflect only this file.
			this.SchemaValidationErrors.Clear ();
			XmlTextReader reader = new XmlTextReader (schemaFileUrl);
			// A null resolver stops the reader from fetching external resources while it parses
			// the schema file.
			reader.XmlResolver = null;
			XmlSchema schema = XmlSchema.Read (reader, ValidationCallBack);
			reader.Close ();

			// Any error the callback collected from this file blocks generation.
			if (this.SchemaValidationErrors.Count > 0) {
				throw new InvalidOperationException( "Schema contains errors" );
			}

			return this.GenerateInstance (schema, rootElement);
		}

		private void ValidationCallBack(object sender, ValidationEventArgs args)
		{
			this.SchemaValidationErrors.Add (args.Message);
		}

		private void InitGenerator(XmlSchemaSet schemaSet, XmlQualifiedName rootElementQName)
		{
			this.generator = new XmlSampleGenerator (schemaSet, rootElementQName);

			// The defaults are created once and kept in the field for later calls, giving a list
			// length of 3 and a threshold of 5.
			if (settings == null) {
				settings = new GeneratorSettings ();
			}

			this.generator.MaxThreshold = this.settings.MaxThreshold;
			this.generator.ListLength = this.settings.ListLength;
		}

		private XmlDocument CreateInstanceDocument()
		{
			MemoryStream stream = new MemoryStream ();
			XmlDocument retVal = new XmlDocument ();

			XmlWriter xmlWriter = XmlWriter.Create (stream);

			try {
				this.generator.WriteXml (xmlWriter);

				if (stream.Length == 0) {
					throw new InvalidOperationException( "The Instance generator could not create an instance for the specified element" );
				}
				// Writing leaves the position at the end, and Load reads from the current
				// position, so the stream must be rewound first.
				stream.Seek (0, SeekOrigin.Begin);
				retVal.Load( stream );
			}
			finally{
				stream.Dispose ();
			}

			return retVal;
		}
		
	}
}
