/*
 * Holds one MuPDF page and drops it on Dispose, which only Document.LoadPage creates.
 */
using System;

namespace MuPDF
{
    /// <summary>
    /// A page of a PDF document, from Document.LoadPage.
    /// </summary>
    public sealed unsafe class Page : IDisposable
    {
        private pdf_page* _page;

        internal Page(pdf_page* page)
        {
            _page = page;
        }

        internal pdf_page* Ptr
        {
            get { return _page; }
        }

        public void Dispose()
        {
            if (_page != null)
            {
                // The pdf_page pointer goes to fz_drop_page because a pdf_page begins with its
                // fz_page.
                MuPDFWrapper.fz_drop_page(Context.Ptr, _page);
                // Clearing the pointer turns a second Dispose into a no-op.
                _page = null;
            }
        }
    }
}
