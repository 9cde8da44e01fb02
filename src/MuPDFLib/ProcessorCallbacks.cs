/*
 * Declares the delegate signatures that native PDF content-stream processing calls back into, one
 * per parameter shape. Every signature starts with the context and processor pointers and adds
 * only the operator's own operands. Each carries the Cdecl attribute, so a function pointer made
 * from an instance uses the caller-cleans-stack convention that native code expects. Any delegate
 * instance turned into a function pointer must stay referenced from managed code for as long as
 * native code may call it. Otherwise the collector can reclaim it and leave a dangling pointer.
 */
using System.Runtime.InteropServices;

namespace MuPDFLib;

/// <summary>
/// The color is passed as a pointer plus a count. Only the first n floats at color may be read; for
/// example, n of 3 means three components.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorColorCallbackDelegate(fz_context* ctx, pdf_processor* proc, int n, float* color);

/// <summary>
/// Pairs a resource name with an already resolved colorspace pointer, so the handler gets both the
/// name and the object.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorStringColorCallbackDelegate(fz_context* ctx, pdf_processor* proc, sbyte* name, fz_colorspace* cs);

/// <summary>
/// The gray, RGB and CMYK shapes pass their components by value, so no pointer lifetime has to be
/// managed for them.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorGrayCallbackDelegate(fz_context* ctx, pdf_processor* proc, float gray);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorRGBCallbackDelegate(fz_context* ctx, pdf_processor* proc, float r, float g, float b);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorCMYKCallbackDelegate(fz_context* ctx, pdf_processor* proc, float c, float m, float y, float k);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorShadingCallbackDelegate(fz_context* ctx, pdf_processor* proc, sbyte* name, fz_shade* shade);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorInlineImageCallbackDelegate(fz_context* ctx, pdf_processor* proc, fz_image* image, sbyte* colorspace_name);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorCallbackDelegate(fz_context* ctx, pdf_processor* proc);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorStringCallbackDelegate(fz_context* ctx, pdf_processor* proc, sbyte* str);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorStringFontCallbackDelegate(fz_context* ctx, pdf_processor* proc, sbyte* name, pdf_font_desc* font, float size);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorTagWithPropertiesCallbackDelegate(fz_context* ctx, pdf_processor* proc, sbyte* tag, pdf_obj* raw, pdf_obj* cooked);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorResourceCallbackDelegate(fz_context* ctx, pdf_processor* proc, pdf_obj* res);

/// <summary>
/// The only shape that returns a value: a pdf_obj pointer handed back to the native caller.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate pdf_obj* ProcessorRetObjCallbackDelegate(fz_context* ctx, pdf_processor* proc);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorObjCallbackDelegate(fz_context* ctx, pdf_processor* proc, pdf_obj* obj);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorObjFloatCallbackDelegate(fz_context* ctx, pdf_processor* proc, pdf_obj* obj, float value);

/// <summary>
/// The six floats are the a to f entries of a 2D affine matrix, in that order.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorMatrixCallbackDelegate(fz_context* ctx, pdf_processor* proc, float a, float b, float c, float d, float e, float f);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorFloatCallbackDelegate(fz_context* ctx, pdf_processor* proc, float value);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorIntCallbackDelegate(fz_context* ctx, pdf_processor* proc, int value);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorPointCallbackDelegate(fz_context* ctx, pdf_processor* proc, float x, float y);

/// <summary>
/// The full curve shape carries both control points and the end point.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorCurveCallbackDelegate(fz_context* ctx, pdf_processor* proc, float x1, float y1, float x2, float y2, float x3, float y3);

/// <summary>
/// This shape omits the first control point and keeps the second control point and the end point.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorCurveVCallbackDelegate(fz_context* ctx, pdf_processor* proc, float x2, float y2, float x3, float y3);

/// <summary>
/// This shape omits the second control point and keeps the first control point and the end point.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorCurveYCallbackDelegate(fz_context* ctx, pdf_processor* proc, float x1, float y1, float x3, float y3);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorRectCallbackDelegate(fz_context* ctx, pdf_processor* proc, float x, float y, float w, float h);

/// <summary>
/// The byte count comes in len, so exactly len bytes are read from text rather than scanning for a
/// terminator.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorTextCallbackDelegate(fz_context* ctx, pdf_processor* proc, sbyte* text, uint len);

/// <summary>
/// Two floats come before the string, and its length is again passed explicitly in len.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorFloatFloatTextCallbackDelegate(fz_context* ctx, pdf_processor* proc, float aw, float ac, sbyte* str, uint len);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorType3FontGlyphDelegate(fz_context* ctx, pdf_processor* proc, float wx, float wy, float llx, float lly, float urx, float ury);

/// <summary>
/// bc comes with no count of its own, and luminosity is passed as an int rather than a bool.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorExtGStateSMaskDelegate(fz_context* ctx, pdf_processor* proc, pdf_obj* smask, fz_colorspace* smask_cs, float* bc, int luminosity, pdf_obj* tr);

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorImageXObjectCallbackDelegate(fz_context* ctx, pdf_processor* proc, sbyte* name, fz_image* image);

/// <summary>
/// Like the image XObject shape, except the form arrives as a raw pdf_obj rather than a decoded
/// image.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
unsafe delegate void ProcessorFormXObjectCallbackDelegate(fz_context* ctx, pdf_processor* proc, sbyte* name, pdf_obj* form);
