/*
 * Stores each log line in a fixed-capacity Buffer instead of a stream and raises OnBufferChange
 * after every addition.
 */
using Galsavel.Framework.Collections;

namespace Galsavel.Framework.IO
{
    /// <summary>
    /// Logger that keeps the last lines in memory, newest first.
    /// </summary>
    public class BufferLogger : Logger
    {
        Buffer<string> buffer;

        public event BufferChangeHandler OnBufferChange;

        public BufferLogger(int capacity)
        {
            buffer = new Buffer<string>(capacity);
        }

        public override void WriteLine(string line)
        {
            // Adding under the buffer's SyncRoot lets readers lock the same object to read it.
            lock (buffer.SyncRoot)
                buffer.Add(line);

            // The event is raised outside the lock, after the line is stored.
            if (OnBufferChange != null)
                OnBufferChange(this);
        }

        public override void Dispose()
        {
        }

        public Buffer<string> Buffer
        {
            get { return buffer; }
        }
    }
}
