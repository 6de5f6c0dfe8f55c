// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.PresentationParameters.

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Holds four settings; XNA's also holds formats, multisampling and the window handle.
    /// </summary>
    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }

        public int BackBufferHeight { get; set; }

        public bool IsFullScreen { get; set; }

        public PresentInterval PresentationInterval { get; set; }

        public PresentationParameters Clone()
        {
            return (PresentationParameters)MemberwiseClone();
        }
    }
}
