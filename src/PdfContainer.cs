/*
 * Abstract base for PDF objects that hold subobjects; it passes the native pointer on to
 * PdfObject.
 */
using System.Text;

namespace MuPDF
{
    /// <summary>
    /// Represents a PdfObject with subobjects.
    /// </summary>
    public abstract partial class PdfContainer:PdfObject
    {
        #region Constructor
        protected unsafe PdfContainer(pdf_obj* obj)
            : base(obj)
        {
        }
        #endregion

        #region Abstract

        /// <summary>
        /// PdfDictionary, for one, returns the native key count.
        /// </summary>
        public abstract int Count { get; }
        #endregion

        private static Encoding AsciiEncoding = Encoding.ASCII;
    }
}
