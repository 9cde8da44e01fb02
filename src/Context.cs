namespace MuPDF
{
    /// <summary>
    /// The one MuPDF context that the whole library uses. It is not thread-safe: use the library
    /// from one thread at a time.
    /// </summary>
    internal static unsafe class Context
    {
        /// <summary>
        /// Created with the document handlers registered on first use, for the life of the process.
        /// </summary>
        internal static readonly fz_context* Ptr = MuPDFWrapper.mupdfnative_new_context();
    }
}
