using System;

namespace MuPDF
{
    /// <summary>
    /// Represents a PdfObject known to be of the null type
    /// </summary>
    public class PdfNull:PdfObject
    {
        #region Public Properties

        /// <summary>
        /// PdfNull value.
        /// </summary>
        public static PdfNull Instance = new PdfNull();

        /// <summary>
        /// Object type.
        /// </summary>
        public override Kind TypeKind
        {
            get
            {
                // Fixed, as the only instance wraps the null pointer.
                return Kind.Null;
            }
        }

        #endregion

        #region PdfObject  Overrides

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        public override String ToString()
        {
            return "<null>";
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfNull"/> class.
        /// </summary>
        internal unsafe PdfNull()
            : base(null)
        {
        }

        #endregion

    }

}
