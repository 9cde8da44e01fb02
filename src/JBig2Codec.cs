using System;
using System.Runtime.InteropServices;

namespace MuPDF
{
    public sealed unsafe partial class JBig2Codec : IDisposable
    {
        private jbig2ctx* _ctx;
        private int _addedPages;
        private int _producedPages;

        /// <summary>
        /// Defaults: threshold 0.92, weight 0.5, resolution 0 in both axes, no full headers, refine
        /// level -1.
        /// </summary>
        public JBig2Codec() : this(0.92f, 0.5f, 0, 0, false, -1)
        {
        }

        public JBig2Codec(float threshold, float weight, int xres, int yres,
                          bool fullHeaders, int refineLevel)
        {
            _ctx = NativeMethods.jbig2_init(threshold, weight, xres, yres, fullHeaders, refineLevel);
            GC.KeepAlive(this);
        }

        #region Closables

        ~JBig2Codec()
        {
            ReleaseHandle();
        }

        /// <summary>
        /// Adds a page to the current jbig2 encoding
        /// </summary>
        /// <param name="width">The width (in pixels) of the source bitmap.</param>
        /// <param name="height">The height (in pixels) of the source bitmap.</param>
        /// <param name="stride">The stride of the source bitmap.</param>
        /// <param name="zeroIsWhite">Indicates if 0 bits, in the source bitmap, are perceived as white.</param>
        /// <param name="src">A pointer to the source bitmap.</param>
        public void AddPage(int width, int height, int stride, bool zeroIsWhite, IntPtr src)
        {
            //build a Pix from the source bitmap
            var pix = NativeMethods.CreatePix(width, height, stride, zeroIsWhite, (byte*)src.ToPointer());
            // When the bitmap cannot be built the page is skipped silently, so Pages does not
            // count it.
            if (pix != null)
            {
                NativeMethods.jbig2_add_page(_ctx, pix);
                ++_addedPages;
                //free the bitmap we created
                NativeMethods.free(pix);
            }
            GC.KeepAlive(this);
        }

        public byte[] ProducePage()
        {
            return ProducePage(-1, -1);
        }

        /// <summary>
        /// The number of pages added to the encoder.
        /// </summary>
        public int Pages
        {
            get { return _addedPages; }
        }

        /// <summary>
        /// The number of pages produced by the encoder.
        /// </summary>
        public int ProducedPages
        {
            get { return _producedPages; }
        }

        /// <summary>
        /// Copies length bytes into managed memory and frees the native buffer, so the pointer must
        /// not be used afterwards; null input gives null.
        /// </summary>
        private static byte[] ToManagedByteArray(byte* encoded, int length)
        {
            if (encoded != null)
            {
                var dest = new byte[length];
                var src = new IntPtr(encoded);
                Marshal.Copy(src, dest, 0, length);

                NativeMethods.free(encoded);

                return dest;
            }
            return null;
        }

        private void ReleaseHandle()
        {
            // Runs even if the context is already null, because there is no guard here.
            NativeMethods.jbig2_destroy(_ctx);
            _ctx = null;
            GC.KeepAlive(this);
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
                ReleaseHandle();
        }

        /// <summary>
        /// Releases the native peer of this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
