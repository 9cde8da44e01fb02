/*
 * Walks any IIndexableCollection by position, asking the collection for Count on every step and
 * for the item on every read of Current. It keeps only a cursor. Reset sets the cursor back so the
 * walk can start again.
 */
using System.Collections;
using System.Collections.Generic;

namespace MuPDF
{
    /// <summary>
    /// Enumerates an indexable collection from index 0 to Count - 1.
    /// </summary>
    public class IndexableEnumerator<TCollection, T> : IEnumerator<T>
        where TCollection : IIndexableCollection<T>
    {
        private readonly TCollection _collection;
        /// <summary>
        /// -1 puts the cursor before the first item, so the first MoveNext lands on index 0.
        /// </summary>
        private int _index = -1;

        public IndexableEnumerator(TCollection collection)
        {
            _collection = collection;
        }

        public T Current
        {
            get { return _collection[_index]; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            // The cursor moves before the test, so an empty collection returns false on the first
            // call and Current is never read at index 0.
            return ++_index < _collection.Count;
        }

        public void Reset()
        {
            _index = -1;
        }

        public void Dispose()
        {
        }
    }
}
