using System;

namespace MuPDF
{
    /// <summary>
    /// A device RGB pixmap without alpha, for a draw device to paint on.
    /// </summary>
    public sealed unsafe class Pixmap : IDisposable
    {
        private fz_pixmap* _pixmap;

        public Pixmap(int width, int height)
        {
            _pixmap = MuPDFWrapper.mupdfnative_new_pixmap(Context.Ptr, width, height);
            if (_pixmap == null)
                throw MuException.FromContext();
        }

        internal fz_pixmap* Ptr
        {
            get { return _pixmap; }
        }

        public void Dispose()
        {
            if (_pixmap != null)
            {
                MuPDFWrapper.fz_drop_pixmap(Context.Ptr, _pixmap);
                _pixmap = null;
            }
        }
    }
}
