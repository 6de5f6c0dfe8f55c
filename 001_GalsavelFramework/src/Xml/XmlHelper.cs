/*
 * Maps supported value types to the element names their ToXml writes, writes a value by testing
 * its runtime type in turn, and reads an element back by switching on its name. DataToXml and
 * Parse form a round trip: the tag chosen when writing picks the reader when parsing, and the
 * "name" attribute added by AddNameTo becomes the key Parse returns. Every enum gets the one tag
 * "Enum", so Parse needs the enum type, and types that share a tag come back through an implicit
 * conversion to the type the caller asks for.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Galsavel.Framework.Xml
{
    /// <summary>
    /// Writes any supported value with its ToXml and parses such an element back by its name
    /// (the tag the ToXml family gives each type).
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Keys are exact types. The XNA and System.Drawing Color, Rectangle and Point share one
        /// tag per pair, so the tag alone does not tell which of the pair was written. Enums are
        /// not listed, and GetValueType handles them separately.
        /// </summary>
        static readonly Dictionary<Type, string> valueTypes = new Dictionary<Type, string>
        {
            { typeof(byte), "Byte" },
            { typeof(sbyte), "SByte" },
            { typeof(char), "Utf16Char" },
            { typeof(short), "Int16" },
            { typeof(ushort), "UInt16" },
            { typeof(int), "Int32" },
            { typeof(uint), "UInt32" },
            { typeof(long), "Int64" },
            { typeof(ulong), "UInt64" },
            { typeof(decimal), "Decimal" },
            { typeof(float), "Single" },
            { typeof(double), "Double" },
            { typeof(bool), "Boolean" },
            { typeof(string), "String" },
            { typeof(Microsoft.Xna.Framework.Vector2), "Vector2" },
            { typeof(Microsoft.Xna.Framework.Vector3), "Vector3" },
            { typeof(Microsoft.Xna.Framework.Vector4), "Vector4" },
            { typeof(Microsoft.Xna.Framework.Color), "Color" },
            { typeof(System.Drawing.Color), "Color" },
            { typeof(Microsoft.Xna.Framework.Rectangle), "Rectangle" },
            { typeof(System.Drawing.Rectangle), "Rectangle" },
            { typeof(Microsoft.Xna.Framework.Point), "Point" },
            { typeof(System.Drawing.Point), "Point" },
            { typeof(DateTime), "DateTime" },
            { typeof(TimeSpan), "TimeSpan" },
            { typeof(Guid), "Guid" },
        };

        /// <summary>
        /// Adds the attribute "name" unless name is null or empty.
        /// </summary>
        public static void AddNameTo(this XElement ele, string name)
        {
            if (!string.IsNullOrEmpty(name))
                ele.Add(new XAttribute("name", name));
        }

        /// <summary>
        /// The element name the ToXml family writes for the type, or null for a type it does not
        /// write.
        /// </summary>
        public static string GetValueType(Type t)
        {
            string tag;

            // Checked before the table because every enum type maps to the same tag, which a
            // per-type dictionary could hold only by listing each enum.
            if (t.IsEnum)
                return "Enum";

            // Only exact keys match, so a nullable type such as int? is not found and gives null.
            return valueTypes.TryGetValue(t, out tag) ? tag : null;
        }

        /// <summary>
        /// Writes data with the ToXml of its type; null gives an element named "Null".
        /// </summary>
        public static XElement DataToXml(object data, string name)
        {
            // Null has no type to dispatch on, so it gets its own tag, and Parse turns a "Null"
            // element back into a null value with the same key.
            if (data == null)
            {
                var nullElement = new XElement("Null");
                nullElement.AddNameTo(name);
                return nullElement;
            }

            // Enum comes first, and any boxed enum value matches it whatever its underlying type.
            if (data is Enum) return ((Enum)data).ToXml(name);
            if (data is byte) return ((byte)data).ToXml(name);
            if (data is sbyte) return ((sbyte)data).ToXml(name);
            if (data is char) return ((char)data).ToXml(name);
            if (data is short) return ((short)data).ToXml(name);
            if (data is ushort) return ((ushort)data).ToXml(name);
            if (data is int) return ((int)data).ToXml(name);
            if (data is uint) return ((uint)data).ToXml(name);
            if (data is long) return ((long)data).ToXml(name);
            if (data is ulong) return ((ulong)data).ToXml(name);
            if (data is decimal) return ((decimal)data).ToXml(name);
            if (data is float) return ((float)data).ToXml(name);
            if (data is double) return ((double)data).ToXml(name);
            if (data is bool) return ((bool)data).ToXml(name);
            if (data is string) return ((string)data).ToXml(name, null);
            if (data is Microsoft.Xna.Framework.Vector2) return ((Microsoft.Xna.Framework.Vector2)data).ToXml(name);
            if (data is Microsoft.Xna.Framework.Vector3) return ((Microsoft.Xna.Framework.Vector3)data).ToXml(name);
            if (data is Microsoft.Xna.Framework.Vector4) return ((Microsoft.Xna.Framework.Vector4)data).ToXml(name);
            if (data is Microsoft.Xna.Framework.Color) return ((Microsoft.Xna.Framework.Color)data).ToXml(name);
            if (data is System.Drawing.Color) return ((System.Drawing.Color)data).ToXml(name);
            if (data is Microsoft.Xna.Framework.Rectangle) return ((Microsoft.Xna.Framework.Rectangle)data).ToXml(name);
            if (data is System.Drawing.Rectangle) return ((System.Drawing.Rectangle)data).ToXml(name);
            if (data is Microsoft.Xna.Framework.Point) return ((Microsoft.Xna.Framework.Point)data).ToXml(name);
            if (data is System.Drawing.Point) return ((System.Drawing.Point)data).ToXml(name);
            if (data is DateTime) return ((DateTime)data).ToXml(name);
            if (data is TimeSpan) return ((TimeSpan)data).ToXml(name);
            if (data is Guid) return ((Guid)data).ToXml(name);

            // A type that writes itself: IXSerializable<T>.ToXml(name).
            var serializable = data.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IXSerializable<>));
            // Reached only when none of the tests above match. The interface's ToXml is found by
            // reflection because its T is known only at run time, and it gets the same name
            // argument.
            if (serializable != null)
                return (XElement)serializable.GetMethod("ToXml").Invoke(data, new object[] { name });

            // Any other value, such as a list or a class without the interface, cannot be written,
            // and the exception ends the whole write, including an IEnumerableToXml call that
            // reached it.
            throw new SerializationException(string.Format("Could not serialize value of type '{0}' to Xml.", data.GetType()));
        }

        /// <summary>
        /// Reads an element written by the ToXml family: the key is its "name" attribute, the value
        /// is parsed by the element name ("Null" gives null). An "Enum" element needs its enum
        /// type; a Color, Rectangle or Point comes back as Integration.Colour, Rect or Pnt, or as
        /// the XNA or System.Drawing type that type names.
        /// </summary>
        public static KeyValuePair<string, object> Parse(this XElement ele, Type type)
        {
            object value;

            // The switch uses the local name, so an XML namespace on the element does not change
            // which reader runs.
            switch (ele.Name.LocalName)
            {
                case "Null": value = null; break;
                case "Byte": value = ele.ToByte(); break;
                case "SByte": value = ele.ToSByte(); break;
                case "Utf16Char": value = ele.ToChar(); break;
                case "Int16": value = ele.ToShort(); break;
                case "UInt16": value = ele.ToUShort(); break;
                case "Int32": value = ele.ToInt(); break;
                case "UInt32": value = ele.ToUInt(); break;
                case "Int64": value = ele.ToLong(); break;
                case "UInt64": value = ele.ToULong(); break;
                case "Decimal": value = ele.ToDecimal(); break;
                case "Single": value = ele.ToFloat(); break;
                case "Double": value = ele.ToDouble(); break;
                case "Boolean": value = ele.ToBool(); break;
                case "String": value = ele.ToCulturedString(); break;
                case "Vector2": value = ele.ToVector2(); break;
                case "Vector3": value = ele.ToVector3(); break;
                case "Vector4": value = ele.ToVector4(); break;
                case "Color": value = ele.ToColor(); break;
                case "Rectangle": value = ele.ToRectangle(); break;
                case "Point": value = ele.ToPoint(); break;
                case "DateTime": value = ele.ToDateTime(); break;
                case "TimeSpan": value = ele.ToTimeSpan(); break;
                case "Guid": value = ele.ToGuid(); break;
                case "Enum":
                    // The enum type cannot be recovered from the element, so a null or non-enum
                    // type throws here. For example, Parse(ele, typeof(int)) on an "Enum" element
                    // throws.
                    if (type == null || !type.IsEnum)
                        throw new XmlFormatException(string.Format("Enum element '{0}' can only be read with its enum type.", ele.Value));
                    value = ele.ToEnum(type);
                    break;
                // Any tag not listed here throws, so an element whose tag is not among these must
                // be read some other way, such as the FromXml that XElementToICollection calls.
                default:
                    throw new XmlFormatException(string.Format("Unknown value element '{0}'.", ele.Name));
            }

            // Colour, Rect and Pnt convert implicitly to the type the caller names.
            var convert = value == null || type == null || type.IsInstanceOfType(value) ? null
                : value.GetType().GetMethods().FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type);
            // convert stays null when the value is null, when no type is given, or when the value
            // already fits the type. Otherwise it is a public op_Implicit on the value's type that
            // returns exactly that type. For example, a "Color" element asked for as
            // System.Drawing.Color is converted only if ToColor's result type declares such an
            // operator. With no match the parsed value is kept as it is, so an "Int64" element
            // asked for as int stays a long.
            if (convert != null)
                value = convert.Invoke(null, new[] { value });

            // The key is null when the element has no name attribute, as for the items
            // IEnumerableToXml writes, since it passes no name.
            return new KeyValuePair<string, object>(ele.AttributeToString("name"), value);
        }
    }
}
