namespace MuPDF
{
    /// <summary>
    /// ImageTypes supported by this binding.
    /// </summary>
    public enum ImageType
    {
        /// <summary>
        /// Initial value, not used.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Values are explicit because they are exchanged with native code as integers; reordering
        /// would change their meaning.
        /// </summary>
        Raw = 1,
        Flate = 2,
        LZW = 3,
        RLD = 4,
        Brotli = 5,
        BMP = 6,
        GIF = 7,
        JBIG2 = 8,
        JPEG = 9,
        JPX = 10,
        JXR = 11,
        PNG = 12,
        PNM = 13,
        TIFF = 14,
        PSD = 15
    }
}
