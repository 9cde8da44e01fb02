using System;

namespace MuPDF
{
    /// <summary>
    /// Opaque structure type for representing an instance
    /// of the pdf_obj structure.
    /// </summary>
    public unsafe class PdfObject : IDisposable, IEquatable<PdfObject>
    {
        #region Fields

        /// <summary>
        /// Referenced object pointer.
        /// </summary>
        private pdf_obj* _obj;

        /// <summary>
        /// Referenced context pointer.
        /// </summary>
        private fz_context* _ctx;

        #endregion

        #region Is Type Methods

        /// <summary>
        /// Reads or sets the object's modified flag; setting false calls pdf_clean_obj.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                bool result = MuPDFWrapper.pdf_obj_is_dirty(_ctx, _obj) != 0;

                GC.KeepAlive(this);
                return result;
            }

            set
            {
                if (value)
                    MuPDFWrapper.pdf_dirty_obj(_ctx, _obj);
                else
                    MuPDFWrapper.pdf_clean_obj(_ctx, _obj);

                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Classifies the object without allocating a typed wrapper, using the same rules as Wrap.
        /// </summary>
        public virtual Kind TypeKind
        {
            get
            {
                if (_obj == null)
                    return Kind.Null;
                // Pointer values 1 and 2 are the built-in true and false constants, not real
                // addresses.
                if (_obj == (pdf_obj*)1 || _obj == (pdf_obj*)2)
                    return Kind.Boolean;
                // Any other pointer below 587 is a predefined name constant rather than a heap
                // object.
                if (_obj < (pdf_obj*)587)
                    return Kind.Name;

                // For heap objects, the kind tag byte sits at offset 2 in the native structure.
                switch ((char)*((byte*)_obj + 2))
                {
                    case 'a':
                        return Kind.Array;

                    case 'd':
                        {
                            // Streams share the dictionary tag, so pdf_is_stream tells them apart.
                            Kind result = MuPDFWrapper.pdf_is_stream(_ctx, _obj) != 0 ? Kind.Stream : Kind.Dictionary;
                            GC.KeepAlive(this);
                            return result;
                        }

                    case 'f':
                        return Kind.Float;

                    case 'i':
                        return Kind.Integer;

                    case 'n':
                        return Kind.Name;

                    case 'r':
                        return Kind.Reference;

                    case 's':
                        return Kind.String;

                    default:
                        {
                            GC.KeepAlive(this);
                            return Kind.Unknown;
                        }
                }
            }
        }

        public bool IsIndirect
        {
            get
            {
                bool result = MuPDFWrapper.pdf_is_indirect(_ctx, _obj) != 0;

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Tests whether an object is a stream.
        /// </summary>
        public bool IsStream
        {
            get
            {
                bool result = MuPDFWrapper.pdf_is_stream(_ctx, _obj) != 0;

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Tests whether an object is a name.
        /// </summary>
        public bool IsName
        {
            get
            {
                bool result = MuPDFWrapper.pdf_is_name(_ctx, _obj) != 0;

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Tests whether an object is null.
        /// </summary>
        public bool IsNull
        {
            get
            {
                bool result = MuPDFWrapper.pdf_is_null(_ctx, _obj) != 0;

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Tests whether an object is a boolean.
        /// </summary>
        public bool IsBoolean
        {
            get
            {
                bool result = MuPDFWrapper.pdf_is_bool(_ctx, _obj) != 0;

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Tests whether an object is an integer.
        /// </summary>
        public bool IsInteger
        {
            get
            {
                bool result = MuPDFWrapper.pdf_is_int(_ctx, _obj) != 0;

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Tests whether an object is a float.
        /// </summary>
        public bool IsFloat
        {
            get
            {
                bool result = MuPDFWrapper.pdf_is_real(_ctx, _obj) != 0;

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Tests whether an object is a number.
        /// </summary>
        public bool IsNumber
        {
            get
            {
                bool result = MuPDFWrapper.pdf_is_number(_ctx, _obj) != 0;

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Tests whether an object is a string.
        /// </summary>
        public bool IsString
        {
            get
            {
                bool result = MuPDFWrapper.pdf_is_string(_ctx, _obj) != 0;

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Tests whether an object is an array.
        /// </summary>
        public bool IsArray
        {
            get
            {
                bool result = MuPDFWrapper.pdf_is_array(_ctx, _obj) != 0;

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Tests whether an object is a dictionary.
        /// </summary>
        public bool IsDictionary
        {
            get
            {
                bool result = MuPDFWrapper.pdf_is_dict(_ctx, _obj) != 0;

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Tests whether an object is one of the builtin implicit predefined constant objects
        /// (null, false, true).
        /// </summary>
        public bool IsPredefined
        {
            get
            {
                // True for null, the boolean constants and every predefined name, since all of
                // these are encoded as pointers below 587.
                return _obj < (pdf_obj*)587;
            }
        }

        #endregion
        #region Value Methods

        public int IntegerValue
        {
            get
            {
                int result = MuPDFWrapper.pdf_to_int(_ctx, _obj);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// The full 64-bit value, so values outside the int range are kept.
        /// </summary>
        public long LongValue
        {
            get
            {
                long result = MuPDFWrapper.pdf_to_int64(_ctx, _obj);
                GC.KeepAlive(this);
                return result;
            }
        }

        public float FloatValue
        {
            get
            {
                float result = MuPDFWrapper.pdf_to_real(_ctx, _obj);
                GC.KeepAlive(this);
                return result;
            }
        }

        public PdfObject UnderlyingObject
        {
            get
            {
                PdfObject result;
                // An indirect object is followed to its final target; a direct object is returned
                // as itself.
                if (MuPDFWrapper.pdf_is_indirect(_ctx, _obj) != 0)
                    result = Wrap(MuPDFWrapper.pdf_resolve_indirect_chain(_ctx, _obj));
                else
                    result = this;
                return result;
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Marks the object as modified.
        /// </summary>
        public void MarkDirty()
        {
            MuPDFWrapper.pdf_dirty_obj(_ctx, _obj);
            GC.KeepAlive(this);
        }

        #endregion
        #region Overridden Operator Methods

        /// <summary>
        /// Two null references compare equal; one null is never equal; otherwise the native content
        /// comparison decides.
        /// </summary>
        public static bool operator ==(PdfObject x, PdfObject y)
        {
            bool result;
            if (ReferenceEquals(x, y))
                result = true;
            else
                result = !ReferenceEquals(x, null) && !ReferenceEquals(y, null) && (MuPDFWrapper.pdf_objcmp(x._ctx, x._obj, y._obj) == 0);

            return result;
        }

        public static bool operator !=(PdfObject x, PdfObject y)
        {
            bool result;
            if (ReferenceEquals(x, y))
                result = false;
            else
                result = !(!ReferenceEquals(x, null) && !ReferenceEquals(y, null) && (MuPDFWrapper.pdf_objcmp(x._ctx, x._obj, y._obj) == 0));
            return result;
        }

        /// <summary>
        /// Unlike operator ==, this overload compares pointer identity, not content.
        /// </summary>
        public override bool Equals(object obj)
        {
            PdfObject objB = obj as PdfObject;
            return objB != null && _obj == objB._obj;
        }

        public virtual bool Equals(PdfObject other)
        {
            // Content comparison via pdf_objcmp, so distinct objects with equal values are equal.
            bool result = (other != null)
                          && (MuPDFWrapper.pdf_objcmp(_ctx, _obj, other._obj) == 0);
            GC.KeepAlive(this);
            return result;
        }

        public override int GetHashCode()
        {
            // Hashes the native kind (null, true and false by their pointer; names, predefined or
            // not, alike): objects equal by pointer or by pdf_objcmp content always share it.
            int result = _obj < (pdf_obj*)3 ? (int)_obj : _obj < (pdf_obj*)587 ? 'n' : *((byte*)_obj + 2);
            GC.KeepAlive(this);
            return result;
        }

        public override String ToString()
        {
            String result = TypeKind.ToString();
            GC.KeepAlive(this);
            return result;
        }

        #endregion

        internal PdfObject(pdf_obj* obj)
        {
            _obj = obj;
            // Constants below 587 are not reference counted, so they get no keep and no context.
            if (obj >= (pdf_obj*)587)
            {
                // A null context later tells ReleaseHandle there is no reference to drop.
                _ctx = Context.Ptr;
                MuPDFWrapper.pdf_keep_obj(_ctx, obj);
            }
            GC.KeepAlive(this);
        }

        #region Finalizer

        /// <summary>
        /// Finalizes an instance of the <see cref="PdfObject"/> class.
        /// </summary>
        ~PdfObject()
        {
            // Unlike Device and Stream, objects are also released on finalization.
            ReleaseHandle();
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Returns the referenced document context pointer.
        /// </summary>
        internal fz_context* Ctx
        {
            get
            {
                return _ctx;
            }
        }

        /// <summary>
        /// Returns the referenced object pointer.
        /// </summary>
        internal pdf_obj* Ptr
        {
            get
            {
                return _obj;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps a native pointer to the most specific wrapper type; null maps to the shared
        /// PdfNull.
        /// </summary>
        internal static PdfObject Wrap(pdf_obj* obj)
        {
            PdfObject retVal;
            if (obj == null)
                retVal = PdfNull.Instance;
            else if (obj == (pdf_obj*)1)
                retVal = PdfBoolean.True;
            else if (obj == (pdf_obj*)2)
                retVal = PdfBoolean.False;
            else if (obj < (pdf_obj*)587)
                retVal = new PdfName(obj);
            else
            {
                // Reads the same kind tag byte at offset 2 used by TypeKind.
                byte objectKind = *((byte*)obj + 2);

                switch ((char)objectKind)
                {
                    case 'a':
                        retVal = new PdfArray(obj);
                        break;

                    case 'd':
                        retVal = MuPDFWrapper.pdf_is_stream(Context.Ptr, obj) != 0
                            ? (PdfObject)new PdfStream(obj)
                            : new PdfDictionary(obj);
                        break;

                    case 'f':
                        retVal = new PdfFloat(obj);
                        break;

                    case 'i':
                        retVal = new PdfInteger(obj);
                        break;

                    case 'n':
                        retVal = new PdfName(obj);
                        break;

                    case 'r':
                        retVal = new PdfReference(obj);
                        break;

                    case 's':
                        retVal = new PdfString(obj);
                        break;

                    default:
                        // An unrecognised tag throws here, whereas TypeKind returns Unknown.
                        throw new MuException("Invalid object kind: " + objectKind);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Wraps the object; with resolve set, an indirect object is resolved first.
        /// </summary>
        internal static PdfObject Wrap(pdf_obj* obj, bool resolve)
        {
            if (resolve)
                obj = MuPDFWrapper.pdf_resolve_indirect_chain(Context.Ptr, obj);
            return Wrap(obj);
        }

        /// <summary>
        /// Makes a new PDF text string object from the string; the caller owns the reference.
        /// </summary>
        internal static pdf_obj* NewPdfString(string value)
        {
            return MuPDFWrapper.pdf_new_text_string(Context.Ptr, value);
        }

        /// <summary>
        /// Releases the instance reference.
        /// </summary>
        private void ReleaseHandle()
        {
            // Skips constants and already released objects, so calling it again does nothing.
            if (_obj != null && _ctx != null)
            {
                MuPDFWrapper.pdf_drop_obj(_ctx, _obj);
                _obj = null;
                _ctx = null;
            }
        }

        #endregion
        #region IDisposable Implementation

        /// <summary>
        /// Releases resources held by this instance.
        /// </summary>
        /// <param name="programmatic">Whether this method was called programmatically.</param>
        protected virtual void Dispose(bool programmatic)
        {
            // Both paths release the same way, because ReleaseHandle already guards against
            // running twice.
            if (programmatic)
            {
                ReleaseHandle();
            }
            else
            {
                // called by GC
                ReleaseHandle();
            }
        }


        /// <summary>
        /// Releases resources held by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time
            GC.SuppressFinalize(this);

            //(Needed by .Net)
            GC.KeepAlive(this);
        }

        #endregion
    }
}
