using System;

namespace MuPDF
{
    /// <summary>
    /// Represents a PdfObject known to be of the integer type
    /// </summary>
    public class PdfInteger:PdfObject
    {
        #region Public Methods

        /// <summary>
        /// Object type.
        /// </summary>
        public override Kind TypeKind
        {
            get
            {
                return Kind.Integer;
            }
        }

        /// <summary>
        /// Gets the value of the PDF integer.
        /// </summary>
        public unsafe int Value
        {
            get
            {
                int result = MuPDFWrapper.pdf_to_int(Context.Ptr, Ptr);
                GC.KeepAlive(this);
                return result;
            }

            set
            {
                MuPDFWrapper.pdf_set_int(Context.Ptr, Ptr, value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Gets the long the PDF integer.
        /// </summary>
        public unsafe new long LongValue
        {
            get
            {
                // The full 64-bit value, matching PdfObject.LongValue.
                long result = MuPDFWrapper.pdf_to_int64(Context.Ptr, Ptr);
                GC.KeepAlive(this);
                return result;
            }

            set
            {
                // Writes through pdf_set_int, the same call as the Value setter.
                MuPDFWrapper.pdf_set_int(Context.Ptr, Ptr, value);
                GC.KeepAlive(this);
            }
        }
        #endregion

        #region PdfObject  Overrides

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        public override String ToString()
        {
            // Formats the full 64-bit value.
            long value = LongValue;
            String result = value.ToString();

            GC.KeepAlive(this);
            return result;
        }


        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfInteger"/> class.
        /// </summary>
        /// <param name="obj">
        /// The object.
        /// </param>
        internal unsafe PdfInteger(pdf_obj* obj)
            : base(obj)
        {
        }

        #endregion
    }
}
