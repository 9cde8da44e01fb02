using System;

namespace MuPDF
{
    /// <summary>
    /// Represents a PdfObject known to be of the float type
    /// </summary>
    public class PdfFloat:PdfObject
    {
        #region Public Methods

        /// <summary>
        /// Object type.
        /// </summary>
        public override Kind TypeKind
        {
            get
            {
                return Kind.Float;
            }
        }

        /// <summary>
        /// Gets the value of the PDF float.
        /// </summary>
        public unsafe float Value
        {
            get
            {
                // Converts the native number through pdf_to_real into a single-precision value.
                float result = MuPDFWrapper.pdf_to_real(Context.Ptr, Ptr);
                GC.KeepAlive(this);
                return result;
            }
        }
        #endregion

        #region PdfObject Overrides

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        public override String ToString()
        {
           float value = Value;
           // Formats using the current culture, so the decimal separator depends on the locale.
           String result = value.ToString();

            GC.KeepAlive(this);
            return result;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFloat"/> class.
        /// </summary>
        /// <param name="obj">
        /// The object.
        /// </param>
        internal unsafe PdfFloat(pdf_obj* obj)
            : base(obj)
        {
        }

        #endregion
    }
}
