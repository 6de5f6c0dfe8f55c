namespace Galsavel.Framework.Imaging
{
    /// <summary>
    /// GIF versions; a member's name is the header text.
    /// </summary>
    public enum GifVersion
    {
        GIF87a,
        GIF89a
    }
}
