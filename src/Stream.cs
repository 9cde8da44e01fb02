using System;
using System.Runtime.InteropServices;

namespace MuPDF
{
    /// <summary>
    /// Opaque structure type for representing an instance
    /// of the fz_stream structure.
    /// </summary>
    public sealed unsafe partial class Stream : IDisposable
    {
        #region Fields

        /// <summary>
        /// Referenced stream pointer.
        /// </summary>
        private fz_stream* _stream;

        /// <summary>
        /// Pinned handle on the caller's array, so the native memory stream can read it without the
        /// GC moving it.
        /// </summary>
        private GCHandle _data;
        /// <summary>
        /// Minus one marks a stream wrapped from a native pointer; otherwise it holds the byte
        /// length of the array it was opened on.
        /// </summary>
        private int _initDataLength;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Stream"/>
        /// class using the specified managed reference.
        /// </summary>
        /// <param name="stream">Stream to use.</param>
        internal Stream(fz_stream* stream)
        {
            _stream = stream;
            _initDataLength = -1;
            // Takes over the reference of the newly opened stream that the caller hands in;
            // ReleaseHandle drops it.

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Constructs an in-memory stream from data, length pair. Keeps the
        /// data buffer and ensures it is dropped upon destruction.
        /// </summary>
        /// <param name="data">Data of the stream.</param>
        public Stream(byte[] data)
        {
            // The array must stay pinned for the stream's lifetime, because fz_open_memory reads
            // from the address directly.
            _data = GCHandle.Alloc(data, GCHandleType.Pinned);

            fz_stream* stream = MuPDFWrapper.fz_open_memory(Context.Ptr, (byte*)_data.AddrOfPinnedObject(), data.Length);
            if (stream != null)
            {
                _stream = stream;
                // No extra keep here: the opened stream's initial reference belongs to this
                // wrapper.
                _initDataLength = data.Length;
            }
            else
                throw MuException.FromContext();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the complete contents of the stream and returns data in a byte array.
        /// </summary>
        /// <returns>Data of the stream.</returns>
        /// <remarks>
        /// Defaults to a limit of 100MB.
        /// </remarks>
        public byte[] ReadAll()
        {
            // 100 << 20 is 100 * 1,048,576 = 104,857,600 bytes, the 100MB cap.
            return ReadAll(100 << 20);
        }

        /// <summary>
        /// Reads the stream to its end, at most maxLength bytes.
        /// </summary>
        /// <param name="maxLength">Most bytes to read.</param>
        /// <returns>Data of the stream.</returns>
        public byte[] ReadAll(int maxLength)
        {
            fz_buffer* buf = MuPDFWrapper.mupdfnative_read_all(Context.Ptr, _stream, maxLength);
            if (buf == null)
                throw MuException.FromContext();
            byte[] result = new byte[buf->len];
            Marshal.Copy((IntPtr)buf->data, result, 0, result.Length);
            MuPDFWrapper.fz_drop_buffer(Context.Ptr, buf);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Performs Fax decoding (CCITT G3 or G4 Fax).
        /// </summary>
        /// <param name="width">Width of the image to decode.</param>
        /// <param name="height">Heigth of the image to decode.</param>
        /// <param name="k">If k = 0 Group 3 1-D else if k &gt; 0 Group 3 2-D mixed or if k &lt; 0 Group 4.</param>
        /// <param name="endOfLine">Indication of End-of-Line.</param>
        /// <param name="encodeByteAlign">Byte align mode.</param>
        /// <param name="endOfBlock">Indication of End-of-Block.</param>
        /// <param name="blackIs1">Black color mode.</param>
        /// <returns>A stream providing decoded Fax data.</returns>
        public Stream DecodeTiffFax(int width, int height, int k, bool endOfLine, bool encodeByteAlign,
                                       bool endOfBlock, bool blackIs1)
        {
            // Boolean flags are passed as 1 or 0, as the native signature takes ints.
            fz_stream* result = MuPDFWrapper.fz_open_faxd(Context.Ptr, _stream, width, height, k,
                                                            endOfLine ? 1 : 0, encodeByteAlign ? 1 : 0,
                                                            endOfBlock ? 1 : 0, blackIs1 ? 1 : 0);
            if (result != null)
            {
                GC.KeepAlive(this);
                // The new wrapper takes over the decoded stream's reference.
                return new Stream(result);
            }

            throw MuException.FromContext();
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Returns the referenced stream pointer.
        /// </summary>
        internal fz_stream* Ptr
        {
            get
            {
                return _stream;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Releases the instance reference.
        /// </summary>
        private void ReleaseHandle()
        {
            // The stream is dropped before the pin is released, so native code cannot read
            // unpinned memory.
            MuPDFWrapper.fz_drop_stream(Context.Ptr, _stream);

            // Only streams built from a byte array own a pinned handle.
            if (_data.IsAllocated)
                _data.Free();

            _stream = null;
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Releases resources held by this instance.
        /// </summary>
        /// <param name="programmatic">Whether this method was called programmatically.</param>
        protected void Dispose(bool programmatic)
        {
            // if called programatically
            if (programmatic)
                ReleaseHandle();
        }

        /// <summary>
        /// Releases resources held by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time
            GC.SuppressFinalize(this);
            //(Needed by .Net)
            GC.KeepAlive(this);
        }

        #endregion
    }
}
