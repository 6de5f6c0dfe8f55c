/*
 * Constants for the GW2Spidy web API: base address, API version and response format.
 */
using System;

namespace JaldaNor
{
	public static class GW2SpidyAPI
	{
		public const string BaseUri = "http://www.gw2spidy.com/api/";
		public const string Version = "v0.9";
		public const string Format = "json";
	}
}
