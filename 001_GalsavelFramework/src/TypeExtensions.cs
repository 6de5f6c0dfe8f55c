/*
 * Reflection helpers that find attributes and generic interfaces, test nullability and build
 * assembly-qualified or readable type names.
 */
using System;
using System.Linq;

namespace Galsavel.Framework
{
    public static class TypeExtensions
    {
        public static Attribute GetCustomAttribute(this Type type, Type attributeType)
        {
            // Passing false means only attributes declared on this type are searched, not
            // inherited ones. The first match in returned order wins, and null comes back when
            // nothing matches.
            var attributes = type.GetCustomAttributes(false);

            foreach (Attribute attribute in attributes)
            {
                // A match means the attribute is of attributeType or a subclass of it.
                if (attributeType.IsAssignableFrom(attribute.GetType()))
                    return attribute;
            }

            return null;
        }

        public static bool ImplementsInterface(this Type type, Type interfaceType)
        {
            // Only generic definitions are compared, so interfaceType must be an open generic such
            // as typeof(IList<>); a non-generic interface never matches.
            return type.GetInterfaces().Any(t => t.IsGenericType && (t.GetGenericTypeDefinition() == interfaceType));
        }

        public static bool IsNullable(this Type t)
        {
            // Reference types are always true. A value type is true only when its default instance
            // boxes to null, which is the case for Nullable<T>.
            return (!t.IsValueType) || (Activator.CreateInstance(t) == null);
        }

        public static bool IsGenericNullable(this Type t)
        {
            return (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>));
        }

        public static string GetAssemblyQualifiedName(this Type t)
        {
            // The result is the assembly's short name, a colon and the full type name, with no
            // version or culture.
            return t.Assembly.GetName().Name + ":" + t.FullName;
        }

        public static string GetFriendlyName(this Type type)
        {
            if (type == typeof(int))
                return "int";
            else if (type == typeof(short))
                return "short";
            else if (type == typeof(byte))
                return "byte";
            else if (type == typeof(bool))
                return "bool";
            else if (type == typeof(long))
                return "long";
            else if (type == typeof(float))
                return "float";
            else if (type == typeof(double))
                return "double";
            else if (type == typeof(decimal))
                return "decimal";
            else if (type == typeof(string))
                return "string";
            else if (type.IsGenericType)
                return type.Name.Split('`')[0] + "<" + string.Join(", ", type.GetGenericArguments().Select(x => GetFriendlyName(x)).ToArray()) + ">";
            else
                return type.Name;
        }
    }
}
