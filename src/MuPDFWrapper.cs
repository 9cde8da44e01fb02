/*
 * Declares the native calls of the one shared library, each taking the library's single context
 * pointer first. Some are bound by MuPDF's own name. Others use an EntryPoint to reach a wrapper
 * in the project's C code while keeping MuPDF's name on the C# side, so callers see one naming
 * scheme. Several dictionary calls get overloads taking an int key, which is cast to a pointer for
 * MuPDF's predefined names. Pointers come back raw; the wrapping classes check for null and throw
 * MuException with the context's caught message.
 */
using System;
using System.Runtime.InteropServices;

namespace MuPDF
{
    /// <summary>
    /// Native entry points: MuPDF 1.21.1 by its own names, and the fz_try wrappers of
    /// src/native/mupdfnative.c, all in the one shared library the build links.
    /// </summary>
    internal static unsafe class MuPDFWrapper
    {
        /// <summary>
        /// The runtime resolves this bare name with its usual probing, for example mupdfnative.dll
        /// on Windows or libmupdfnative.so on Linux.
        /// </summary>
        private const string Lib = "mupdfnative";

        /// <summary>
        /// Both constants are zero, for the int fields passthrough and hidden that pdf_processor
        /// declares after usage.
        /// </summary>
        internal const int DEFAULT_PASSTHROUGH = 0;
        internal const int DEFAULT_HIDDEN = 0;

        /// <summary>
        /// Only a and d are set to 1 and the rest stay 0, giving the identity matrix [1 0 0 1 0 0];
        /// as a value type it is copied whenever it is passed.
        /// </summary>
        internal static readonly fz_matrix fz_identity = new fz_matrix { a = 1, d = 1 };

        #region Context, documents, pixmaps, text pages

        /// <summary>
        /// Called once, by the initializer of Context.Ptr.
        /// </summary>
        [DllImport(Lib)]
        internal static extern fz_context* mupdfnative_new_context();

        /// <summary>
        /// Returns a pointer to a null-terminated C string held by the context, not a copy;
        /// MuException.FromContext turns it into a managed string straight away.
        /// </summary>
        [DllImport(Lib)]
        internal static extern sbyte* fz_caught_message(fz_context* ctx);

        /// <summary>
        /// The file name is marshalled as UTF-8, so non-ASCII paths reach the C side as UTF-8
        /// bytes; a null result means failure.
        /// </summary>
        [DllImport(Lib)]
        internal static extern pdf_document* mupdfnative_open_document(fz_context* ctx, [MarshalAs(UnmanagedType.LPUTF8Str)] string filename);

        [DllImport(Lib)]
        internal static extern void pdf_drop_document(fz_context* ctx, pdf_document* doc);

        /// <summary>
        /// A null result means the wrapper caught an error, which Document.LoadPage turns into a
        /// MuException.
        /// </summary>
        [DllImport(Lib)]
        internal static extern pdf_page* mupdfnative_load_page(fz_context* ctx, pdf_document* doc, int number);

        /// <summary>A pdf_page starts with its fz_page.</summary>
        [DllImport(Lib)]
        internal static extern void fz_drop_page(fz_context* ctx, pdf_page* page);

        [DllImport(Lib)]
        internal static extern fz_pixmap* mupdfnative_new_pixmap(fz_context* ctx, int width, int height);

        [DllImport(Lib)]
        internal static extern void fz_drop_pixmap(fz_context* ctx, fz_pixmap* pix);

        [DllImport(Lib)]
        internal static extern fz_stext_page* mupdfnative_new_stext_page(fz_context* ctx, float width, float height);

        [DllImport(Lib)]
        internal static extern void fz_drop_stext_page(fz_context* ctx, fz_stext_page* page);

        #endregion

        #region Devices

        /// <summary>
        /// The transform travels by value as six sequential floats, converted from Matrix by its
        /// implicit operator.
        /// </summary>
        [DllImport(Lib, EntryPoint = "mupdfnative_new_draw_device")]
        internal static extern fz_device* fz_new_draw_device(fz_context* ctx, fz_matrix transform, fz_pixmap* dest);

        /// <summary>
        /// The options pointer is an IntPtr so a caller can pass IntPtr.Zero for a C null.
        /// </summary>
        [DllImport(Lib, EntryPoint = "mupdfnative_new_stext_device")]
        internal static extern fz_device* fz_new_stext_device(fz_context* ctx, fz_stext_page* page, IntPtr options);

