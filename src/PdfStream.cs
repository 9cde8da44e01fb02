using System;

namespace MuPDF
{
    /// <summary>
    /// Represents a PdfDictionary known to be of the stream type
    /// </summary>
    public class PdfStream : PdfDictionary
    {
        #region Public Methods

        /// <summary>
        /// Object type.
        /// </summary>
        public override Kind TypeKind
        {
            get
            {
                return Kind.Stream;
            }
        }

        /// <summary>
        /// Opens a stream for reading the uncompressed contents of an object.
        /// </summary>
        /// <returns>An opened stream; it must be closed by the caller before this PDF document is closed.</returns>
        public unsafe Stream Open()
        {
            // The stream decodes any filters, giving uncompressed bytes.
            var retVal = new Stream(MuPDFWrapper.pdf_open_stream(Context.Ptr, Ptr));
            GC.KeepAlive(this);
            return retVal;
        }

        /// <summary>
        /// Opens a stream for reading the raw contents of an object.
        /// </summary>
        /// <returns>An opened stream; it must be closed by the caller before this PDF document is closed.</returns>
        public unsafe Stream OpenRaw()
        {
            var retVal = new Stream(MuPDFWrapper.pdf_open_raw_stream(Context.Ptr, Ptr));
            GC.KeepAlive(this);
            return retVal;
        }

        public byte[] GetBytes()
        {
            // The stream is disposed even if reading fails; output is limited to 100MB.
            using (var stream = Open())
            {
                var retVal = stream.ReadAll();
                GC.KeepAlive(this);
                return retVal;
            }
        }

        public byte[] GetRawBytes()
        {
            // Raw bytes are returned still encoded, limited to 100MB.
            using (var stream = OpenRaw())
            {
                var retVal = stream.ReadAll();
                GC.KeepAlive(this);
                return retVal;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfStream"/> class.
        /// </summary>
        /// <param name="obj">
        /// The object.
        /// </param>
        internal unsafe PdfStream(pdf_obj* obj)
            : base(obj)
        {
        }

        #endregion
    }
}
