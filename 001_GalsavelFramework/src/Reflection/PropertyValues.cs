using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Galsavel.Framework.Reflection
{
	/// <summary>
	/// An object's public readable properties as name and value text, read when the group is
	/// made; FullName is the object's type name.
	/// </summary>
	public class PropertyValues : IEnumerable<KeyValuePair<string, string>>
	{
		List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();

		public PropertyValues(object obj)
		{
			FullName = obj.GetType().FullName;

			foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!property.CanRead || property.GetIndexParameters().Length > 0)
					continue;

				object value = property.GetValue(obj, null);
				values.Add(new KeyValuePair<string, string>(property.Name, value == null ? "null" : value.ToStringInvariant()));
			}
		}

		public string FullName { get; private set; }

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
