/*
 * Covers SafeIO saving, which either replaces the target file or keeps it, and Dev log routing to
 * registered listeners. It also covers two collections: a fixed-size ring buffer enumerated newest
 * first and a lock-free first-in first-out queue. The file-based checks work under fresh random
 * temp names and delete them at the end.
 */
using System;
using System.IO;
using System.Linq;
using Galsavel.Framework.Collections;
using Galsavel.Framework.IO;
using Xunit;

namespace Galsavel.Framework.Tests.Core
{
    public class IOTests
    {
        // F5: safe saving replaces the file; a failing save keeps the old file and cleans up.
        [Fact]
        public void SafeSaveReplacesFileAndFailureKeepsOldOne()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "iotest" + Path.GetRandomFileName())).FullName;
            var file = Path.Combine(dir, "save.txt");
            File.WriteAllText(file, "old");

            // The writer gets the stream to fill; a normal return replaces the old content.
            var ok = SafeIO.SaveFile(s => { var b = new byte[] { (byte)'n', (byte)'e', (byte)'w' }; s.Write(b, 0, 3); }, file);
            Assert.False(ok.Failed);
            Assert.Equal("new", File.ReadAllText(file));

            // This writer throws after one byte. The result carries the exception, the target
            // still reads "new", and save.txt is the only file left in the folder, so no partial
            // file remains.
            var failed = SafeIO.SaveFile(s => { s.WriteByte(1); throw new InvalidOperationException("disk full"); }, file);
            Assert.True(failed.Failed);
            Assert.IsType<InvalidOperationException>(failed.Exception);
            Assert.Equal("new", File.ReadAllText(file));
            Assert.Equal(new[] { "save.txt" }, Directory.GetFiles(dir).Select(Path.GetFileName).ToArray());
            // A null writer gives a null result, not a failed one.
            Assert.Null(SafeIO.SaveFile(null, file));
            Directory.Delete(dir, true);
        }

        // F5: Dev reaches registered loggers; a file logger filters a repeated warning.
        [Fact]
        public void DevWritesToRegisteredLoggers()
        {
            var file = Path.Combine(Path.GetTempPath(), "log" + Path.GetRandomFileName());
            var fileLogger = new FileLogger(file);
            var buffer = new BufferLogger(2);
            int changes = 0;
            buffer.OnBufferChange += l => changes++;
            Dev.RegisterListener(fileLogger);
            Dev.RegisterListener(buffer);
            // Both warnings format to "low memory", and the file logger writes that line once. The
            // buffer raises a change on each of the three lines, and, holding two entries, it
            // keeps the last two with the newest first.
            Dev.WriteLine(LogType.Warning, "low {0}", "memory");
            Dev.WriteLine(LogType.Warning, "low memory");
            Dev.WriteLine(LogType.Error, "failed");
            // Once both listeners are unregistered, the last line reaches neither of them.
            Dev.UnregisterListener(fileLogger);
            Dev.UnregisterListener(buffer);
            Dev.WriteLine(LogType.Error, "not logged");
            fileLogger.Dispose();

            Assert.Equal(new[] { "Warning: low memory", "Error: failed" }, File.ReadAllLines(file));
            Assert.Equal(new[] { "Error: failed", "Warning: low memory" }, buffer.Buffer.ToArray());
            Assert.Equal(3, changes);
            File.Delete(file);
        }

        // F7
        [Fact]
        public void BufferWrapsAroundNewestFirstAndQueueKeepsOrder()
        {
            // With capacity 3, the fourth add overwrites "a". Enumeration gives d, c, b, and index
            // 2 holds the oldest entry kept.
            var buffer = new Buffer<string>(3);
            foreach (var s in new[] { "a", "b", "c", "d" })
                buffer.Add(s);
            var items = new System.Collections.Generic.List<string>();
            foreach (var s in buffer)
                items.Add(s);
            Assert.Equal(new[] { "d", "c", "b" }, items);
            Assert.Equal("b", buffer[2]);
            // Indexing an empty buffer throws even within its capacity.
            Assert.Throws<ArgumentOutOfRangeException>(() => new Buffer<string>(3)[0]);

            // The queue returns items in enqueue order and reports empty once it is drained.
            var queue = new LockFreeQueue<string>();
            queue.Enqueue("x");
            queue.Enqueue("y");
            Assert.Equal("x", queue.Dequeue());
            Assert.Equal("y", queue.Dequeue());
            Assert.True(queue.IsEmpty);
        }
    }
}
