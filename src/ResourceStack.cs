using System;

namespace MuPDF
{
    /// <summary>
    /// Wrapper for the native pdf_resource_stack.
    /// </summary>
    public sealed unsafe class ResourceStack : IDisposable
    {
        /// <summary>
        /// Singly linked list of native nodes; the head is the most recently pushed dictionary.
        /// </summary>
        private pdf_resource_stack* _head;
        /// <summary>
        /// Kept alongside the list so Count needs no walk.
        /// </summary>
        private int _count;

        /// <summary>
        /// Construct a new instance.
        /// </summary>
        public ResourceStack()
        {
            _head = null;
            _count = 0;
        }

        /// <summary>
        /// Pushes a new item to the resource stack.
        /// </summary>
        /// <param name="resources">The dictionary to push to the stack.</param>
        public void Push(PdfDictionary resources)
        {
            if (resources == null)
                throw new ArgumentNullException("resources");

            var p = resources.Ptr;
            if (p == null)
                throw new InvalidOperationException("Resources object is null.");

            // The stack node owns a reference to the dictionary, released again in Pop or Clear.
            MuPDFWrapper.pdf_keep_obj(Context.Ptr, p);
            // Nodes are allocated with the native allocator because the native code walks this
            // list and fz_free releases it.
            var rs = (pdf_resource_stack*) MuPDFWrapper.fz_calloc(Context.Ptr, 1, sizeof (pdf_resource_stack));
            rs->resources = p;
            rs->next = _head;
            _head = rs;
            _count++;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Pops the top object off the stack.
        /// </summary>
        /// <returns>The top object on the stack.</returns>
        public PdfDictionary Pop()
        {
            var head = _head;
            if (head == null)
                throw new InvalidOperationException("Resource stack is empty.");

            var rs = head;
            _head = head->next;
            _count--;

            // The wrapper is built before the stack's reference is dropped, so the object is not
            // released in between.
            var pdf = new PdfDictionary(rs->resources);
            MuPDFWrapper.pdf_drop_obj(Context.Ptr, rs->resources);
            MuPDFWrapper.fz_free(Context.Ptr, rs);
            GC.KeepAlive(this);
            return pdf;
        }

        /// <summary>
        /// Returns the count of objects on the stack.
        /// </summary>
        public int Count
        {
            get { return _count; }
        }

        /// <summary>
        /// Whether the stack is empty or not.
        /// </summary>
        public bool IsEmpty
        {
            get { return _head == null; }
        }

        #region Closables

        /// <summary>
        /// Frees the nodes and drops the dictionaries of a stack that was never disposed.
        /// </summary>
        ~ResourceStack()
        {
            Clear();
        }

        /// <summary>
        /// Exposes the head node for native calls; it changes with every Push and Pop.
        /// </summary>
        internal pdf_resource_stack* Ptr
        {
            get { return _head; }
        }

        protected void Dispose(bool disposing)
        {
            Clear();
        }

        private void Clear()
        {
            // Frees every node and drops each dictionary reference; an empty stack only resets the
            // count.
            if (_head != null)
            {
                do
                {
                    var old = _head;
                    _head = old->next;
                    MuPDFWrapper.pdf_drop_obj(Context.Ptr, old->resources);
                    MuPDFWrapper.fz_free(Context.Ptr, old);
                } while (_head != null);
            }
            _count = 0;
            GC.KeepAlive(this);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
