using System;

namespace MuPDF
{
    /// <summary>
    /// Hints to a device, with MuPDF's values.
    /// </summary>
    [Flags]
    public enum DeviceHints
    {
        /// <summary>
        /// Don't interpolate images.
        /// </summary>
        DontInterpolateImages = 1,
        /// <summary>
        /// Don't cache.
        /// </summary>
        NoCache = 2
    }
}