        [DllImport(Lib, EntryPoint = "mupdfnative_close_device")]
        internal static extern int CloseDevice(fz_context* ctx, fz_device* dev);

        [DllImport(Lib)]
        internal static extern void fz_drop_device(fz_context* ctx, fz_device* dev);

        /// <summary>
        /// The hints are the int value of DeviceHints flags, and they are ORed into the device's
        /// hints: enabling 1 | 2 gives 3.
        /// </summary>
        [DllImport(Lib)]
        internal static extern void fz_enable_device_hints(fz_context* ctx, fz_device* dev, int hints);

        /// <summary>
        /// Clears only the given bits: disabling 1 from 3 leaves 2.
        /// </summary>
        [DllImport(Lib)]
        internal static extern void fz_disable_device_hints(fz_context* ctx, fz_device* dev, int hints);

        #endregion

        #region Streams and buffers

        /// <summary>
        /// The length is nint so it matches the native size_t width on both 32-bit and 64-bit
        /// processes.
        /// </summary>
        [DllImport(Lib, EntryPoint = "mupdfnative_open_memory")]
        internal static extern fz_stream* fz_open_memory(fz_context* ctx, byte* data, nint len);

        /// <summary>
        /// The ints are the CCITTFaxDecode parameters of the PDF standard: Columns, Rows, K, then
        /// EndOfLine, EncodedByteAlign, EndOfBlock and BlackIs1 passed as 0 or 1.
        /// </summary>
        [DllImport(Lib, EntryPoint = "mupdfnative_open_faxd")]
        internal static extern fz_stream* fz_open_faxd(fz_context* ctx, fz_stream* chain, int columns, int rows, int k,
            int end_of_line, int encoded_byte_align, int end_of_block, int black_is_1);

        [DllImport(Lib)]
        internal static extern fz_buffer* mupdfnative_read_all(fz_context* ctx, fz_stream* stm, nint max);

        [DllImport(Lib)]
        internal static extern void fz_drop_stream(fz_context* ctx, fz_stream* stm);

        /// <summary>
        /// Adds a reference and returns the same buffer; each keep needs a matching fz_drop_buffer.
        /// </summary>
        [DllImport(Lib)]
        internal static extern fz_buffer* fz_keep_buffer(fz_context* ctx, fz_buffer* buf);

        [DllImport(Lib)]
        internal static extern void fz_drop_buffer(fz_context* ctx, fz_buffer* buf);

        [DllImport(Lib)]
        internal static extern void fz_clear_buffer(fz_context* ctx, fz_buffer* buf);

        [DllImport(Lib)]
        internal static extern void fz_terminate_buffer(fz_context* ctx, fz_buffer* buf);

        [DllImport(Lib)]
        internal static extern sbyte* fz_string_from_buffer(fz_context* ctx, fz_buffer* buf);

        /// <summary>
        /// The count and size are nint so they keep the native size_t width.
        /// </summary>
        [DllImport(Lib)]
        internal static extern void* fz_calloc(fz_context* ctx, nint count, nint size);

        [DllImport(Lib)]
        internal static extern void fz_free(fz_context* ctx, void* p);

        #endregion

        #region Processor

        /// <summary>
        /// Allocates a processor block of the given byte size, which lets a caller size it for
        /// pdf_processor including the fields the project's C code appends after MuPDF's own; it is
        /// returned as void* for the caller to cast.
        /// </summary>
        [DllImport(Lib)]
        internal static extern void* pdf_new_processor(fz_context* ctx, int size);

        [DllImport(Lib)]
        internal static extern void pdf_close_processor(fz_context* ctx, pdf_processor* proc);

        [DllImport(Lib)]
        internal static extern void pdf_drop_processor(fz_context* ctx, pdf_processor* proc);

        /// <summary>
        /// The C file's page processing: the page's resources and contents through the processor,
        /// then closing it. False after a MuPDF error.
        /// </summary>
        [DllImport(Lib, EntryPoint = "mupdfnative_process_contents")]
        internal static extern bool pdf_process_contents(fz_context* ctx, pdf_processor* proc, pdf_document* doc, pdf_page* page, void* cookie);

        #endregion

        #region Objects

