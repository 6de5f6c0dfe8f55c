// Stands in for XNA 4.0's Microsoft.Xna.Framework.Graphics.PresentationParameters.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class PresentationParameters
    {
        public PresentationParameters()
        {
            BackBufferFormat = SurfaceFormat.Color;
            DepthStencilFormat = DepthFormat.None;
            PresentationInterval = PresentInterval.Default;
        }

        public int BackBufferWidth { get; set; }

        public int BackBufferHeight { get; set; }

        public SurfaceFormat BackBufferFormat { get; set; }

        public DepthFormat DepthStencilFormat { get; set; }

        public bool IsFullScreen { get; set; }

        public PresentInterval PresentationInterval { get; set; }

        public IntPtr DeviceWindowHandle { get; set; }

        public PresentationParameters Clone()
        {
            return (PresentationParameters)MemberwiseClone();
        }
    }
}
