/*
 * Checks the networking helpers. It splits a command line into arguments and compares a version
 * with one served over HTTP on the loopback address, including a checker given an address that
 * cannot be requested. It also parses VersionInfo and encodes message arguments in either byte
 * order, then reads several back in sequence from one buffer.
 */
using System;
using System.Net;
using System.Threading;
using Galsavel.Framework.Networking;
using Xunit;

namespace Galsavel.Framework.Tests.Core
{
    public class NetworkingTests
    {
        // F1
        [Fact]
        public void CommandLineSkipsProgramAndKeepsQuotedSpaces()
        {
            // The first token, the program name, is dropped, and the quotes around "a b" are
            // removed while its space is kept.
            Assert.Equal(new[] { "-noupdate", "a b", "c" }, CommandLineArguments.Parse("prog.exe -noupdate \"a b\" c"));
        }

        // F2: a caller checks its version against a version address served on this machine.
        [Fact]
        public void VersionCheckerComparesWithServedVersion()
        {
            var listener = new HttpListener();
            // Binding a TcpListener to port 0 gets a free port from the system; it is stopped so
            // that HttpListener can take the same port.
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(prefix);
            listener.Start();
            // The callback answers the single request with "1.2.10\n" without looking at the path,
            // and the newline does not appear in the parsed version.
            listener.BeginGetContext(r =>
            {
                var ctx = listener.EndGetContext(r);
                var body = System.Text.Encoding.ASCII.GetBytes("1.2.10\n");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }, null);

            VersionInfo current = null, retrieved = null;
            var done = new ManualResetEvent(false);
            var checker = new VersionChecker(new VersionInfo("1.2.9"), prefix + "version.aspx");
            // The comparison may finish after CompareVersions returns, so the handler signals an
            // event that is awaited for up to 10 s.
            checker.OnCompare += (s, c, r) => { current = c; retrieved = r; done.Set(); };
            checker.CompareVersions();

            Assert.True(done.WaitOne(10000));
            listener.Stop();
            Assert.Equal("1.2.10", retrieved.ToString());
            // 1.2.10 ranks above 1.2.9, so the parts compare as numbers; as strings, "10" would
            // sort before "9".
            Assert.True(retrieved > current);
            Assert.False(retrieved == VersionInfo.Zero);

            // An address that can't be requested leaves the checker free to compare again.
            var bad = new VersionChecker(new VersionInfo("1.0"), "not an address");
            // An unusable address does not throw. It sets Error to a UriFormatException, and a
            // second call also returns without throwing.
            bad.CompareVersions();
            Assert.IsType<UriFormatException>(bad.Error);
            bad.CompareVersions();
        }

        [Fact]
        public void VersionInfoIgnoresMissingPartsAndRefusesText()
        {
            // 1.0 equals 1.0.0, and non-numeric text throws FormatException.
            Assert.True(new VersionInfo("1.0") == new VersionInfo("1.0.0"));
            Assert.Throws<FormatException>(() => new VersionInfo("abc"));
        }

        // F3
        [Fact]
        public void MessageArgumentsRoundTripInBothByteOrders()
        {
            // Endian.Big writes 0x01020304 most significant byte first, while the default writes
            // the least significant byte first.
            var big = new MessageArgument<int>(0x01020304) { Endian = Endian.Big };
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, big.ToBinary());
            var little = new MessageArgument<int>(0x01020304);
            Assert.Equal(new byte[] { 4, 3, 2, 1 }, little.ToBinary());

            var bytes = new MessageArgument<byte[]>(new byte[] { 9, 8, 7 }) { Endian = Endian.Big };
            // A byte array is prefixed with its length as a four-byte integer, here 3 in
            // big-endian order.
            Assert.Equal(new byte[] { 0, 0, 0, 3, 9, 8, 7 }, bytes.ToBinary());

            // Arguments read one after another from one buffer.
            var data = new byte[0];
            // Each argument's bytes are appended to one buffer. FromBinary reads them back in the
            // same order, moving index past each value, so that index ends at the buffer's length.
            foreach (var arg in new IMessageArgument[] { new MessageArgument<string>("hé"), new MessageArgument<double>(2.5) { Endian = Endian.Big } })
            {
                var b = arg.ToBinary();
                var old = data.Length;
                Array.Resize(ref data, old + b.Length);
                b.CopyTo(data, old);
            }
            int index = 0;
            Assert.Equal("hé", new MessageArgument<string>().FromBinary(data, ref index));
            Assert.Equal(2.5, new MessageArgument<double> { Endian = Endian.Big }.FromBinary(data, ref index));
            Assert.Equal(data.Length, index);

            // ToBinary on a type with no encoding, here Version, throws NotImplementedException.
            Assert.Throws<NotImplementedException>(() => new MessageArgument<Version>(new Version()).ToBinary());
        }
    }
}
