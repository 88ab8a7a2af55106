/*
 * XsdValidator checks XML strings against an inline schema. The schema's include of Common.xsd is
 * resolved by EmbeddedResourceXmlResolver from the resources next to XsdLocator's namespace, and
 * the result reports errors and warnings instead of throwing.
 */
using CALVILIO.Common.Tests.Xsd;
using CALVILIO.Stack.Persistence;
using CALVILIO.Stack.Persistence.Impl;
using Xunit;

namespace CALVILIO.Common.Tests
{
    public class XsdValidatorTests
    {
        /// <summary>
        /// The Code attribute type is not defined here; it comes only from the included Common.xsd.
        /// </summary>
        private const string Schema =
            "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:include schemaLocation='Common.xsd'/>"
            + "<xs:element name='Vat'><xs:complexType><xs:attribute name='Code' type='Code' use='required'/></xs:complexType></xs:element></xs:schema>";

        [Fact]
        public void Validates_against_a_schema_whose_includes_are_embedded_resources()
        {
            var validator = new XsdValidator();
            var resolver = new EmbeddedResourceXmlResolver(typeof(XsdLocator));

            var valid = validator.Validate("<Vat Code='IVA'/>", Schema, resolver);
            Assert.False(valid.HasErrors || valid.HasWarnings);

            // Lowercase 'iva' fails the Code type from Common.xsd.
            var invalid = validator.Validate("<Vat Code='iva'/>", Schema, resolver);
            Assert.True(invalid.HasErrors);
            // Even malformed XML comes back as a result with errors, not as an exception.
            Assert.True(validator.Validate("<Vat", Schema, resolver).HasErrors);
        }
    }
}
