using System;

namespace MuPDF
{
    /// <summary>
    /// Represents a PdfObject known to be of the name type
    /// </summary>
    public class PdfName : PdfObject
    {
        #region Public Properties

        /// <summary>
        /// Object type.
        /// </summary>
        public override Kind TypeKind
        {
            get
            {
                return Kind.Name;
            }
        }

        /// <summary>
        /// Gets the value of the PDF name.
        /// </summary>
        public unsafe string Name
        {
            get
            {
                // The native name is copied into a managed string before the object can be
                // released.
                string result = new String(MuPDFWrapper.pdf_to_name(Context.Ptr, Ptr));
                GC.KeepAlive(this);

                return result;
            }
        }

        #endregion

        #region Public Operators

        /// <summary>
        /// Implicit cast operator creates a PdfName from a predefined name.
        /// </summary>
        /// <param name="value">The PdfNames value to convert to PdfName.</param>
        public static unsafe implicit operator PdfName(PdfNames value)
        {
            // Each PdfNames value is used as the predefined name pointer itself.
            return new PdfName((pdf_obj*)(int)value);
        }

        #endregion

        #region  Public Methods

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        public override String ToString()
        {
            String result ="/" + Name;
            GC.KeepAlive(this);

            return result;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfName"/> class.
        /// </summary>
        /// <param name="obj">
        /// The object.
        /// </param>
        internal unsafe PdfName(pdf_obj* obj)
            : base(obj)
        {
        }

        #endregion
    }
}
