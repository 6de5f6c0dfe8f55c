/*
 * Loads a map of item ids to names from names.json on first use, then answers case-insensitive
 * substring searches and lookups in either direction.
 */
using Galsavel.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JaldaNor
{
	public static class ItemIDs
	{
		private static Dictionary<int, string> names;

		#region Constructor

		static ItemIDs()
		{
			names = JsonConvert.DeserializeObject<Dictionary<int, string>>(File.ReadAllText("names.json"));
		}

		#endregion

		public static IEnumerable<string> FindNames(string partial)
		{
			return names.Values.Where(n => n.ToLowerInvariant().Contains(partial.ToLowerInvariant()));
		}

		/// <summary>
		/// Returns 0 when no name matches, and the first match found when names repeat.
		/// </summary>
		public static int GetID(string name, bool caseSensitive = false)
		{
			if(caseSensitive)
				return names.Where(kvp => kvp.Value == name).Select(kvp => kvp.Key).FirstOrDefault();
			else
				return names.Where(kvp => kvp.Value.ToLowerInvariant() == name.ToLowerInvariant()).Select(kvp => kvp.Key).FirstOrDefault();
		}

		public static string GetName(int id)
		{
			// An unknown id throws KeyNotFoundException.
			return names[id];
		}
	}
}
