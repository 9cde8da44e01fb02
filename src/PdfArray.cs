using System;

namespace MuPDF
{
    /// <summary>
    /// Represents a PdfObject known to be of the array type
    /// </summary>
    public class PdfArray : PdfContainer
    {
        /// <summary>
        /// Number of items in the array
        /// </summary>
        public override unsafe int Count
        {
            get
            {
                int result = MuPDFWrapper.pdf_array_len(Context.Ptr, Ptr);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Object type.
        /// </summary>
        public override Kind TypeKind
        {
            get
            {
                return Kind.Array;
            }
        }

        /// <summary>
        /// The item at the index; an index out of range gives PdfNull.
        /// </summary>
        public unsafe PdfObject this[int index]
        {
            get
            {
                PdfObject result = Wrap(MuPDFWrapper.pdf_array_get(Context.Ptr, Ptr, index));
                GC.KeepAlive(this);
                return result;
            }
        }

        internal unsafe PdfArray(pdf_obj* obj)
            : base(obj)
        {
        }
    }
}
