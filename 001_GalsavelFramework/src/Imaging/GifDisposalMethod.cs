namespace Galsavel.Framework.Imaging
{
    /// <summary>
    /// The 3-bit disposal field of a GIF graphics control extension. DontCare is not part of the
    /// GIF specification: it means "keep the method that is already set".
    /// </summary>
    public enum GifDisposalMethod
    {
        NotSpecified = 0,
        DoNotDispose = 1,
        RestoreToBackground = 2,
        RestoreToPrevious = 3,
        DontCare = 0xFF
    }
}
