namespace MuPDF
{
    /// <summary>
    /// Types of EncryptionMode.
    /// </summary>
    public enum EncryptionMode
    {
        /// <summary>
        /// Use same method as input.
        /// </summary>
        Keep = 0,
        /// <summary>
        /// Don't encrypt at all.
        /// </summary>
        Remove = 1,
        /// <summary>
        /// As weak as it gets.
        /// </summary>
        Rc4_40 = 2,
        /// <summary>
        /// Better, but still not good.
        /// </summary>
        Rc4_128 = 3,
        /// <summary>
        /// Stronger.
        /// </summary>
        Aes_128 = 4,
        /// <summary>
        /// Added in PDF 1.7.
        /// </summary>
        Aes_256 = 5,
        /// <summary>
        /// Follows Aes_256 and has no documented meaning here; keep its numeric value in step with
        /// the native constant.
        /// </summary>
        Unknown = 6
    }
}
