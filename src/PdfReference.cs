namespace MuPDF
{
    /// <summary>
    /// Represents a PdfObject that refers to an indirect object; UnderlyingObject resolves it.
    /// </summary>
    public class PdfReference : PdfObject
    {
        /// <summary>
        /// Object type.
        /// </summary>
        public override Kind TypeKind
        {
            get
            {
                return Kind.Reference;
            }
        }

        internal unsafe PdfReference(pdf_obj* obj)
            : base(obj)
        {
        }
    }
}
