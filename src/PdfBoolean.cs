using System;

namespace MuPDF
{
    /// <summary>
    /// Represents a PdfObject known to be of the boolean type
    /// </summary>
    public partial class PdfBoolean:PdfObject
    {
        #region Public Properties

        /// <summary>
        /// PDF true value.
        /// </summary>
        public static PdfBoolean True = new PdfBoolean(true);

        /// <summary>
        /// PDF false value.
        /// </summary>
        public static PdfBoolean False = new PdfBoolean(false);

        /// <summary>
        /// Gets the value of the PDF boolean.
        /// </summary>
        public unsafe bool Value
        {
            get
            {
                // The true constant is pointer value 1; any other pointer reads as false.
                return Ptr == (pdf_obj*)1;
            }
        }

        /// <summary>
        /// Object type.
        /// </summary>
        public override Kind TypeKind
        {
            get
            {
                return Kind.Boolean;
            }
        }

        #endregion

        /// <summary>
        /// Wraps MuPDF's predefined true or false object.
        /// </summary>
        private unsafe PdfBoolean(bool value)
            : base((pdf_obj*)(value ? 1 : 2))
        {
        }

        #region PdfObject  Overrides

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        public override unsafe String ToString()
        {
            String result;
            if (Ptr == (pdf_obj*)1)
                result = "<true>";
            else
                result = "<false>";

            return result;
        }

        #endregion
    }
}
