namespace Galsavel.Framework
{
    /// <summary>
    /// Byte order of binary values; Little is the default.
    /// </summary>
    public enum Endian
    {
        Little,
        Big
    }
}
