using System;
using System.IO;
using System.Net;
using System.Xml;

namespace CALVILIO.Stack.Persistence
{
    /// <summary>
    /// Resolves the files an XML schema refers to (xs:include, xs:import) as the resources embedded
    /// in the namespace of the given type; e.g. "Common.xsd" is the resource &lt;namespace&gt;.Common.xsd.
    /// </summary>
    public class EmbeddedResourceXmlResolver : XmlResolver
    {
        private readonly Type namespaceLocator;

        public EmbeddedResourceXmlResolver(Type namespaceLocator)
        {
            this.namespaceLocator = namespaceLocator;
        }

        public override ICredentials Credentials
        {
            set { }
        }

        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            var name = Path.GetFileName(absoluteUri.IsAbsoluteUri ? absoluteUri.LocalPath : absoluteUri.OriginalString);
            var stream = namespaceLocator.Assembly.GetManifestResourceStream(namespaceLocator, name);
            if (stream == null)
                throw new FileNotFoundException("No embedded resource " + name + " beside " + namespaceLocator.FullName);
            return stream;
        }
    }
}
