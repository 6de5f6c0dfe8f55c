using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Galsavel.Framework.BitOps;
using Galsavel.Framework.Collections;
using Galsavel.Framework.Integration;
using Galsavel.Framework.Random;
using Galsavel.Framework.Reflection;
using Galsavel.Framework.Threading;
using Xunit;

namespace Galsavel.Framework.Tests.Core
{
    public class HelperTests
    {
        // F13
        [Fact]
        public void CalcBitsAndExtensionsWork()
        {
            Assert.Equal(4, Calc.Wrap(-1, 5));
            Assert.Equal(3, 3.4.Round());
            Assert.Equal(1, 1.5f.Floor());
            Assert.Equal(10, 12.Clamp(0, 10));
            Assert.Equal(-Math.PI + 1, (Math.PI + 1).Wrap(-Math.PI, Math.PI), 9);

            byte flags = 0x0F;
            BitMask.Set(ref flags, 0x30, true);
            BitMask.Unset(ref flags, 0x03);
            Assert.Equal(0x3C, flags);
            Assert.True(Flags.IsSet(flags, (byte)0x30));
            uint style = 1;
            BitMask.Set(ref style, 4u);
            BitMask.Unset(ref style, 1u);
            Assert.Equal(4u, style);

            Assert.Equal(SeedGenerator.GetSeed(7, 2), SeedGenerator.GetSeed(7, 2));
            Assert.Equal(new MersenneTwister(5489).Next(), new MersenneTwister(5489).Next());
            Assert.Equal((int)(3499211612u >> 1), new MersenneTwister(5489).Next());

            Assert.IsType<List<int>>(TypeHelper.CreateInstance("mscorlib:System.Collections.Generic.List`1[[System.Int32, mscorlib]]"));
            var lk = new Lock();
            Assert.Equal(5, lk.Locked(() => 5));

            Colour c = System.Drawing.Color.FromArgb(4, 1, 2, 3);
            Assert.Equal(new Microsoft.Xna.Framework.Color(1, 2, 3, 4), (Microsoft.Xna.Framework.Color)c);
            Assert.Equal(new System.Drawing.Point(7, 8), (System.Drawing.Point)(Pnt)new Microsoft.Xna.Framework.Point(7, 8));
            System.Drawing.Rectangle fitted;
            Assert.True(new System.Drawing.Rectangle(50, 50, 4, 4).TryFit(new System.Drawing.Rectangle(1, 1, 5, 5), out fitted));
            Assert.Equal(new System.Drawing.Point(1, 1), fitted.Location);
            Assert.Equal("1.5", 1.5.ToStringInvariant());

            Assert.True(StringExtensions.IsNullOrEmpty(null));
            Assert.Equal("héllo", "héllo".ToBase64().FromBase64());
            Assert.Equal("GIF89a", "GIF89a".ToByteArray().ToText());
            Assert.Equal("AQID", new byte[] { 1, 2, 3 }.ToBase64());
            Assert.True("a\u0001".HasInvalidXmlCharacters());
            Assert.False("a\U0001F600".HasInvalidXmlCharacters());
            Assert.Equal(new[] { 3, 2, 1 }, new List<int> { 1, 2, 3 }.Reversed().ToArray());
            Assert.Equal(5, new XElement("a", new XAttribute("x", "5")).AttributeToInt("x"));
            Assert.Null(new XElement("a", new XAttribute("x", "y")).AttributeToFloat("x"));
            Assert.Null(new XElement("a").AttributeToString("x"));
            Assert.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), Galsavel.Framework.IO.PathHelper.GetExecutableDirectory());

            var props = new PropertyValues(new Version(1, 2));
            Assert.Equal("System.Version", props.FullName);
            Assert.Contains(new KeyValuePair<string, string>("Minor", "2"), props);
        }

        [Fact]
        public void NumberOnlyKeyPressAllowsDigitsAndControlKeys()
        {
            Assert.True('5'.IsNumberOnlyKeyPress("12", 2, false, false, 0));
            Assert.True('\b'.IsNumberOnlyKeyPress("12", 2, false, false, 0));
            Assert.False('a'.IsNumberOnlyKeyPress("12", 1, false, false, 0));
            Assert.False('-'.IsNumberOnlyKeyPress("12", 0, false, false, 0));
            Assert.True('-'.IsNumberOnlyKeyPress("12", 0, false, true, 0));
            Assert.True('.'.IsNumberOnlyKeyPress("12", 1, true, false, 1));
            Assert.False('.'.IsNumberOnlyKeyPress("1.2", 0, true, false, 0));
        }
    }
}
