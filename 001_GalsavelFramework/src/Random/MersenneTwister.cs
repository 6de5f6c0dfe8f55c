/*
 * Produces random numbers from a 624-word MT19937 state. The constructor fills the state from the
 * seed. NextUInt regenerates the whole state each time it has been used up, then tempers one word.
 * Sample and Next build System.Random's output from those 32 bits.
 */
using System;

namespace Galsavel.Framework.Random
{
	/// <summary>
	/// MT19937 pseudo-random generator as a System.Random.
	/// </summary>
	public class MersenneTwister : System.Random
	{
		const int N = 624;
		const int M = 397;

		uint[] mt = new uint[N];
		int index;

		public MersenneTwister()
			: this(Environment.TickCount)
		{
		}

		public MersenneTwister(int seed)
		{
			mt[0] = (uint)seed;
			// The loop leaves index at N, so the first NextUInt call regenerates the state before
			// reading from it.
			for (index = 1; index < N; index++)
				mt[index] = 1812433253u * (mt[index - 1] ^ (mt[index - 1] >> 30)) + (uint)index;
		}

		/// <summary>
		/// The next 32 random bits.
		/// </summary>
		uint NextUInt()
		{
			if (index >= N)
			{
				for (int i = 0; i < N; i++)
				{
					uint y = (mt[i] & 0x80000000u) | (mt[(i + 1) % N] & 0x7fffffffu);
					mt[i] = mt[(i + M) % N] ^ (y >> 1) ^ ((y & 1u) * 0x9908b0dfu);
				}
				index = 0;
			}

			uint x = mt[index++];
			x ^= x >> 11;
			x ^= (x << 7) & 0x9d2c5680u;
			x ^= (x << 15) & 0xefc60000u;
			x ^= x >> 18;

			return x;
		}

		protected override double Sample()
		{
			// Multiplying by 1/2^32 maps the 32 bits into [0, 1).
			return NextUInt() * (1.0 / 4294967296.0);
		}

		public override int Next()
		{
			// Shifting out the top bit keeps 31 bits, so the result is never negative.
			return (int)(NextUInt() >> 1);
		}
	}
}
