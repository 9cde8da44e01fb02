namespace MuPDF
{
    /// <summary>
    /// Categories in which to deal to vector graphics on redactions.
    /// </summary>
    public enum RedactLineArtMethod
    {
        /// <summary>
        /// Ignore line-art for black box images over these areas.
        /// </summary>
        None,
        /// <summary>
        /// Remove all covered line-art;
        /// erase symbols that overlap clipping paths.
        /// </summary>
        RemoveIfCovered,
        /// <summary>
        /// Remove all touched line-art;
        /// erase symbols that overlap clipping paths.
        /// </summary>
        RemoveIfTouched
    }
}
