namespace Galsavel.Framework.Imaging
{
    /// <summary>
    /// GIF extension labels.
    /// </summary>
    public enum GifExtensionType : byte
    {
        PlainText = 0x01,
        Graphics = 0xF9,
        Comment = 0xFE,
        Application = 0xFF
    }
}
