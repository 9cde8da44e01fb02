namespace MuPDF
{
    /// <summary>
    /// Wrapper for the native fz_compressed_buffer.
    /// </summary>
    public sealed unsafe class CompressedBuffer : System.IDisposable
    {
        private fz_compressed_buffer* _buffer;

        /// <summary>
        /// Construct from an existing fz_compressed_buffer obtained from native code.
        /// </summary>
        /// <param name="buffer">Native fz_compressed_buffer instance.</param>
        internal CompressedBuffer(fz_compressed_buffer* buffer)
        {
            if (buffer != null)
            {
                _buffer = buffer;
                // Adds a reference of its own; released by ReleaseHandle.
                NativeMethods.fz_keep_compressed_buffer(Context.Ptr, buffer);
            }
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Construct a new instance.
        /// </summary>
        public CompressedBuffer() : this(NativeMethods.fz_new_compressed_buffer(Context.Ptr))
        {
            bool success = false;
            try
            {
                // The internal constructor kept the new buffer again: drop that extra reference,
                // so the one that Dispose drops is the last.
                NativeMethods.fz_drop_compressed_buffer(Context.Ptr, _buffer);
                System.GC.KeepAlive(this);
                success = true;
            }
            finally
            {
                // Reached only if the try block throws; the instance is then disposed so the
                // native reference is not held.
                if (!success)
                    ((System.IDisposable) this).Dispose();
            }
        }

        /// <summary>
        /// True if the object is disposed.
        /// </summary>
        public bool IsDisposed
        {
            get { return _buffer == null; }
        }

        /// <summary>
        /// Retrieves the size of the buffer.
        /// </summary>
        public long Size
        {
            get
            {
                var size = 0U;
                var buffer = _buffer;
                if (buffer != null)
                    size = NativeMethods.fz_compressed_buffer_size(buffer);
                System.GC.KeepAlive(this);
                return (int)size;
            }
        }

        /// <summary>
        /// Open a stream reading the buffer.
        /// </summary>
        /// <returns>Stream instance.</returns>
        public Stream Open()
        {
            // Passes the field directly, so calling this after Dispose hands a null buffer to the
            // native open.
            var stream = new Stream(NativeMethods.fz_open_compressed_buffer(Context.Ptr, _buffer));
            System.GC.KeepAlive(this);
            return stream;
        }

        #region closables

        /// <summary>
        /// Drops the native reference of a buffer that was never disposed.
        /// </summary>
        ~CompressedBuffer()
        {
            ReleaseHandle();
        }

        private void ReleaseHandle()
        {
            var buffer = _buffer;
            if (buffer != null)
            {
                NativeMethods.fz_drop_compressed_buffer(Context.Ptr, buffer);
                _buffer = null;
            }
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Releases the native instance.
        /// </summary>
        /// <param name="disposing">True if the dispose called explicitly.</param>
        protected void Dispose(bool disposing)
        {
            // Releases whether or not disposing is true; ReleaseHandle clears the field, so a
            // second call does nothing.
            ReleaseHandle();
        }

        /// <summary>
        /// Destruct the native instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