        /// <summary>
        /// Adds a reference to a PDF object; it must be balanced by pdf_drop_obj.
        /// </summary>
        [DllImport(Lib)]
        internal static extern pdf_obj* pdf_keep_obj(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern void pdf_drop_obj(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern int pdf_obj_is_dirty(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern void pdf_dirty_obj(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern void pdf_clean_obj(fz_context* ctx, pdf_obj* obj);

        /// <summary>
        /// This and the pdf_is_* calls below return a C int, nonzero for true, so results are
        /// tested against 0.
        /// </summary>
        [DllImport(Lib)]
        internal static extern int pdf_is_indirect(fz_context* ctx, pdf_obj* obj);

        /// <summary>Also true for the resolved dictionary of a stream object.</summary>
        [DllImport(Lib, EntryPoint = "mupdfnative_is_stream")]
        internal static extern int pdf_is_stream(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern int pdf_is_name(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern int pdf_is_null(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern int pdf_is_bool(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern int pdf_is_int(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern int pdf_is_real(fz_context* ctx, pdf_obj* obj);

        /// <summary>
        /// Nonzero for both integer and real objects.
        /// </summary>
        [DllImport(Lib)]
        internal static extern int pdf_is_number(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern int pdf_is_string(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern int pdf_is_array(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern int pdf_is_dict(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern int pdf_to_int(fz_context* ctx, pdf_obj* obj);

        /// <summary>
        /// Reads values that do not fit in the 32-bit pdf_to_int.
        /// </summary>
        [DllImport(Lib)]
        internal static extern long pdf_to_int64(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern float pdf_to_real(fz_context* ctx, pdf_obj* obj);

        /// <summary>
        /// The name's characters stay in MuPDF's memory; they are not copied.
        /// </summary>
        [DllImport(Lib)]
        internal static extern sbyte* pdf_to_name(fz_context* ctx, pdf_obj* obj);

        /// <summary>
        /// The byte length of a PDF string, which may contain zero bytes, so the length must be
        /// used rather than a terminator.
        /// </summary>
        [DllImport(Lib)]
        internal static extern uint pdf_to_str_len(fz_context* ctx, pdf_obj* obj);

        /// <summary>
        /// Decodes a PDF text string, PDFDocEncoding or UTF-16BE with its byte order mark, into
        /// UTF-8 characters owned by MuPDF.
        /// </summary>
        [DllImport(Lib)]
        internal static extern sbyte* pdf_to_text_string(fz_context* ctx, pdf_obj* obj);

        /// <summary>
        /// The managed string is marshalled as UTF-8; the new object comes back holding one
        /// reference for the caller to drop.
        /// </summary>
        [DllImport(Lib)]
        internal static extern pdf_obj* pdf_new_text_string(fz_context* ctx, [MarshalAs(UnmanagedType.LPUTF8Str)] string s);

        [DllImport(Lib)]
        internal static extern void pdf_set_int(fz_context* ctx, pdf_obj* obj, long i);

        /// <summary>
        /// Follows references until it reaches an object that is not a reference.
        /// </summary>
        [DllImport(Lib)]
        internal static extern pdf_obj* pdf_resolve_indirect_chain(fz_context* ctx, pdf_obj* obj);

        /// <summary>
        /// Returns 0 when the two objects are equal.
        /// </summary>
        [DllImport(Lib)]
        internal static extern int pdf_objcmp(fz_context* ctx, pdf_obj* a, pdf_obj* b);

        [DllImport(Lib)]
        internal static extern pdf_obj* pdf_deep_copy_obj(fz_context* ctx, pdf_obj* obj);

        /// <summary>Takes a stream's reference or its resolved dictionary.</summary>
        [DllImport(Lib, EntryPoint = "mupdfnative_open_stream")]
        internal static extern fz_stream* pdf_open_stream(fz_context* ctx, pdf_obj* obj);

        /// <summary>
        /// Opens the stream's bytes as stored, without running its filters; pdf_open_stream decodes
        /// them.
        /// </summary>
        [DllImport(Lib, EntryPoint = "mupdfnative_open_raw_stream")]
        internal static extern fz_stream* pdf_open_raw_stream(fz_context* ctx, pdf_obj* obj);

        [DllImport(Lib)]
        internal static extern int pdf_array_len(fz_context* ctx, pdf_obj* array);

        /// <summary>
        /// An index outside 0 to length - 1 gives a null pointer, which PdfArray wraps as PdfNull.
        /// </summary>
        [DllImport(Lib)]
        internal static extern pdf_obj* pdf_array_get(fz_context* ctx, pdf_obj* array, int i);

        [DllImport(Lib)]
        internal static extern int pdf_dict_len(fz_context* ctx, pdf_obj* dict);

        /// <summary>
        /// Keys and values are read by position, from 0 to pdf_dict_len - 1.
        /// </summary>
        [DllImport(Lib)]
        internal static extern pdf_obj* pdf_dict_get_key(fz_context* ctx, pdf_obj* dict, int i);

        [DllImport(Lib)]
        internal static extern pdf_obj* pdf_dict_get_val(fz_context* ctx, pdf_obj* dict, int i);

        [DllImport(Lib)]
        internal static extern pdf_obj* pdf_dict_get(fz_context* ctx, pdf_obj* dict, pdf_obj* key);

        /// <summary>
        /// Looks up the key, then the abbreviated key if the first is absent, as with inline image
        /// dictionaries that may use /W for /Width.
        /// </summary>
        [DllImport(Lib)]
        internal static extern pdf_obj* pdf_dict_geta(fz_context* ctx, pdf_obj* dict, pdf_obj* key, pdf_obj* abbrev);

        /// <summary>
        /// Looks in the dictionary, then up its /Parent chain, as page attributes are inherited in
        /// the page tree.
        /// </summary>
        [DllImport(Lib)]
        internal static extern pdf_obj* pdf_dict_get_inheritable(fz_context* ctx, pdf_obj* dict, pdf_obj* key);

        [DllImport(Lib)]
        internal static extern void pdf_dict_put(fz_context* ctx, pdf_obj* dict, pdf_obj* key, pdf_obj* val);

        /// <summary>
        /// Unlike pdf_dict_put, this takes over the caller's reference to the value and drops it
        /// after inserting.
        /// </summary>
        [DllImport(Lib)]
        internal static extern void pdf_dict_put_drop(fz_context* ctx, pdf_obj* dict, pdf_obj* key, pdf_obj* val);

        [DllImport(Lib)]
        internal static extern void pdf_dict_put_date(fz_context* ctx, pdf_obj* dict, pdf_obj* key, long time);

        [DllImport(Lib)]
        internal static extern void pdf_dict_del(fz_context* ctx, pdf_obj* dict, pdf_obj* key);

        [DllImport(Lib)]
        internal static extern void pdf_sort_dict(fz_context* ctx, pdf_obj* dict);

        // A predefined name passed as an int is cast to its pointer value before the native call.

        internal static pdf_obj* pdf_dict_get(fz_context* ctx, pdf_obj* dict, int key)
        {
            // MuPDF encodes its predefined names as small integers in pointer form and recognises
            // them without dereferencing, so the int becomes a pointer here rather than pointing
            // at an object.
            return pdf_dict_get(ctx, dict, (pdf_obj*)key);
        }

        internal static pdf_obj* pdf_dict_geta(fz_context* ctx, pdf_obj* dict, int key, int abbrev)
        {
            return pdf_dict_geta(ctx, dict, (pdf_obj*)key, (pdf_obj*)abbrev);
        }

        internal static pdf_obj* pdf_dict_get_inheritable(fz_context* ctx, pdf_obj* dict, int key)
        {
            return pdf_dict_get_inheritable(ctx, dict, (pdf_obj*)key);
        }

        internal static void pdf_dict_put(fz_context* ctx, pdf_obj* dict, int key, pdf_obj* val)
        {
            pdf_dict_put(ctx, dict, (pdf_obj*)key, val);
        }

        internal static void pdf_dict_put_drop(fz_context* ctx, pdf_obj* dict, int key, pdf_obj* val)
        {
            pdf_dict_put_drop(ctx, dict, (pdf_obj*)key, val);
        }

        internal static void pdf_dict_put_date(fz_context* ctx, pdf_obj* dict, int key, long time)
        {
            pdf_dict_put_date(ctx, dict, (pdf_obj*)key, time);
        }

        internal static void pdf_dict_del(fz_context* ctx, pdf_obj* dict, int key)
        {
            pdf_dict_del(ctx, dict, (pdf_obj*)key);
        }

        #endregion
    }
}
