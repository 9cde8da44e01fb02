namespace MuPDF
{
    /// <summary>
    /// How to deal with text on redactions.
    /// </summary>
    public enum RedactTextMethod
    {
        /// <summary>
        /// Remove characters that are covered by any redaction rectangle.
        /// </summary>
        Remove = 0,
        /// <summary>
        /// Don't deal with text on redactions.
        /// </summary>
        Keep = 1
    }
}
