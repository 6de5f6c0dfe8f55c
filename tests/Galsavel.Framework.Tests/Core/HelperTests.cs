/*
 * Exercises the small helpers. It wraps numbers into a range, sets and clears bit flags in bytes
 * and uints, and reads the Mersenne Twister's first output. It also reads property values and
 * attributes through reflection and creates an instance from an assembly-qualified type name plus
 * constructor arguments.
 */
using System;
using System.Collections.Generic;
using Galsavel.Framework.BitOps;
using Galsavel.Framework.Random;
using Galsavel.Framework.Reflection;
using Xunit;

namespace Galsavel.Framework.Tests.Core
{
    public class HelperTests
    {
        // F13
        [Fact]
        public void CalcBitsRandomAndPropertiesWork()
        {
            // Wrap(-1, 5) gives 4, so a value below the range wraps to its top. In the same way, π
            // + 1 wraps into −π..π as −π + 1.
            Assert.Equal(4, Calc.Wrap(-1, 5));
            Assert.Equal(-Math.PI + 1, Calc.Wrap(Math.PI + 1, -Math.PI, Math.PI), 9);

            // Setting 0x30 on 0x0F gives 0x3F, and unsetting 0x03 then leaves 0x3C.
            byte flags = 0x0F;
            BitMask.Set(ref flags, 0x30, true);
            BitMask.Unset(ref flags, 0x03);
            Assert.Equal(0x3C, flags);
            Assert.True(Flags.IsSet(flags, (byte)0x30));
            uint style = 1;
            BitMask.Set(ref style, 4u);
            BitMask.Unset(ref style, 1u);
            Assert.Equal(4u, style);

            // Next equals the reference 32-bit value shifted right by one bit, which keeps the
            // result a non-negative int.
            Assert.Equal((int)(3499211612u >> 1), new MersenneTwister(5489).Next());

            // Values come back as strings keyed by property name, so Version's Minor reads "2".
            // FullName is the type's full name.
            var props = new PropertyValues(new Version(1, 2));
            Assert.Equal("System.Version", props.FullName);
            Assert.Contains(new KeyValuePair<string, string>("Minor", "2"), props);

            // Asking for typeof(Attribute) finds the derived DescriptionAttribute on both the
            // class and its field.
            Assert.IsType<System.ComponentModel.DescriptionAttribute>(typeof(Described).GetCustomAttribute(typeof(Attribute)));
            Assert.IsType<System.ComponentModel.DescriptionAttribute>(typeof(Described).GetField("Field").GetCustomAttribute(typeof(Attribute)));
            // CreateInstance passes "1.2" to a constructor of the type named by the
            // assembly-qualified name.
            var version = typeof(Galsavel.Framework.Networking.VersionInfo).GetAssemblyQualifiedName();
            Assert.Equal(new Galsavel.Framework.Networking.VersionInfo("1.2"), TypeHelper.CreateInstance(version, "1.2"));
        }

        [System.ComponentModel.Description("type")]
        class Described
        {
            [System.ComponentModel.Description("field")]
            public int Field;
        }
    }
}
