/*
 * Bit flags for an item's upgrade and skin state; values can be combined with bitwise OR.
 */
using System;

namespace JaldaNor
{
	[Flags]
	public enum ItemType
	{
		Default = 0x00,
		FirstUpgrade = 0x40,
		SecondUpgrade = 0x60,
		Skinned = 0x80
	}
}
