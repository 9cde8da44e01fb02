using System;
using System.Collections.Generic;
using System.Collections;

namespace MuPDF
{
    /// <summary>
    /// Represents a PdfObject known to be of the dictionary type
    /// </summary>
    public class PdfDictionary : PdfContainer, IEnumerable<KeyValuePair<PdfName, PdfObject>>, IIndexableCollection<KeyValuePair<PdfName, PdfObject>>
    {

        #region Public Methods

        /// <summary>
        /// Number of items in the collection
        /// </summary>
        public override unsafe int Count
        {
            get
            {
                int result = MuPDFWrapper.pdf_dict_len(Context.Ptr, Ptr);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Returns the Type of the dictionary.
        /// </summary>
        public unsafe PdfName Type
        {
            get
            {
                pdf_obj* type = MuPDFWrapper.pdf_dict_get(Context.Ptr, Ptr, (int)PdfNames.Type);
                PdfName result;
                // A missing or non-name Type returns null instead of a wrapper.
                if (MuPDFWrapper.pdf_is_name(Context.Ptr, type) != 0)
                    result = new PdfName(type);
                else
                    result = null;

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Object type.
        /// </summary>
        public override Kind TypeKind
        {
            get
            {
                return Kind.Dictionary;
            }
        }

        /// <summary>
        /// Retrieves the key at the corresponding index.
        /// </summary>
        /// <param name="index">Index of key.</param>
        public unsafe PdfName GetKey(int index)
        {
            PdfName result = new PdfName(MuPDFWrapper.pdf_dict_get_key(Context.Ptr, Ptr, index));
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Returns the appropriate value.
        /// </summary>
        /// <param name="key">Key to use.</param>
        /// <param name="abbrev">Abbreviation to use.</param>
        public unsafe PdfObject GetValue(PdfNames key, PdfNames abbrev)
        {
            PdfObject result = Wrap(MuPDFWrapper.pdf_dict_geta(Context.Ptr, Ptr, (int)key, (int)abbrev));
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Gets the value in the dictionary for the corresponding key
        /// </summary>
        /// <param name="key">Key to use.</param>
        public unsafe PdfObject GetValue(PdfNames key)
        {
            PdfObject result = Wrap(MuPDFWrapper.pdf_dict_get(Context.Ptr, Ptr, (int)key));
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Retrieves value at the corresponding index.
        /// </summary>
        /// <param name="index">Index of key.</param>
        public unsafe PdfObject GetValue(int index)
        {
            PdfObject result = Wrap(MuPDFWrapper.pdf_dict_get_val(Context.Ptr, Ptr, index));
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Searches dict for match for key ala pdf_dict_get, but traverses the parent tree as necessary.  For inheritable attributes such as page resources.
        /// </summary>
        /// <param name="key">Key to use.</param>
        public unsafe PdfObject InheritableGet(PdfNames key)
        {
            PdfObject result = Wrap(MuPDFWrapper.pdf_dict_get_inheritable(Context.Ptr, Ptr, (int)key));
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Locate a sub-object by following the names passed as arguments.
        /// </summary>
        /// <param name="names">Names of objects to follow.</param>
        public unsafe PdfObject Locate(params PdfNames[] names)
        {
            pdf_obj* current = Ptr;
            var context = Ctx;
            int namesLength = names.Length;
            if (namesLength != 0)
            {
                int namesIndex = 0;
                bool found = true;
                while (namesIndex < namesLength - 1)
                {
                    // Every name but the last must lead to a dictionary, following indirect
                    // references along the way.
                    current = MuPDFWrapper.pdf_dict_get(context, current, (int)names[namesIndex]);
                    if (current == null)
                    {
                        found = false;
                        break;
                    }

                    current = MuPDFWrapper.pdf_resolve_indirect_chain(context, current);
                    if (MuPDFWrapper.pdf_is_dict(context, current) == 0)
                    {
                        found = false;
                        break;
                    }

                    namesIndex++;
                }

                if (found)
                {
                    // The last name's value is resolved too, so a missing key wraps as PdfNull.
                    PdfObject retVal = Wrap(MuPDFWrapper.pdf_resolve_indirect_chain(context,
                        MuPDFWrapper.pdf_dict_get(context, current, (int)names[namesIndex])));
                    GC.KeepAlive(this);
                    return retVal;
                }
            }

            GC.KeepAlive(this);
            // An empty path or a broken chain returns the shared null object.
            return PdfNull.Instance;
        }

        /// <summary>
        /// Sets the value of the dictionary item with the specified key
        /// </summary>
        /// <param name="key">Key to use for retrieval.</param>
        /// <param name="dateTime">Value to set.</param>
        public unsafe void Set(PdfNames key, DateTime dateTime)
        {
            DateTime epoch = new DateTime(1970, 1, 1);
            // Seconds since 1970-01-01 in UTC, so 1970-01-02 00:00 UTC gives 86400.
            long value = (long)dateTime.ToUniversalTime().Subtract(epoch).TotalSeconds;

            MuPDFWrapper.pdf_dict_put_date(Context.Ptr, Ptr, (int)key, value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Sets the value of the dictionary item with the specified key
        /// </summary>
        /// <param name="key">Key to use for retrieval.</param>
        /// <param name="value">Value to set.</param>
        public unsafe void Set(PdfNames key, String value)
        {
            // The put_drop variant takes ownership of the new string, so no extra drop is needed
            // here.
            MuPDFWrapper.pdf_dict_put_drop(Context.Ptr, Ptr, (int)key, NewPdfString(value));
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Sets the value of the dictionary item with the specified key
        /// </summary>
        /// <param name="key">Key to use for retrieval.</param>
        /// <param name="value">Value to set.</param>
        public unsafe void Set(PdfNames key, PdfNames value)
        {
            MuPDFWrapper.pdf_dict_put_drop(Context.Ptr, Ptr, (int)key, (pdf_obj*)(int)value);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Sorts the dictionary key-value pairs by the key names.
        /// </summary>
        public unsafe void Sort()
        {
            MuPDFWrapper.pdf_sort_dict(Context.Ptr, Ptr);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Removes the item with the specified key from the dictionary
        /// </summary>
        /// <param name="key">Key to use for removal.</param>
        /// <returns>True if the value was succussfully removed, false otherwise.</returns>
        public unsafe bool Remove(PdfNames key)
        {
            int initialLength = MuPDFWrapper.pdf_dict_len(Context.Ptr, Ptr);
            MuPDFWrapper.pdf_dict_del(Context.Ptr, Ptr, (int)key);
            // Removal is detected by a change in length, so an absent key returns false.
            bool retVal = (initialLength != MuPDFWrapper.pdf_dict_len(Context.Ptr, Ptr));
            GC.KeepAlive(this);
            return retVal;
        }

        /// <summary>
        /// Creates a deep clone of the dictionary
        /// </summary>
        public unsafe PdfDictionary DeepClone()
        {
            // The copy is a new object independent of the source dictionary.
            PdfDictionary result = new PdfDictionary(MuPDFWrapper.pdf_deep_copy_obj(Context.Ptr, Ptr));
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        public override String ToString()
        {
            PdfName type = Type;

            String result;
            if (type != null)
            {
                result = "{" + type + "}";
            }
            else
                result = "{}";

            GC.KeepAlive(this);
            return result;
        }

        #endregion

        #region IEnumerable/IEnumerator

        public IEnumerator<KeyValuePair<PdfName, PdfObject>> GetEnumerator()
        {
            // Enumerates by index through the indexer, so pairs come in current native order.
            return new IndexableEnumerator<PdfDictionary, KeyValuePair<PdfName, PdfObject>>(this);
        }

        public virtual IEnumerator GetEnumeratorBase()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns> An <see cref="T:System.Collections.IEnumerator"/>  that can be used to iterate through the collection</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumeratorBase();
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfDictionary"/> class.
        /// </summary>
        /// <param name="obj">
        /// The object.
        /// </param>
        internal unsafe PdfDictionary(pdf_obj* obj)
            : base(obj)
        {
        }
        #endregion

        #region Operator Overrides

        /// <summary>
        /// Sets or retreives the value of the dictionary item with the specified key
        /// </summary>
        /// <param name="key">Key to use for retrieval.</param>
        public unsafe PdfObject this[PdfName key]
        {
            get
            {
                PdfObject result = Wrap(MuPDFWrapper.pdf_dict_get(Context.Ptr, Ptr, key.Ptr));
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                // Plain put, so the dictionary takes its own reference and the caller keeps value.
                MuPDFWrapper.pdf_dict_put(Context.Ptr, Ptr, key.Ptr, value.Ptr);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Sets or retrieves the value of the dictionary item with the specified key
        /// </summary>
        /// <param name="key">Key to use for retrieval.</param>
        public unsafe PdfObject this[PdfNames key]
        {
            get
            {
                PdfObject result = Wrap(MuPDFWrapper.pdf_dict_get(Context.Ptr, Ptr, (int)key));
                GC.KeepAlive(this);
                return result;
            }
            set
            {
                MuPDFWrapper.pdf_dict_put(Context.Ptr, Ptr, (int)key, value.Ptr);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Accesses the item in the collection with the specified index.
        /// </summary>
        public virtual KeyValuePair<PdfName, PdfObject> this[int index]
        {
            get
            {
                // Key and value are fetched separately by the same index.
                KeyValuePair<PdfName, PdfObject> result = new KeyValuePair<PdfName, PdfObject>(GetKey(index), GetValue(index));
                GC.KeepAlive(this);
                return result;
            }
        }

        #endregion
    }
}
