using System;

namespace MuPDF
{
    /// <summary>
    /// A structured text page of the given size, for a structured text device to fill.
    /// </summary>
    public sealed unsafe class TextPage : IDisposable
    {
        private fz_stext_page* _page;

        public TextPage(float width, float height)
        {
            _page = MuPDFWrapper.mupdfnative_new_stext_page(Context.Ptr, width, height);
            if (_page == null)
                throw MuException.FromContext();
        }

        internal fz_stext_page* Ptr
        {
            get { return _page; }
        }

        public void Dispose()
        {
            if (_page != null)
            {
                MuPDFWrapper.fz_drop_stext_page(Context.Ptr, _page);
                _page = null;
            }
        }
    }
}
