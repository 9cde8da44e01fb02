namespace MuPDF
{
    /// <summary>
    /// Categories in which to deal to images on redactions.
    /// </summary>
    public enum RedactImageMethod
    {
        /// <summary>
        /// Don't deal with images on redactions.
        /// </summary>
        None,
        /// <summary>
        /// Remove image unconditionally.
        /// </summary>
        Remove,
        /// <summary>
        /// Remove image data intersecting redaction area.
        /// </summary>
        RemovePixels,
        /// <summary>
        /// Remove image data intersecting redaction area only if image decode
        /// can be prevented.
        /// </summary>
        RemoveUnlessInvisible
    }
}
