namespace MuPDF
{
    /// <summary>
    /// A font as MuPDF loaded it for a Tf operator.
    /// It is MuPDF's during the callback that hands it over.
    /// </summary>
    public sealed unsafe class FontDescriptor
    {
        internal FontDescriptor(pdf_font_desc* ptr)
        {
            Ptr = ptr;
        }

        internal pdf_font_desc* Ptr { get; }
    }
}
