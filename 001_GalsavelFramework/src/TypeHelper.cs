using System;
using System.Collections.Generic;

namespace Galsavel.Framework {
	public static class TypeHelper {
		static Dictionary<string, Type> cachedTypes;

		static TypeHelper() {
			if ( cachedTypes == null ) {
				cachedTypes = new Dictionary<string, Type>();
			}
		}

		public static object CreateInstance(string assemblyQualifiedName, params object[] args) {
			Type t;

			if ( cachedTypes.ContainsKey(assemblyQualifiedName) ) {
				t = cachedTypes[assemblyQualifiedName];
			} else {
				// The key has the form "assembly:type". A key without a colon makes spl[1] throw
				// IndexOutOfRangeException.
				var spl = assemblyQualifiedName.Split(':');
				var assembly = spl[0];
				var name = spl[1];
				// The type is looked up without building an instance, so it needs no
				// parameterless constructor; it is then cached so later calls skip that step.
				t = System.Reflection.Assembly.Load(assembly).GetType(name, true);
				cachedTypes[assemblyQualifiedName] = t;
			}
			
			return Activator.CreateInstance(t, args);
		}
	}
}
