namespace Galsavel.Framework.Networking {
	/// <summary>
	/// A value of a network message that converts itself to and from bytes.
	/// </summary>
	public interface IMessageArgument {
		byte[] ToBinary();
		object FromBinary();
		object FromBinary(byte[] data, ref int startIndex);
		object Value { get; set; }
		byte[] Binary { get; set; }
		Endian Endian { get; set; }
	}
}
