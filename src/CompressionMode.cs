namespace MuPDF
{
    /// <summary>
    /// Types of CompressionMode.
    /// </summary>
    public enum CompressionMode
    {
        /// <summary>
        /// Indicates no compression.
        /// </summary>
        None = 0,
        /// <summary>
        /// Indicates zlib (gzip) compression.
        /// </summary>
        ZLib = 1,
        /// <summary>
        /// Indicates Brotli compression.
        /// </summary>
        Brotli = 2
    }
}
