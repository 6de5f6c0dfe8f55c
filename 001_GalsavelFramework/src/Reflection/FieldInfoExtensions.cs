using System.Reflection;
using System;

namespace Galsavel.Framework.Reflection
{
	public static class FieldInfoExtensions
	{
		/// <summary>
		/// Returns the first attribute on the field whose type is attributeType or a subclass of it,
		/// or null when none matches.
		/// </summary>
		public static Attribute GetCustomAttribute(this FieldInfo field, Type attributeType)
		{
			var attributes = field.GetCustomAttributes(false);
			foreach(Attribute attribute in attributes)
			{
				if(attributeType.IsAssignableFrom(attribute.GetType()))
					return attribute;
			}
			return null;
		}
	}
}
