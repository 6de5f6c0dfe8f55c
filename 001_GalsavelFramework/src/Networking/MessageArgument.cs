/*
 * Holds one typed message value with its byte encoding. ToBinary fills binary from value, and
 * FromBinary sets value either from binary or from a shared buffer whose cursor it advances, so
 * several arguments can be read one after another. Strings and byte arrays have their own
 * encodings; other types go through BinConverter with the Endian setting, and a failed conversion
 * throws NotImplementedException.
 */
using System;
using System.Text;

namespace Galsavel.Framework.Networking {
	public class MessageArgument<T> : IMessageArgument {
		public T value;
		public byte[] binary;
		private Endian endian;

		public MessageArgument() : this(default(T)) { }
		public MessageArgument(T val) {
			this.value = val;
		}

		#region IMessageArgument Members

		public virtual byte[] ToBinary() {
			// The runtime type is used when there is a value, and T otherwise, so a null string
			// still takes the string branch and encodes as the empty string.
			var type = value != null ? value.GetType() : typeof(T);

			if ( type.Equals(typeof(String)) ) {
				var str = value as String;
				if ( str == null ) {
					str = "";
				}
				binary = BinConverter.GetBytes(str);
			} else if ( value is byte[] ) {
				var val = value as byte[];
				// A byte array is written as a 4-byte length in the argument's endian followed by
				// the bytes: 3 bytes give a 7-byte buffer with the data from index 4.
				binary = new byte[val.Length + 4]; // prefix length
				BinConverter.WriteBytes(binary, 0, val.Length, this.endian);
				Buffer.BlockCopy(val, 0, binary, 4, val.Length);
			} else {
				binary = BinConverter.GetBytes<T>(value, endian);
			}
			
			if ( binary == null ) {
				throw new NotImplementedException("Cannot convert " + GetType().Name + " of type '" + type.Name + "' to binary.");
			}

			return binary;
		}

		public object FromBinary() {
			int start = 0;
			return FromBinary(binary, ref start);
		}
		
		/// <summary>
		/// Get the value of the argument.
		/// </summary>
		/// <param name="data">Underlying data</param>
		/// <param name="startIndex">Index to start at.</param>
		/// <returns>Value</returns>
		public virtual object FromBinary(byte[] data, ref int startIndex) {
			bool unimplemented = false;
			if ( typeof(T) == typeof(byte[]) ) {
				// array prefixed with length as:
				// (int32) length
				// (data)
				var len = BinConverter.ToInt32(data, startIndex, endian);
				startIndex += 4;
				// With 10 bytes of data and the prefix read at 0, startIndex is 4 and 6 bytes
				// remain, so a length of 7 throws before any copy.
				if ( len < 0 || len > data.Length - startIndex ) {
					throw new ArgumentException("Length prefix " + len + " does not fit the remaining " + (data.Length - startIndex) + " bytes of data.");
				}
				var arr = new byte[len];
				Buffer.BlockCopy(data, startIndex, arr, 0, len);
				startIndex += len;
				value = (T)(object)arr;
			} else {
				value = BinConverter.ToValue<T>(data, ref startIndex, ref unimplemented, endian);
			}

			if ( unimplemented ) {
				throw new NotImplementedException("Cannot convert " + this.GetType().Name + " value of type '" + typeof(T).Name + "' from binary.");
			}
			
			return value;
		}
		#endregion

		#region IMessageArgument Members

		public object Value {
			get { return value; }
			set { this.value = (T)value; }
		}

		public byte[] Binary {
			get { return this.binary; }
			set { this.binary = value; }
		}

		public Endian Endian {
			get { return endian; }
			set { endian = value; }
		}

		#endregion
	}
}
