/*
 * Maps values NHibernate cannot store by itself to one column each: a color as an int, string and
 * int arrays as delimited text, and an ESC/POS template's element tree as an XML string.
 * SingleColumnType implements IUserType once, and each subclass supplies only its column type and
 * the FromDb/ToDb conversion pair. NHibernate reads through NullSafeGet, writes through
 * NullSafeSet, and takes change snapshots with DeepCopy and Equals. Because DeepCopy round-trips
 * through ToDb and FromDb, that pair must reproduce a value exactly.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml.Linq;
using CALVILIO.POS.Domain.Printing.Tickets.EscPos.Elements;
using NHibernate;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace CALVILIO.POS.Persistence.Types
{
    /// <summary>Base of the immutable single-column types below: a value kept as one database value.</summary>
    public abstract class SingleColumnType<T> : IUserType
    {
        /// <summary>
        /// Subclasses give the column's SqlType and the two conversions. FromDb receives null for a
        /// database NULL, and ToDb is never given null.
        /// </summary>
        protected abstract SqlType Column { get; }
        protected abstract T FromDb(object value);
        protected abstract object ToDb(T value);

        public SqlType[] SqlTypes
        {
            get { return new[] { Column }; }
        }

        public Type ReturnedType
        {
            get { return typeof(T); }
        }

        /// <summary>
        /// Reported as mutable, so NHibernate keeps a DeepCopy of each loaded value and compares it
        /// with Equals on flush to decide whether to update.
        /// </summary>
        public bool IsMutable
        {
            get { return true; }
        }

        public new virtual bool Equals(object x, object y)
        {
            return object.Equals(x, y);
        }

        public int GetHashCode(object x)
        {
            return x == null ? 0 : x.GetHashCode();
        }

        public object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
        {
            var value = rs[names[0]];
            // DBNull becomes null before FromDb, where each subclass turns it into an empty value
            // (Color.Empty, an empty array or an empty list), so entities never read a null here.
            return FromDb(value == DBNull.Value ? null : value);
        }

        public void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            // A null value, or a ToDb that returns null, is written as a database NULL.
            cmd.Parameters[index].Value = value == null ? DBNull.Value : ToDb((T)value) ?? DBNull.Value;
        }

        public object DeepCopy(object value)
        {
            // Boxed value types such as Color are copied on assignment anyway. Reference values
            // are rebuilt through their stored form: for example, an array of A and B becomes the
            // text A, newline, B and then a new array, so the snapshot shares no instance with the
            // entity.
            return value == null || value is ValueType ? value : FromDb(ToDb((T)value));
        }

        public object Replace(object original, object target, object owner)
        {
            return DeepCopy(original);
        }

        public object Assemble(object cached, object owner)
        {
            return DeepCopy(cached);
        }

        public object Disassemble(object value)
        {
            return DeepCopy(value);
        }
    }

    /// <summary>A System.Drawing.Color as its ARGB value.</summary>
    public class ColorType : SingleColumnType<System.Drawing.Color>
    {
        protected override SqlType Column { get { return SqlTypeFactory.Int32; } }

        protected override System.Drawing.Color FromDb(object value)
        {
            // A NULL column reads as Color.Empty.
            return value == null ? System.Drawing.Color.Empty : System.Drawing.Color.FromArgb(Convert.ToInt32(value));
        }

        protected override object ToDb(System.Drawing.Color value)
        {
            // ToArgb packs alpha, red, green and blue into one int.
            return value.ToArgb();
        }
    }

    /// <summary>Serial numbers and the like: the strings one a line.</summary>
    public class StringArrayType : SingleColumnType<string[]>
    {
        protected override SqlType Column { get { return new StringClobSqlType(); } }

        public override bool Equals(object x, object y)
        {
            var a = x as string[];
            var b = y as string[];
            // Two arrays are equal when both are null or when they hold the same strings in the
            // same order; being the same instance is not required.
            return a == null || b == null ? a == b : a.SequenceEqual(b);
        }

        protected override string[] FromDb(object value)
        {
            var text = value as string;
            // The text is split on newline, so an empty or NULL column reads as an empty array.
            return string.IsNullOrEmpty(text) ? new string[0] : text.Split('\n');
        }

        protected override object ToDb(string[] value)
        {
            return string.Join("\n", value);
        }
    }

    /// <summary>Product ids and the like, separated by commas.</summary>
    public class IntArrayType : SingleColumnType<int[]>
    {
        protected override SqlType Column { get { return new StringClobSqlType(); } }

        public override bool Equals(object x, object y)
        {
            var a = x as int[];
            var b = y as int[];
            return a == null || b == null ? a == b : a.SequenceEqual(b);
        }

        protected override int[] FromDb(object value)
        {
            var text = value as string;
            // Example: the text 4,7,12 reads as the array 4, 7, 12. Any piece that is not an
            // integer makes int.Parse throw.
            return string.IsNullOrEmpty(text) ? new int[0] : text.Split(',').Select(int.Parse).ToArray();
        }

        protected override object ToDb(int[] value)
        {
            // An empty array is written as empty text and so reads back as empty.
            return string.Join(",", value);
        }
    }

    /// <summary>The header or footer of an ESC/POS template, kept as XML.</summary>
    public class TemplateElementsType : SingleColumnType<ListElement>
    {
        protected override SqlType Column { get { return new StringClobSqlType(); } }

        public override bool Equals(object x, object y)
        {
            // Two lists are equal when they serialize to the same XML, so dirty checking compares
            // content rather than instances.
            return x == y || (x != null && y != null && (string)ToDb((ListElement)x) == (string)ToDb((ListElement)y));
        }

        protected override ListElement FromDb(object value)
        {
            var list = new ListElement();
            // Null or empty text gives an empty list instead of a parse error.
            if (string.IsNullOrEmpty(value as string))
                return list;
            // Each child of the root Elements node becomes one element, read recursively by Read.
            list.AddRange(XElement.Parse((string)value).Elements().Select(Read));
            return list;
        }

        protected override object ToDb(ListElement value)
        {
            return new XElement("Elements", value.Select(Write)).ToString(SaveOptions.DisableFormatting);
        }

        private static ITemplateElement Read(XElement e)
        {
            if (e.Name == "List")
            {
                var list = new ListElement();
                list.AddRange(e.Elements().Select(Read));
                return list;
            }
            if (e.Name == "Image")
                return new ImageElement { ImageData = e.Value };
            // Anything not named List or Image is read as text, and a missing b, u, w or h
            // attribute means false.
            return new TextElement
            {
                Text = e.Value,
                Format = new TextFormat
                {
                    Bold = (bool?)e.Attribute("b") ?? false,
                    Underlined = (bool?)e.Attribute("u") ?? false,
                    DoubleWidth = (bool?)e.Attribute("w") ?? false,
                    DoubleHeight = (bool?)e.Attribute("h") ?? false
                }
            };
        }

        private static XElement Write(ITemplateElement element)
        {
            var list = element as ListElement;
            if (list != null)
                return new XElement("List", list.Select(Write));
            var image = element as ImageElement;
            if (image != null)
                return new XElement("Image", image.ImageData);
            // The checks run list, then image, then text, and any other element type fails this
            // cast.
            var text = (TextElement)element;
            var format = text.Format ?? new TextFormat();
            // Example: bold text Total is written as a Text node with b true and u, w and h false,
            // with Total as its content. A null Format writes all four as false.
            return new XElement("Text", new XAttribute("b", format.Bold), new XAttribute("u", format.Underlined),
                new XAttribute("w", format.DoubleWidth), new XAttribute("h", format.DoubleHeight), text.Text);
        }
    }
}
