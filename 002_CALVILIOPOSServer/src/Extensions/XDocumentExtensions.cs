/*
 * Reads typed values from XML attributes and writes an XDocument to a string that keeps its
 * declaration. Optional<T> sends String, Color and TimeSpan to dedicated readers that turn an
 * empty attribute into a default. Every other type goes through
 * XOptionalNullable<T>.FromAttribute, and Required<T> and the nullable helpers are built on these
 * two entry points. ToStringWithDeclaration uses a private StringWriter subclass so that the
 * written declaration names the document's own encoding.
 */
using System;
using System.Drawing;
using System.Text;
using System.Xml.Linq;
using CALVILIO.Common.DBC;
using CALVILIO.Common.Extensions;
using CALVILIO.POS.Domain;
using CALVILIO.POS.Server.Extensions;

namespace CALVILIO.POS.Server.Extensions
{
    public static class XDocumentExtensions
    {
		/// <summary>
		/// Int32? and Decimal? go through OptionalNullable of the underlying type and yield null
		/// when the attribute has no value. Every other type returns the Value of
		/// Optional&lt;T&gt;.
		/// </summary>
		public static T Required<T>(this XElement element, String name)
		{
			if (typeof(T) == typeof(Int32?)) return (T)(object)GetRequiredNullableInt(element, name);
			if (typeof(T) == typeof(Decimal?)) return (T)(object)GetRequiredNullableDecimal(element, name);

			return element.Optional<T>(name).Value;
		}

        public static XOptionalNullable<T> OptionalNullable<T>(this XElement element, String name)
        {
            // String and Color are refused because Optional<T> already maps their empty value to a
            // default: the empty text, or Style.DefaultBackColor.
            Check.Require(!typeof(T).IsIn(typeof(String), typeof(Color)), "Los strings y colores SIEMPRE llevan valor. Hay que usar Optional<T>, no OptionalNullable<T>");
            return XOptionalNullable<T>.FromAttribute(element, name);
        }

        public static XOptional<T> Optional<T>(this XElement element, String name)
        {
            if (typeof(T) == typeof(Color)) 
                return (XOptional<T>)(object)GetAsColor(element, name);
            if (typeof(T) == typeof(String)) 
                return (XOptional<T>)(object)GetAsString(element, name);
            if (typeof(T) == typeof(TimeSpan)) 
                return (XOptional<T>)(object)GetAsTimeSpan(element, name);

            // For types without a dedicated reader, an absent attribute gives IsPresent false with
            // default(T). For example, a missing Int32 attribute yields 0.
            var opt = XOptionalNullable<T>.FromAttribute(element, name);
            T value = opt.IsPresent ? opt.Value : default(T);
            return new XOptional<T>(name, opt.IsPresent, value);
        }

		public static void IfPresent<T>(this XOptional<T> optional, Action<T> action)
		{
			if (optional.IsPresent) action(optional.Value);
		}

        private static XOptionalNullable<String> GetAsString(this XElement element, String name)
        {
            var attr = element.Attribute(name);
            if (attr == null) 
                return XOptionalNullable<String>.NotFound(name);
            return XOptionalNullable<String>.Found(name, attr.Value);
        }


        private static XOptionalNullable<Color> GetAsColor(this XElement element, String name)
        {
            var attr = element.Attribute(name);
            if (attr == null) 
                return XOptionalNullable<Color>.NotFound(name);
            String color = attr.Value;
            
            // An empty attribute gives Style.DefaultBackColor. Otherwise ColorTranslator parses
            // HTML notation, so "#FF0000" becomes red, and a named color such as "Red" also works.
            return XOptionalNullable<Color>.Found(name, String.IsNullOrEmpty(color) ? Style.DefaultBackColor : ColorTranslator.FromHtml(color));
        }

        private static XOptionalNullable<TimeSpan> GetAsTimeSpan(this XElement element, String name)
        {
            var attr = element.Attribute(name);
            if (attr == null)
                return XOptionalNullable<TimeSpan>.NotFound(name);
            String timeSpan = attr.Value;
            
            // Empty text gives TimeSpan.Zero. Otherwise TimeSpan.Parse applies, so "01:30:00" is
            // ninety minutes, and text it cannot read throws FormatException.
            return XOptionalNullable<TimeSpan>.Found(name, String.IsNullOrEmpty(timeSpan) ? default(TimeSpan) : TimeSpan.Parse(timeSpan));
        }

		private static Decimal? GetRequiredNullableDecimal(XElement element, String name)
		{
			var option = element.OptionalNullable<Decimal>(name);
			return option.HasValue ? (Decimal?)option.Value : null;
		}

		private static Int32? GetRequiredNullableInt(XElement element, String name)
		{
			var option = element.OptionalNullable<Int32>(name);
			return option.HasValue ? (Int32?)option.Value : null;
		}

        // Based on http://stackoverflow.com/questions/1564994/how-can-i-use-xdocument-xdocumentextensions-to-output-an-xml-document-with-a-decl
        public static String ToStringWithDeclaration(this XDocument doc)
        {   
            if (doc == null) 
                throw new ArgumentNullException("doc");
         
            var sb = new StringBuilder();


            // XDocument.Save on a TextWriter takes the declaration's encoding from the writer, and
            // a plain StringWriter reports UTF-16. Wrapping it with the declared encoding keeps,
            // for example, "utf-8" in the output. Only the label changes: the StringBuilder still
            // holds .NET characters.
            using (var writer = new CustomEncodedStringWriter(sb, Encoding.GetEncoding(doc.Declaration.Encoding)))
                doc.Save(writer);
            
            return sb.ToString();
        }


        // http://stackoverflow.com/questions/956989/net-string-writer-and-xml-encoding
        private class CustomEncodedStringWriter : System.IO.StringWriter
        {
            private readonly Encoding encoding;

            public CustomEncodedStringWriter(StringBuilder sb, Encoding encoding)
                : base(sb)
            {
                this.encoding = encoding;
            }

            /// <summary>
            /// Overridden so that the XML writer sees the encoding passed in, not StringWriter's
            /// UTF-16.
            /// </summary>
            public override Encoding Encoding
            {
                get { return this.encoding; }
            }
        }
    }
}
