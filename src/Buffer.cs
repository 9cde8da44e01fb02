/*
 * Wraps a native buffer pointer and holds one native reference to it, taken in the constructor and
 * dropped by Dispose. After that the pointer is null, so Capacity and Length return 0, GetString
 * returns an empty string, and Clear and Terminate do nothing. Each method copies the field into a
 * local before the native call and calls GC.KeepAlive afterwards, so the wrapper stays alive until
 * the call returns.
 */
using System;
using System.Security;

namespace MuPDF
{
    /// <summary>
    /// Wrapper for the native fz_buffer.
    /// </summary>
    public sealed unsafe class Buffer : IDisposable
    {
        /// <summary>
        /// Null either after ReleaseHandle or when the constructor got a null pointer, and
        /// IsDisposed reports both cases as disposed.
        /// </summary>
        private fz_buffer* _buf;

        public bool IsDisposed
        {
            get { return _buf == null; }
        }

        public int Capacity
        {
            get { return _buf == null ? 0 : _buf->cap; }
        }

        public int Length
        {
            get { return _buf == null ? 0 : _buf->len; }
        }

        public void Clear()
        {
            var buf = _buf;
            if (buf == null)
                return;
            MuPDFWrapper.fz_clear_buffer(Context.Ptr, buf);
            GC.KeepAlive(this);
        }

        public void Terminate()
        {
            var buf = _buf;
            if (buf == null)
                return;
            MuPDFWrapper.fz_terminate_buffer(Context.Ptr, buf);
            GC.KeepAlive(this);
        }

        public string GetString()
        {
            var buf = _buf;
            if (buf == null)
                return String.Empty;

            var cstr = MuPDFWrapper.fz_string_from_buffer(Context.Ptr, buf);
            if (cstr == null)
            {
                GC.KeepAlive(this);
                return String.Empty;
            }

            GC.KeepAlive(this);
            // The returned pointer is read up to its first zero byte and copied into a managed
            // string.
            return new string(cstr);
        }

        internal fz_buffer* Ptr
        {
            get { return _buf; }
        }

        /// <summary>
        /// Keeps its own native reference, so the wrapper's lifetime is separate from the reference
        /// the caller passed in.
        /// </summary>
        internal Buffer(fz_buffer* buf)
        {
            _buf = buf;
            if (_buf != null)
                MuPDFWrapper.fz_keep_buffer(Context.Ptr, _buf);
            GC.KeepAlive(this);
        }

        #region Closables

        void Finalize()
        {
            ReleaseHandle();
        }

        private void ReleaseHandle()
        {
            var buf = _buf;
            if (buf != null)
            {
                MuPDFWrapper.fz_drop_buffer(Context.Ptr, buf);
                _buf = null;
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Only the explicit path, where disposing is true, drops the native reference.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
                ReleaseHandle();
        }

        /// <summary>
        /// Release the internal unmanaged handle
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
