/*
 * Writes go to a sibling "_new" file, and disposing the stream swaps it in for the target: the old
 * "_tmp" file is deleted, the target is renamed to "_tmp", "_new" is renamed to the target, and
 * "_tmp" is deleted. Outcomes land in the copied and failed flags, read through Failed and
 * Exception, instead of being thrown. The lock keeps two swaps from running at once. After a
 * failure, a later Dispose deletes the leftover "_new" file.
 */
using System;
using System.IO;
using Galsavel.Framework.Threading;

namespace Galsavel.Framework.IO {
	public class SafeSaveException : CustomException {
		public SafeSaveException(string message) : base(message) { }
		public SafeSaveException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class SafeSaveStream : FileStream {
		const int maxRetries = 10;
	
		string file;
		volatile bool copied = false;
		volatile bool failed = false;
		
		Lock disposeLock = new Lock();
		Exception exception;

		public static string GetSafePath(string file) {
			return Path.Combine(
				Path.GetDirectoryName(file),
				Path.GetFileNameWithoutExtension(file) + "_new" + Path.GetExtension(file)
			);
		}

		public static string GetTempPath(string file) {
			return Path.Combine(
				Path.GetDirectoryName(file),
				Path.GetFileNameWithoutExtension(file) + "_tmp" + Path.GetExtension(file)
			);
		}

		public SafeSaveStream(string file) : base(GetSafePath(file), FileMode.Create) {
			this.file = file;
		}

		protected override void Dispose(bool disposing) {
			// The base stream is closed first so every written byte is in the "_new" file before
			// it is renamed.
			base.Dispose(disposing);

			using ( disposeLock.Enter() ) {
				// On the finalizer path, with no swap done or failed, this throws instead of
				// touching any file.
				if ( !disposing && !this.copied && !this.failed ) {
					throw new SafeSaveException("Dispose was called with disposing: false, the copy operation did not fail but the file '" + file + "' was not copied.");
				}

				if ( !this.copied && !this.failed ) {
					try {
						var safe = GetSafePath(this.file);
						var temp = GetTempPath(this.file);
						int retries = 0;

						Exception deleteException = null;
						bool shouldRetry;
						// Makes up to maxRetries (10) delete attempts, sleeping 10 ms after each
						// IOException; if all ten fail, the last exception is kept and the swap
						// stops before the target is touched.
						do {
							shouldRetry = false;

							try {
								File.Delete(temp);
							} catch ( IOException ex ) {
								shouldRetry = true;
								retries++;
								System.Threading.Thread.Sleep(maxRetries);
								deleteException = ex;
							}
						} while ( shouldRetry && retries < maxRetries );

						if ( retries >= maxRetries ) {
							this.exception = deleteException;
							this.failed = true;
							return;
						}

						if ( File.Exists(file) ) {
							try {
								File.Move(file, temp);
							} catch ( IOException ex ) {
								// Is the source file in use, can't move?
								if ( File.Exists(file) ) {
									this.exception = ex;
									this.failed = true;
									return;
								}
							}
						}

						try {
							File.Move(safe, file);
						} catch {
							// The original goes back to its name, else the next save deletes it as
							// the "_tmp" copy.
							if ( File.Exists(temp) )
								File.Move(temp, file);
							throw;
						}

						// All done:
						try {
							File.Delete(temp);
						} catch {
							// Ignore
						}
						this.copied = true;
					} catch ( Exception e ) {
						this.failed = true;
						this.exception = e;
					}
				} else if ( !this.copied && this.failed ) {
					// Move didn't succeed, delete the _new file.
					try {
						File.Delete(GetSafePath(this.file));
					} catch {
						// Ignore
					}
				}
			}
		}

		public bool Failed {
			get { return this.failed; }
			set { this.failed = value; }
		}

		public Exception Exception {
			get { return exception; }
			set { exception = value; }
		}
	}
}
