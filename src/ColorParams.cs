namespace MuPDF
{
    /// <summary>
    /// Parameters affecting color conversion, used by MuPDF.
    /// </summary>
    public sealed unsafe class ColorParams
    {
        /// <summary>
        /// Rendering intent.
        /// </summary>
        public RenderingIntent RenderingIntent;
        /// <summary>
        /// Black point compensation.
        /// </summary>
        public byte BlackPointCompensation;
        /// <summary>
        /// Overprinting enablement.
        /// </summary>
        public byte Overprinting;
        /// <summary>
        /// Overprinting mode, controlling how the CMYK colorspace is interpreted.
        /// </summary>
        public byte OverprintingMode;

        /// <summary>
        /// Fills a caller-supplied native struct and returns the same pointer so it can be passed
        /// straight to a native call.
        /// </summary>
        internal fz_color_params* ToNative(fz_color_params* it)
        {
            it->ri = RenderingIntent;
            it->bp = BlackPointCompensation;
            it->op = Overprinting;
            it->opm = OverprintingMode;
            return it;
        }
    }
}
