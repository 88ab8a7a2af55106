using System.Collections.Generic;
using System.Xml;

namespace CALVILIO.Stack.Persistence
{
    public interface IXsdValidator
    {
        /// <summary>Validates the XML text against the XSD text; includes of the schema are read through the resolver.</summary>
        XsdValidationResult Validate(string xml, string schema, XmlResolver resolver);
    }

    public class XsdValidationResult
    {
        public XsdValidationResult(IList<string> errors, IList<string> warnings)
        {
            Errors = errors;
            Warnings = warnings;
        }

        public IList<string> Errors { get; private set; }
        public IList<string> Warnings { get; private set; }

        public bool HasErrors
        {
            get { return Errors.Count > 0; }
        }

        public bool HasWarnings
        {
            get { return Warnings.Count > 0; }
        }
    }
}
