/*
 * Checks an XML string against one XSD schema string and collects the problems rather than
 * stopping at the first one. Schema and document messages go to the errors list or the warnings
 * list by severity. A parse or schema exception ends the check and is recorded as one more error;
 * only those two exception types are caught.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace CALVILIO.Stack.Persistence.Impl
{
    public class XsdValidator : IXsdValidator
    {
        public XsdValidationResult Validate(string xml, string schema, XmlResolver resolver)
        {
            var errors = new List<string>();
            var warnings = new List<string>();
            // One handler serves both the schema read and the document read, so each message lands
            // in the same two lists whichever stage raised it.
            ValidationEventHandler collect = (sender, e) => (e.Severity == XmlSeverityType.Error ? errors : warnings).Add(e.Message);
            try
            {
                var schemas = new XmlSchemaSet { XmlResolver = resolver };
                using (var schemaReader = new StringReader(schema))
                    schemas.Add(XmlSchema.Read(schemaReader, collect));
                var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema, Schemas = schemas };
                // Without this flag warnings are not raised at all, and the warnings list would
                // stay empty.
                settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                settings.ValidationEventHandler += collect;
                using (var reader = XmlReader.Create(new StringReader(xml), settings))
                {
                    // Validation happens as the reader advances, so reading to the end with an
                    // empty loop body validates the whole document.
                    while (reader.Read())
                    {
                    }
                }
            }
            catch (XmlException ex)
            {
                errors.Add(ex.Message);
            }
            catch (XmlSchemaException ex)
            {
                errors.Add(ex.Message);
            }
            return new XsdValidationResult(errors, warnings);
        }
    }
}
