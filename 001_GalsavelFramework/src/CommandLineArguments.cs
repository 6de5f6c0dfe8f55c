/*
 * Splits a command line into arguments, keeping double-quoted text together as one token, and
 * drops the first token.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Galsavel.Framework
{
	public static class CommandLineArguments
	{
		public static List<string> Parse(string arguments = null)
		{
			if(arguments == null) arguments = Environment.CommandLine;
			var result = new List<string>();
			// The pattern also yields empty matches, hence the whitespace filter; e.g. prog "a b"
			// c gives prog, a b and c, then prog is removed.
			foreach(Match m in Regex.Matches(arguments, @"""[^""]*""|[\S]*"))
			{
				if(!String.IsNullOrWhiteSpace(m.Value))
				{
					var str = m.Value.Trim();
					if(str.StartsWith(@"""")) str = str.Substring(1);
					if(str.EndsWith(@"""")) str = str.Substring(0, str.Length - 1);
					result.Add(str);
				}
			}
			if(result.Count > 0) result.RemoveAt(0);
			return result;
		}
	}
}
