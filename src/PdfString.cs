using System;

namespace MuPDF
{
    /// <summary>
    /// Represents a PdfObject known to be of the string type
    /// </summary>
    public partial class PdfString : PdfObject
    {
        private string _string;

        #region Public Methods

        /// <summary>
        /// Object type.
        /// </summary>
        public override Kind TypeKind
        {
            get
            {
                return Kind.String;
            }
        }

        /// <summary>
        /// Gets the value of the PDF string.
        /// </summary>
        public String Value
        {
            get
            {
                //cache text on first successful decoding
                String result;
                // Read once into a local so a concurrent write cannot split the null check from
                // the return.
                String value = _string; //atomic copy

                if (value != null)
                    result = value;
                else
                {
                    result = DecodePdfString();
                    // Cached after the first decode, so later edits to the native string do not
                    // show up here.
                    _string = result;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the length of the PDF string.
        /// This is the length of the string in bytes.
        /// </summary>
        public unsafe int Length
        {
            get
            {
                // Counts bytes, so it can differ from Value.Length after decoding.
                uint result = MuPDFWrapper.pdf_to_str_len(Context.Ptr, Ptr);
                GC.KeepAlive(this);
                return (int)result;
            }
        }

        #endregion

        /// <summary>
        /// MuPDF's decoding of the text string: PDFDocEncoding or UTF-16BE, returned as UTF-8.
        /// </summary>
        private unsafe string DecodePdfString()
        {
            string result = new string(MuPDFWrapper.pdf_to_text_string(Context.Ptr, Ptr));
            GC.KeepAlive(this);
            return result;
        }

        #region PdfObject Overrides

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        public override String ToString()
        {
            return Value;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfString"/> class.
        /// </summary>
        /// <param name="obj">
        /// The object.
        /// </param>
        internal unsafe PdfString(pdf_obj* obj)
            : base(obj)
        {
        }

        #endregion
    }
}
