using System;

namespace MuPDF
{
    /// <summary>
    /// A PDF document opened from a file.
    /// </summary>
    public sealed unsafe class Document : IDisposable
    {
        private pdf_document* _doc;

        /// <summary>
        /// Opens the file; a missing or damaged file throws a MuException with MuPDF's message.
        /// </summary>
        public Document(string fileName)
        {
            _doc = MuPDFWrapper.mupdfnative_open_document(Context.Ptr, fileName);
            if (_doc == null)
                throw MuException.FromContext();
        }

        internal pdf_document* Ptr
        {
            get { return _doc; }
        }

        /// <summary>
        /// Loads a page by its number, from 0; a number out of range throws a MuException.
        /// </summary>
        public Page LoadPage(int number)
        {
            pdf_page* page = MuPDFWrapper.mupdfnative_load_page(Context.Ptr, _doc, number);
            GC.KeepAlive(this);
            if (page != null)
                return new Page(page);
            throw MuException.FromContext();
        }

        public void Dispose()
        {
            if (_doc != null)
            {
                MuPDFWrapper.pdf_drop_document(Context.Ptr, _doc);
                _doc = null;
            }
        }
    }
}
