using System;
using System.Globalization;
using System.Xml.Linq;
using CALVILIO.Common.DBC;
using CALVILIO.POS.Common.Localization;
using CALVILIO.POS.Domain.Ordering;
using Msg = CALVILIO.POS.Common.Localization.Res.Msg;

namespace CALVILIO.POS.Server.Extensions
{
    public static class TicketLineExtensions
    {
        /// <summary>
        /// Determinar que al efectuar una accion un ticket line se convirtio en <em>free</em>, es decir que pasó de On a Off debido
        /// a la nueva accion, de modo que su <see cref="TicketLine.TotalAmount"/> sea positivo antes de la accion y cero o negativo
        /// despues de efectuada la misma.
        /// </summary>
        /// <param name="line">Linea involucrada</param>
        /// <param name="action">Accion que se va a efectuar</param>
        public static bool IsChangedIntoFreeAfter(this TicketLine line, Action action)
        {
            // Runs the action and reports whether the line went from a positive total to zero or
            // below. For example, 12.50 before and 0 after gives true, while 0 before gives false
            // whatever the action does. The action always runs, whatever the result.
            decimal initialTotal = line.TotalAmount;
            action.Invoke();

            return initialTotal > 0 && line.TotalAmount <= 0;
        }
    }

    /// <summary>
    /// Wrapper de una propiedad (nullable o no) opcional. Esta clase existe para resolver el siguiente problema:
    /// <para>Almacenar el valor de un atributo <em>X</em>, en una propiedad (p.ej. en un DTO) que representa un valor de un tipo simple, 
    /// sea este nullable o no, de modo que pueda discernir entre:</para>
    /// <list type="bullet">
    ///     <item>La propiedad es <b>nula</b> porque su valor está ausente.</item>
    ///     <item>La propiedad es <b>nula</b> porque es un tipo nullable y el valor es <em>empty</em> o la propiedad
    ///          es de un tipo no nullable y el valor es empty.</item>
    ///     <item>Tiene un valor.</item>
    /// </list>
    /// </summary>
    /// <typeparam name="T">Tipo de las propiedades</typeparam>
    public class XOptionalNullable<T> : IComparable<XOptionalNullable<T>>
    {
        private readonly string nodeOrAttribute;
        private readonly bool isPresent;
        private readonly bool hasValue;
        private readonly T value;

        /// <summary>
        /// Protected, so instances come only from the factory methods or from XOptional, which
        /// always passes hasValue as true.
        /// </summary>
        protected XOptionalNullable(string nodeOrAttribute, bool isPresent, bool hasValue, T value)
        {
            this.nodeOrAttribute = nodeOrAttribute;
            this.isPresent = isPresent;
            this.hasValue = hasValue;
            this.value = value;
        }

        /// <summary>
        /// Construye un opcional nulo porque el atributo está ausente
        /// </summary>
        public static XOptional<T> NotFound(string nodeOrAttribute)
        {
            // Absent attribute. IsPresent is false, so HasValue and Value both throw, even though
            // the XOptional base stores hasValue as true.
            return new XOptional<T>(nodeOrAttribute, false, default(T));
        }

        /// <summary>
        /// Construye un opcional nulo porque con un valor <em>empty</em>
        /// </summary>
        public static XOptionalNullable<T> Empty(string nodeOrAttribute)
        {
            // Present but empty. HasValue is false, and Value throws.
            return new XOptionalNullable<T>(nodeOrAttribute, true, false, default(T));
        }

        /// <summary>
        /// Construye un opcional con un valor
        /// </summary>
        public static XOptional<T> Found(string nodeOrAttribute, T value)
        {
            return new XOptional<T>(nodeOrAttribute, true, value);
        }

