/*
 * Seeds a MersenneTwister with baseSeed times the index, then shifts its first value right by the
 * index.
 */
using System;

namespace Galsavel.Framework.Random
{
	public static class SeedGenerator
	{
		public static int GetSeed(int baseSeed,  long sequenceIndex)
		{
			return new MersenneTwister(baseSeed*(int)sequenceIndex).
				Next()>>(int)sequenceIndex;
		}
	}
}
