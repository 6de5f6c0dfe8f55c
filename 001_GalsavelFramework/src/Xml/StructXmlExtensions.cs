/*
 * Converts value types to and from small XML elements: nullable structs, XNA vectors, colours,
 * rectangles and points, System.Drawing equivalents, DateTime, TimeSpan and Guid. Each type writes
 * one element whose attributes (or text, for DateTime) hold its fields, and most end with
 * XmlHelper.AddNameTo so a caller-supplied name can be attached. Reading follows one pattern per
 * type: a core method returns a nullable that is null when required attributes are missing, a
 * default-value overload falls back to a given value, a ref overload leaves the variable
 * untouched, and FromXml uses the receiver itself as the fallback.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Globalization;
using Galsavel.Framework;
using Galsavel.Framework.Integration;

namespace Galsavel.Framework.Xml
{
    /// <summary>
    /// Extension methods for serializing and deserializing XML to inbuilt C# types.
    /// </summary>
    public static class StructXmlExtensions
    {
        #region Nullable<T>

        /// <summary>
        /// Builds the element through XmlHelper.DataToXml and then marks it so a reader can tell a
        /// nullable from a plain value, or tell which type an empty value had.
        /// </summary>
        public static XElement ToXml<T>(this Nullable<T> nullable, string name = null)
            where T : struct
        {
            // get the base xml element from the nullable type
            var ele = XmlHelper.DataToXml(nullable, name);

            // add the nullable type to the xml element
            if (ele.Name != "Null")
            {
                // Any element not named "Null" had a value, so it only needs the nullable="true"
                // flag.
                ele.Add(new XAttribute("nullable", true));
            }
            else
            {
                // A "Null" element carries no value, so the underlying type name is recorded when
                // XmlHelper can supply one; an empty or null type name adds no attribute.
                string type = XmlHelper.GetValueType(typeof(T));
                if (!string.IsNullOrEmpty(type))
                    ele.Add(new XAttribute("type", type));
            }

            return ele;
        }

        /// <summary>
        /// The receiver is only used for its type T; parsing is driven entirely by the element and
        /// typeof(T).
        /// </summary>
        public static Nullable<T> FromXml<T>(this Nullable<T> nullable, XElement xml)
            where T : struct
        {
            KeyValuePair<string, object> parsed;

            // Both branches parse against typeof(T), so enum and non-enum targets go through the
            // same Parse call.
            if (nullable is Enum)
            {
                // keep the type of the enum value to convert it later
                var enumType = typeof(T);

                // parse the xml, using the enum type
                parsed = xml.Parse(enumType);
            }
            else
            {
                // parse the xml as normal, as T where it can be converted to T
                parsed = xml.Parse(typeof(T));
            }

            // A parsed null (for example the "Null" element written by ToXml) becomes an empty
            // nullable rather than a default T.
            if (parsed.Value == null)
                return null;

            // Convert.ChangeType turns the parsed object into T and throws if the value is not
            // convertible.
            return (T)Convert.ChangeType(parsed.Value, typeof(T));
        }

        #endregion

        #region Vector2

        /// <summary>
        /// Writes the two components as "x" and "y" attributes of a "Vector2" element; the other
        /// vector writers follow the same layout with more attributes.
        /// </summary>
        public static XElement ToXml(this Microsoft.Xna.Framework.Vector2 vector, string name = null)
        {
            var ele = new XElement("Vector2",
                new XAttribute("x", vector.X),
                new XAttribute("y", vector.Y));

            XmlHelper.AddNameTo(ele, name);

            return ele;
        }

        /// <summary>
        /// Returns null unless both attributes exist, so a partly filled element never yields a
        /// half-default vector.
        /// </summary>
        public static Microsoft.Xna.Framework.Vector2? ToVector2(this XElement ele)
        {
            if (ele.Attribute("x") != null && ele.Attribute("y") != null)
            {
                // AttributeToFloat returns a nullable, so the later .Value calls throw
                // InvalidOperationException if it yields no value for a present attribute.
                var x = ele.AttributeToFloat("x");
                var y = ele.AttributeToFloat("y");

                return new Microsoft.Xna.Framework.Vector2(x.Value, y.Value);
            }
            else return null;
        }

        /// <summary>
        /// Falls back to defaultValue only when ToVector2 returns null, that is when an attribute
        /// is missing.
        /// </summary>
        public static Microsoft.Xna.Framework.Vector2 ToVector2(this XElement ele, Microsoft.Xna.Framework.Vector2 defaultValue)
        {
            var val = ele.ToVector2();
            return (val.HasValue ? val.Value : defaultValue);
        }

        /// <summary>
        /// The ref form lets a caller pre-set a default in the variable; it is overwritten only on
        /// a successful read.
        /// </summary>
        public static void ToVector2(this XElement ele, ref Microsoft.Xna.Framework.Vector2 value)
        {
            var val = ele.ToVector2();
            if (val.HasValue)
                value = val.Value;
        }

        /// <summary>
        /// The receiver acts as the default, so for example new Vector2(1,
        /// 2).FromXml(elementWithoutY) returns (1, 2).
        /// </summary>
        public static Microsoft.Xna.Framework.Vector2 FromXml(this Microsoft.Xna.Framework.Vector2 v, XElement ele)
        {
            return ele.ToVector2(v);
        }

        #endregion

        #region Vector3

        public static XElement ToXml(this Microsoft.Xna.Framework.Vector3 vector, string name = null)
        {
            var ele = new XElement("Vector3",
                new XAttribute("x", vector.X),
                new XAttribute("y", vector.Y),
                new XAttribute("z", vector.Z));

            XmlHelper.AddNameTo(ele, name);

            return ele;
        }

        /// <summary>
        /// All three of "x", "y" and "z" must be present; otherwise null, as with Vector2.
        /// </summary>
        public static Microsoft.Xna.Framework.Vector3? ToVector3(this XElement ele)
        {
            if (ele.Attribute("x") != null && ele.Attribute("y") != null && ele.Attribute("z") != null)
            {
                var x = ele.AttributeToFloat("x");
                var y = ele.AttributeToFloat("y");
                var z = ele.AttributeToFloat("z");

                return new Microsoft.Xna.Framework.Vector3(x.Value, y.Value, z.Value);
            }
            else return null;
        }

        public static Microsoft.Xna.Framework.Vector3 ToVector3(this XElement ele, Microsoft.Xna.Framework.Vector3 defaultValue)
        {
            var val = ele.ToVector3();
            return (val.HasValue ? val.Value : defaultValue);
        }

        public static void ToVector3(this XElement ele, ref Microsoft.Xna.Framework.Vector3 value)
        {
            var val = ele.ToVector3();
            if (val.HasValue)
                value = val.Value;
        }

        public static Microsoft.Xna.Framework.Vector3 FromXml(this Microsoft.Xna.Framework.Vector3 v, XElement ele)
        {
            return ele.ToVector3(v);
        }

        #endregion

        #region Vector4

        public static XElement ToXml(this Microsoft.Xna.Framework.Vector4 vector, string name = null)
        {
            var ele = new XElement("Vector4",
                new XAttribute("x", vector.X),
                new XAttribute("y", vector.Y),
                new XAttribute("z", vector.Z),
                new XAttribute("w", vector.W));

            XmlHelper.AddNameTo(ele, name);

            return ele;
        }

        /// <summary>
        /// Requires all four attributes; a missing "w" makes the whole read return null.
        /// </summary>
        public static Microsoft.Xna.Framework.Vector4? ToVector4(this XElement ele)
        {
            if (ele.Attribute("x") != null && ele.Attribute("y") != null &&
                ele.Attribute("z") != null && ele.Attribute("w") != null)
            {
                var x = ele.AttributeToFloat("x");
                var y = ele.AttributeToFloat("y");
                var z = ele.AttributeToFloat("z");
                var w = ele.AttributeToFloat("w");

                return new Microsoft.Xna.Framework.Vector4(x.Value, y.Value, z.Value, w.Value);
            }
            else return null;
        }

        public static Microsoft.Xna.Framework.Vector4 ToVector4(this XElement ele, Microsoft.Xna.Framework.Vector4 defaultValue)
        {
            var val = ele.ToVector4();
            return (val.HasValue ? val.Value : defaultValue);
        }

        public static void ToVector4(this XElement ele, ref Microsoft.Xna.Framework.Vector4 value)
        {
            var val = ele.ToVector4();
            if (val.HasValue)
                value = val.Value;
        }

        public static Microsoft.Xna.Framework.Vector4 FromXml(this Microsoft.Xna.Framework.Vector4 v, XElement ele)
        {
            return ele.ToVector4(v);
        }

        #endregion

        #region Color

        /// <summary>
        /// Writes the four byte channels; the System.Drawing overload below produces an identical
        /// element, so either colour type can read what the other wrote.
        /// </summary>
        public static XElement ToXml(this Microsoft.Xna.Framework.Color col, string name = null)
        {
            var ele = new XElement("Color",
                new XAttribute("r", col.R),
                new XAttribute("g", col.G),
                new XAttribute("b", col.B),
                new XAttribute("a", col.A));

            XmlHelper.AddNameTo(ele, name);

            return ele;
        }

        public static XElement ToXml(this System.Drawing.Color col, string name = null)
        {
            var ele = new XElement("Color",
                new XAttribute("r", col.R),
                new XAttribute("g", col.G),
                new XAttribute("b", col.B),
                new XAttribute("a", col.A));

            XmlHelper.AddNameTo(ele, name);

            return ele;
        }

        /// <summary>
        /// Channels are read as ints and narrowed to bytes, so out-of-range text wraps in the
        /// default unchecked context: r="300" becomes 44.
        /// </summary>
        public static Colour? ToColor(this XElement ele)
        {
            if (ele.Attribute("r") != null && ele.Attribute("g") != null &&
                ele.Attribute("b") != null && ele.Attribute("a") != null)
            {
                var r = ele.AttributeToInt("r");
                var g = ele.AttributeToInt("g");
                var b = ele.AttributeToInt("b");
                var a = ele.AttributeToInt("a");

                return new Colour((byte)r.Value, (byte)g.Value, (byte)b.Value, (byte)a.Value);
            }
            else return null;
        }

        /// <summary>
        /// Both default-value overloads convert their fallback to Colour, so XNA and System.Drawing
        /// callers share one reading path.
        /// </summary>
        public static Colour ToColor(this XElement ele, Microsoft.Xna.Framework.Color defaultValue)
        {
            var val = ele.ToColor();
            return (val.HasValue ? val.Value : (Colour)defaultValue);
        }

        public static Colour ToColor(this XElement ele, System.Drawing.Color defaultValue)
        {
            var val = ele.ToColor();
            return (val.HasValue ? val.Value : (Colour)defaultValue);
        }

        /// <summary>
        /// Converts the Colour back to the XNA type only when a value was read; otherwise the
        /// variable keeps its previous colour.
        /// </summary>
        public static void ToColor(this XElement ele, ref Microsoft.Xna.Framework.Color value)
        {
            var val = ele.ToColor();
            if (val.HasValue)
                value = (Microsoft.Xna.Framework.Color)val.Value;
        }

        public static void ToColor(this XElement ele, ref System.Drawing.Color value)
        {
            var val = ele.ToColor();
            if (val.HasValue)
                value = (System.Drawing.Color)val.Value;
        }

        /// <summary>
        /// Despite its name this is the XNA counterpart of FromXml: the receiver is the fallback,
        /// and the Colour result is converted back to the XNA type.
        /// </summary>
        public static Microsoft.Xna.Framework.Color ToColor(this Microsoft.Xna.Framework.Color c, XElement ele)
        {
            return (Microsoft.Xna.Framework.Color)ele.ToColor(c);
        }

        /// <summary>
        /// Returns col unchanged when any channel attribute is missing.
        /// </summary>
        public static System.Drawing.Color FromXml(this System.Drawing.Color col, XElement ele)
        {
            return (System.Drawing.Color)ele.ToColor(col);
        }

        #endregion

        #region Rectangle

        /// <summary>
        /// Stores X and Y as "left" and "top", so readers must use those names, not "x" and "y".
        /// </summary>
        public static XElement ToXml(this Microsoft.Xna.Framework.Rectangle rect, string name = null)
        {
            var ele = new XElement("Rectangle",
                new XAttribute("left", rect.X),
                new XAttribute("top", rect.Y),
                new XAttribute("width", rect.Width),
                new XAttribute("height", rect.Height));

            XmlHelper.AddNameTo(ele, name);

            return ele;
        }

        public static XElement ToXml(this System.Drawing.Rectangle rect, string name = null)
        {
            var ele = new XElement("Rectangle",
                new XAttribute("left", rect.X),
                new XAttribute("top", rect.Y),
                new XAttribute("width", rect.Width),
                new XAttribute("height", rect.Height));

            XmlHelper.AddNameTo(ele, name);

            return ele;
        }

        /// <summary>
        /// Reads all four values as ints into the shared Rect type; null when any of the four
        /// attributes is absent.
        /// </summary>
        public static Rect? ToRectangle(this XElement ele)
        {
            if (ele.Attribute("left") != null && ele.Attribute("top") != null &&
                ele.Attribute("width") != null && ele.Attribute("height") != null)
            {
                var x = ele.AttributeToInt("left");
                var y = ele.AttributeToInt("top");
                var w = ele.AttributeToInt("width");
                var h = ele.AttributeToInt("height");

                return new Rect(x.Value, y.Value, w.Value, h.Value);
            }
            else return null;
        }

        /// <summary>
        /// The fallback rectangle is converted to Rect so both rectangle families return the same
        /// type.
        /// </summary>
        public static Rect ToRectangle(this XElement ele, Microsoft.Xna.Framework.Rectangle defaultValue)
        {
            var val = ele.ToRectangle();
            return (val.HasValue ? val.Value : (Rect)defaultValue);
        }

        public static Rect ToRectangle(this XElement ele, System.Drawing.Rectangle defaultValue)
        {
            var val = ele.ToRectangle();
            return (val.HasValue ? val.Value : (Rect)defaultValue);
        }

        public static void ToRectangle(this XElement ele, ref Microsoft.Xna.Framework.Rectangle value)
        {
            var val = ele.ToRectangle();
            if (val.HasValue)
                value = (Microsoft.Xna.Framework.Rectangle)val.Value;
        }

        public static void ToRectangle(this XElement ele, ref System.Drawing.Rectangle value)
        {
            var val = ele.ToRectangle();
            if (val.HasValue)
                value = (System.Drawing.Rectangle)val.Value;
        }

        /// <summary>
        /// The receiver is the fallback and the Rect result is converted back to the XNA rectangle.
        /// </summary>
        public static Microsoft.Xna.Framework.Rectangle FromXml(this Microsoft.Xna.Framework.Rectangle rect, XElement ele)
        {
            return (Microsoft.Xna.Framework.Rectangle)ele.ToRectangle(rect);
        }

        public static System.Drawing.Rectangle FromXml(this System.Drawing.Rectangle rect, XElement ele)
        {
            return (System.Drawing.Rectangle)ele.ToRectangle(rect);
        }

        #endregion

        #region Point

        /// <summary>
        /// Writes "x" and "y" as integers; the element is named "Point" for both XNA and
        /// System.Drawing points.
        /// </summary>
        public static XElement ToXml(this Microsoft.Xna.Framework.Point point, string name = null)
        {
            var ele = new XElement("Point",
                new XAttribute("x", point.X),
                new XAttribute("y", point.Y));

            XmlHelper.AddNameTo(ele, name);

            return ele;
        }

        public static XElement ToXml(this System.Drawing.Point point, string name = null)
        {
            var ele = new XElement("Point",
                new XAttribute("x", point.X),
                new XAttribute("y", point.Y));

            XmlHelper.AddNameTo(ele, name);

            return ele;
        }

        /// <summary>
        /// Integer reading of "x" and "y" into Pnt, null when either attribute is missing.
        /// </summary>
        public static Pnt? ToPoint(this XElement ele)
        {
            if (ele.Attribute("x") != null && ele.Attribute("y") != null)
            {
                var x = ele.AttributeToInt("x");
                var y = ele.AttributeToInt("y");

                return new Pnt(x.Value, y.Value);
            }
            else return null;
        }

        /// <summary>
        /// The fallback point is converted to Pnt so both point types share this return type.
        /// </summary>
        public static Pnt ToPoint(this XElement ele, Microsoft.Xna.Framework.Point defaultValue)
        {
            var val = ele.ToPoint();
            return (val.HasValue ? val.Value : (Pnt)defaultValue);
        }

        public static Pnt ToPoint(this XElement ele, System.Drawing.Point defaultValue)
        {
            var val = ele.ToPoint();
            return (val.HasValue ? val.Value : (Pnt)defaultValue);
        }

        public static void ToPoint(this XElement ele, ref Microsoft.Xna.Framework.Point value)
        {
            var val = ele.ToPoint();
            if (val.HasValue)
                value = (Microsoft.Xna.Framework.Point)val.Value;
        }

        public static void ToPoint(this XElement ele, ref System.Drawing.Point value)
        {
            var val = ele.ToPoint();
            if (val.HasValue)
                value = (System.Drawing.Point)val.Value;
        }

        /// <summary>
        /// The receiver is returned, converted back from Pnt, when the element lacks coordinates.
        /// </summary>
        public static Microsoft.Xna.Framework.Point FromXml(this Microsoft.Xna.Framework.Point point, XElement ele)
        {
            return (Microsoft.Xna.Framework.Point)ele.ToPoint(point);
        }

        public static System.Drawing.Point FromXml(this System.Drawing.Point point, XElement ele)
        {
            return (System.Drawing.Point)ele.ToPoint(point);
        }

        #endregion

        #region DateTime

        /// <summary>
        /// Stores the instant as UTC round-trip text plus the original Kind, so ToDateTime can
        /// restore the kind on reading.
        /// </summary>
        public static XElement ToXml(this System.DateTime date, string name = null, bool allowUnspecified = false)
        {
            // Unspecified values are refused by default because ToUniversalTime treats them as
            // local time, which shifts the stored instant by the machine's offset.
            if (!allowUnspecified && date.Kind == DateTimeKind.Unspecified)
                throw new SerializationException("Could not serialize DateTime value to Xml: serializing DateTime values with a Kind of DateTimeKind.Unspecified is unwise. If you wish to serialize this type of value set the allowUnspecified argument to true.");

            var ele = new XElement("DateTime");
            // The "o" format of a UTC value ends in "Z", for example 2000-01-01T12:00:00.0000000Z,
            // which ToDateTime also uses to guess the kind when the attribute is missing.
            ele.Add(date.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture));
            // The kind recorded is the caller's original Kind, not Utc, even though the text is
            // always UTC.
            ele.Add(new XAttribute("kind", date.Kind.ToStringInvariant()));
            XmlHelper.AddNameTo(ele, name);

            return ele;
        }

        /// <summary>
        /// Parses the element text and then forces the result to the recorded kind, converting
        /// between local and UTC where needed; returns null for empty or unparsable text.
        /// </summary>
        public static DateTime? ToDateTime(this XElement ele)
        {
            DateTime time;

            // With DateTimeStyles.None, text carrying a "Z" or offset is parsed into local time
            // with Kind Local, so values written by ToXml arrive as Local here.
            if (!string.IsNullOrEmpty(ele.Value) &&
                DateTime.TryParse(ele.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                DateTimeKind timeKind;
                var kindStr = ele.Attribute("kind");

                // Without a usable kind attribute the kind is guessed from the text: a trailing
                // "z" means Utc; 27 characters is the length of an "o" string with no offset
                // (yyyy-MM-ddTHH:mm:ss.fffffff), meaning Unspecified; anything else, such as one
                // ending in "+02:00", is taken as Local.
                if (kindStr == null || string.IsNullOrEmpty(kindStr.Value) ||
                    !Enum.TryParse<DateTimeKind>(kindStr.Value, out timeKind))
                {
                    // try to guess from the output string
                    if (ele.Value.ToLowerInvariant().EndsWith("z"))
                        timeKind = DateTimeKind.Utc;
                    else if (ele.Value.Trim().Length == 27)
                        timeKind = DateTimeKind.Unspecified;
                    else
                        timeKind = DateTimeKind.Local;
                }

                // Each branch makes the returned Kind equal timeKind: matching kinds are returned
                // as is, Unspecified values are relabelled, and the other kind is converted.
                if (timeKind == DateTimeKind.Local)
                {
                    if (time.Kind == DateTimeKind.Local)
                        return time;
                    else if (time.Kind == DateTimeKind.Unspecified)
                        return DateTime.SpecifyKind(time, DateTimeKind.Local);
                    else if (time.Kind == DateTimeKind.Utc)
                        return time.ToLocalTime();
                }
                else if (timeKind == DateTimeKind.Utc)
                {
                    // A Local parse result is converted back to UTC, restoring the instant ToXml
                    // wrote for a Utc value.
                    if (time.Kind == DateTimeKind.Local)
                        return time.ToUniversalTime();
                    else if (time.Kind == DateTimeKind.Unspecified)
                        return DateTime.SpecifyKind(time, DateTimeKind.Utc);
                    else if (time.Kind == DateTimeKind.Utc)
                        return time;
                }
                else return DateTime.SpecifyKind(time, DateTimeKind.Unspecified);
            }

            // Reached only when the text is empty or does not parse as a DateTime.
            return null;
        }

        /// <summary>
        /// The fallback applies only when ToDateTime returns null; a parsed value is never
        /// replaced.
        /// </summary>
        public static DateTime ToDateTime(this XElement ele, DateTime defaultValue)
        {
            var time = ele.ToDateTime();
            return (time.HasValue ? time.Value : defaultValue);
        }

        public static void ToDateTime(this XElement ele, ref DateTime value)
        {
            var time = ele.ToDateTime();
            if (time.HasValue)
                value = time.Value;
        }

        public static DateTime FromXml(this DateTime date, XElement ele)
        {
            return ele.ToDateTime(date);
        }

        #endregion

        #region TimeSpan

        /// <summary>
        /// A null format gives TimeSpan's constant "c" form, for example 1.02:03:04.5000000,
        /// written invariantly so the reader below can parse it.
        /// </summary>
        public static XElement ToXml(this TimeSpan time, string name = null)
        {
            var ele = new XElement("TimeSpan",
                new XAttribute("duration", time.ToString(null, CultureInfo.InvariantCulture)));
            XmlHelper.AddNameTo(ele, name);

            return ele;
        }

        /// <summary>
        /// Null when the "duration" attribute is absent or its text does not parse invariantly as a
        /// TimeSpan.
        /// </summary>
        public static TimeSpan? ToTimeSpan(this XElement ele)
        {
            TimeSpan time;

            if (ele.Attribute("duration") != null &&
                TimeSpan.TryParse(ele.AttributeToString("duration"), CultureInfo.InvariantCulture, out time))
                return time;
            else return null;
        }

        public static TimeSpan ToTimeSpan(this XElement ele, TimeSpan defaultValue)
        {
            var span = ele.ToTimeSpan();
            return (span.HasValue ? span.Value : defaultValue);
        }

        public static void ToTimeSpan(this XElement ele, ref TimeSpan value)
        {
            var span = ele.ToTimeSpan();
            if (span.HasValue)
                value = span.Value;
        }

        public static TimeSpan FromXml(this TimeSpan span, XElement ele)
        {
            return ele.ToTimeSpan(span);
        }

        #endregion

        #region Guid

        /// <summary>
        /// A null format gives Guid's default hyphenated "D" form inside an "id" attribute.
        /// </summary>
        public static XElement ToXml(this Guid guid, string name = null)
        {
            var ele = new XElement("Guid",
                new XAttribute("id", guid.ToString(null, CultureInfo.InvariantCulture)));
            XmlHelper.AddNameTo(ele, name);

            return ele;
        }

        /// <summary>
        /// Unlike the other readers, a present but malformed "id" is not turned into null: the Guid
        /// constructor throws FormatException.
        /// </summary>
        public static Guid? ToGuid(this XElement ele)
        {
            if (ele.Attribute("id") != null)
                return new Guid(ele.AttributeToString("id"));
            else return null;
        }

        public static Guid ToGuid(this XElement ele, Guid defaultValue)
        {
            var id = ele.ToGuid();
            return (id.HasValue ? id.Value : defaultValue);
        }

        public static void ToGuid(this XElement ele, ref Guid value)
        {
            var id = ele.ToGuid();
            if (id.HasValue)
                value = id.Value;
        }

        /// <summary>
        /// The receiver is returned when the element has no "id" attribute.
        /// </summary>
        public static Guid FromXml(this Guid guid, XElement ele)
        {
            return ele.ToGuid(guid);
        }

        #endregion
    }
}
