namespace MuPDF
{
    /// <summary>
    /// ICC Profile Rendering Intents supported
    /// </summary>
    /// <remarks>
    /// http://www.color.org/ICC1V42.pdf#page=115
    /// </remarks>
    public enum RenderingIntent: byte
    {
        /// <summary>
        /// Use when fidelity in appearance is not of utmost importance.
        /// Colors used to represent the original object are pleasing to the
        /// human eye.
        /// </summary>
        Perceptual = 0,

        /// <summary>
        /// Use when exact appearance of colors and white points is not critical.
        /// PCS color coordinates outside the gamut  (usually between 0.0f and
        /// 1.0f) are mapped to the nearest gamut surface.
        /// </summary>
        RelativeColorimetric = 1,

        /// <summary>
        /// Use when pleasing colors are not a consideration.
        /// Vivid colors are produced.
        /// </summary>
        Saturation = 2,

        /// <summary>
        /// Use for printer- or medium-specific rendering.
        /// </summary>
        /// <remarks>PCS color coordinates (usually between 0.0f and 1.0f) pass unchanged.</remarks>
        AbsoluteColorimetric = 3
    }
}