        /// <summary>Obtiene una instancia desde un atributo</summary>
        public static XOptionalNullable<T> FromAttribute(XElement element, string attribute)
        {
            XAttribute attr = element.Attribute(attribute);

            // There are three outcomes. No attribute gives NotFound, an empty string gives Empty,
            // and anything else must convert to T.
            if (attr == null)
                return NotFound(attribute);
            string rawValue = attr.Value;

            if (string.IsNullOrEmpty(rawValue))
                return Empty(attribute);

            try
            {
                // Uses the invariant culture, so "3.5" converts to 3.5 whatever the machine's
                // locale.
                var convertedValue = (T)Convert.ChangeType(rawValue, typeof(T), CultureInfo.InvariantCulture);
                return Found(attribute, convertedValue);
            }
            catch (FormatException f)
            {
                // Format, overflow and cast failures are all rethrown as ArgumentException, naming
                // both the raw value and the attribute.
                throw new ArgumentException(Localize.Text(Msg.MSG_VALUE_IS_NOT_VALID_FOR_ATTRIBUTE, rawValue, attribute), f);
            }
            catch (OverflowException o)
            {
                throw new ArgumentException(Localize.Text(Msg.MSG_VALUE_IS_NOT_VALID_FOR_ATTRIBUTE, rawValue, attribute), o);
            }
            catch (InvalidCastException i)
            {
                throw new ArgumentException(Localize.Text(Msg.MSG_VALUE_IS_NOT_VALID_FOR_ATTRIBUTE, rawValue, attribute), i);
            }
        }

        /// <summary>
        /// Determina si la propiedad está presente
        /// </summary>
        public bool IsPresent
        {
            get { return isPresent; }
        }

        /// <summary>
        /// Determina si la propiedad nullable tiene valor
        /// </summary>
        public bool HasValue
        {
            get
            {
                // Asking whether an absent property has a value throws instead of returning false.
                AssertIsPresent();
                return hasValue;
            }
        }

        /// <summary>
        /// Obtiene el valor de la propiedad. El valor solo puede ser obtenido sii <see cref="IsPresent"/> y <see cref="HasValue"/> son true
        /// </summary>
        /// <exception cref="InvalidOperationException">Si <see cref="IsPresent"/> es false o <see cref="HasValue"/> es false</exception>
        public T Value
        {
            get
            {
                AssertIsPresent();
                AssertHasValue();
                return value;
            }
        }

        private void AssertIsPresent()
        {
            if (!IsPresent)
                throw new InvalidOperationException(Localize.Text(Msg.MSG_CANNOT_GET_VALUE_OF_ATTRIBUTE_BECAUSE_IT_IS_NOT_PRESENT, nodeOrAttribute));
        }

        private void AssertHasValue()
        {
            if (!HasValue)
                throw new InvalidOperationException(Localize.Text(Msg.MSG_CANNOT_GET_VALUE_OF_ATTRIBUTE_BECAUSE_IT_IS_EMPTY, nodeOrAttribute));
        }

        /// <summary>
        /// Compara los dos opcionales nullable. Este metodo es util para utilizar en los Payload¡Validators que
        /// ponen los errores que se van produciendo en la propiedad
        /// </summary>
        public int CompareTo(XOptionalNullable<T> other)
        {
            // An absent or empty side compares as default(T). For int, an empty value equals a
            // present 0. A null or non-comparable left side always compares as equal.
            T left = default(T);
            if (isPresent && hasValue)
                left = value;

            T right = default(T);
            if (other.isPresent && other.hasValue)
                right = other.value;

            return left is IComparable ? ((IComparable) left).CompareTo(right) : 0;
        }

        public override string ToString()
        {
            // Shows the value, a localized "empty" marker when the property is present without a
            // value, or "unknown" when it is absent.
            if (isPresent && hasValue)
            {
                T v = this.value;
                return v.ToString();
            }
            if (isPresent)
                return Localize.Text(Msg.MSG_EMPTY);
            return Localize.Text(Msg.MSG_UNKNOWN);
        }
    }

    /// <summary>
    /// Representa un opcional no nulleable. Implica que si IsPresent, el valor de la propiedad no puede ser null.
    /// </summary>
    public class XOptional<T> : XOptionalNullable<T>
    {
        public XOptional(string nodeOrAttribute, bool isPresent, T value) : base(nodeOrAttribute, isPresent, true, value)
        {
            // A present value must not be null. An absent one carries default(T).
            Check.Require(!isPresent || value != null, "Si el valor está presente, no puede ser null");
        }
    }
}
