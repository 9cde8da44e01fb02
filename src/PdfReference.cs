namespace MuPDF
{
    /// <summary>
    /// Represents a PdfObject that refers to an indirect object; UnderlyingObject resolves it.
    /// </summary>
    public class PdfReference : PdfObject
    {
        internal unsafe PdfReference(pdf_obj* obj)
            : base(obj)
        {
        }
    }
}
