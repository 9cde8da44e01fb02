using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;


namespace MuPDF
{
    /// <summary>
    /// Processor class enables processing PDF pages content using user-defined per-operator callbacks.
    /// This class must be derived with overrides calling the base class method if needed.
    /// </summary>
    public partial class Processor : IDisposable
    {
        /// <summary>
        /// Native processor owned by this instance. It is null until Init runs and again after
        /// CloseProcessor, and IsClosed and Init both test for that.
        /// </summary>
        unsafe private pdf_processor* _processor;

        /// <summary>
        /// GCHandles for _processor callback functions
        /// </summary>
        private GCHandle _BeginTextHandle;
        /// <summary>
        /// Each handle keeps one callback delegate reachable while native code holds its function
        /// pointer. A delegate collected while the processor is live would leave a pointer the
        /// native side still calls.
        /// </summary>
        private GCHandle _EndTextHandle;
        private GCHandle _ShowTextHandle;
        private GCHandle _ShowTextNewLineHandle;
        private GCHandle _ShowTextWithPositioningHandle;
        private GCHandle _ShowTextNewLineWithSpacingHandle;
        private GCHandle _SetLineWidthHandle;
        private GCHandle _SetLineJoinHandle;
        private GCHandle _SetLineCapHandle;
        private GCHandle _SetMiterLimitHandle;
        private GCHandle _SetDashPatternHandle;
        private GCHandle _SetRenderingIntentHandle;
        private GCHandle _SetFlatnessHandle;
        private GCHandle _SaveStateHandle;
        private GCHandle _RestoreStateHandle;
        private GCHandle _SetTransformHandle;
        private GCHandle _MoveToHandle;
        private GCHandle _LineToHandle;
        private GCHandle _CurveToHandle;
        private GCHandle _CurveToVHandle;
        private GCHandle _CurveToYHandle;
        private GCHandle _ClosePathHandle;
        private GCHandle _RectangleHandle;
        private GCHandle _StrokePathHandle;
        private GCHandle _CloseAndStrokePathHandle;
        private GCHandle _FillPathHandle;
        private GCHandle _FillPathEvenOddHandle;
        private GCHandle _FillAndStrokePathHandle;
        private GCHandle _FillAndStrokePathEvenOddHandle;
        private GCHandle _CloseFillAndStrokePathHandle;
        private GCHandle _CloseFillAndStrokePathEvenOddHandle;
        private GCHandle _EndPathHandle;
        private GCHandle _ClipPathHandle;
        private GCHandle _ClipPathEvenOddHandle;
        private GCHandle _SetCharSpacingHandle;
        private GCHandle _SetWordSpacingHandle;
        private GCHandle _SetHorizontalScalingHandle;
        private GCHandle _SetLeadingHandle;
        private GCHandle _SetFontHandle;
        private GCHandle _SetTextRenderModeHandle;
        private GCHandle _SetTextRiseHandle;
        private GCHandle _TextMoveHandle;
        private GCHandle _TextMoveSetLeadingHandle;
        private GCHandle _SetTextMatrixHandle;
        private GCHandle _TextNewLineHandle;
        private GCHandle _SetStrokeColorSpaceHandle;
        private GCHandle _SetFillColorSpaceHandle;
        private GCHandle _SetStrokeColorHandle;
        private GCHandle _SetFillColorHandle;
        private GCHandle _SetStrokeGrayHandle;
        private GCHandle _SetFillGrayHandle;
        private GCHandle _SetStrokeRGBHandle;
        private GCHandle _SetFillRGBHandle;
        private GCHandle _SetStrokeCMYKHandle;
        private GCHandle _SetFillCMYKHandle;
        private GCHandle _MPHandle;
        private GCHandle _BMCHandle;
        private GCHandle _BDCHandle;
        private GCHandle _DPHandle;
        private GCHandle _EMCHandle;
        private GCHandle _BXHandle;
        private GCHandle _EXHandle;
        private GCHandle _PushResourcesHandle;
        private GCHandle _PopResourcesHandle;
        private GCHandle _DoFormHandle;
        private GCHandle _DoImageHandle;
        private GCHandle _ShadingHandle;
        private GCHandle _BIHandle;
        private GCHandle _ExtGStateBeginHandle;
        private GCHandle _ExtGStateEndHandle;
        private GCHandle _ExtGStateBMHandle;
        private GCHandle _ExtGStateCAHandle;
        private GCHandle _ExtGStatecaHandle;
        private GCHandle _ExtGStateSMaskHandle;
        private GCHandle _Type3FontSizeHandle;
        private GCHandle _Type3FontGlyphHandle;
        private GCHandle _EndOfDataHandle;
        /// <summary>
        /// Handle for the callback stored in the processor's dummy slot, which reaches End.
        /// </summary>
        private GCHandle _EndHandle;

        /// <summary>
        /// Process page content enabling callbacks for operators
        /// </summary>
        public void ProcessPageContent(Document doc, Page page)
        {
            // Builds the processor and its callbacks on the first call only. Later calls reuse the
            // same native processor and the same delegates.
            Init();
            unsafe
            {
                // The native call below invokes the delegates allocated in Init, so they must stay
                // allocated until it returns.
                // A false result is turned into a managed exception from the context's error
                // state. Hooks already invoked for this page stay invoked, and nothing here undoes
                // them.
                if (!MuPDFWrapper.pdf_process_contents(Context.Ptr, _processor, doc.Ptr, page.Ptr, null))
                    throw MuException.FromContext();
            }
            // Keeps this instance, and with it the delegates, alive until the native call has
            // fully returned.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns TRUE if the processor is finished, e.g. after the EndOfData operator
        /// </summary>
        public bool IsClosed
        {
            get
            {
                unsafe
                {
                    // With no processor allocated this reports false, not true. It is true only
                    // once the native closed flag is nonzero.
                    return _processor != null && (_processor->closed != 0);
                }
            }
        }

        /// <summary>
        /// Releases the native processor and then every callback handle. The processor is closed
        /// and dropped before any handle is freed, so native code cannot reach a freed delegate
        /// during close. The method is safe to call twice: the pointer is nulled and each handle is
        /// freed only if still allocated.
        /// </summary>
        private void CloseProcessor()
        {
            unsafe
            {
                if (_processor != null)
                {
                    // Closing comes before dropping, since dropping releases the memory the close
                    // step works on.
                    MuPDFWrapper.pdf_close_processor(Context.Ptr, _processor);
                    MuPDFWrapper.pdf_drop_processor(Context.Ptr, _processor);
                    // Nulling the pointer lets a later ProcessPageContent call build a fresh
                    // processor through Init, and makes IsClosed report false.
                    _processor = null;
                }

                // Each handle is freed only when it is allocated. A processor that was never
                // built, or a second call, then does nothing here.
                if (_BeginTextHandle.IsAllocated) _BeginTextHandle.Free();
                if (_EndTextHandle.IsAllocated) _EndTextHandle.Free();
                if (_ShowTextHandle.IsAllocated) _ShowTextHandle.Free();
                if (_ShowTextNewLineHandle.IsAllocated) _ShowTextNewLineHandle.Free();
                if (_ShowTextWithPositioningHandle.IsAllocated) _ShowTextWithPositioningHandle.Free();
                if (_ShowTextNewLineWithSpacingHandle.IsAllocated) _ShowTextNewLineWithSpacingHandle.Free();
                if (_SetLineWidthHandle.IsAllocated) _SetLineWidthHandle.Free();
                if (_SetLineJoinHandle.IsAllocated) _SetLineJoinHandle.Free();
                if (_SetLineCapHandle.IsAllocated) _SetLineCapHandle.Free();
                if (_SetMiterLimitHandle.IsAllocated) _SetMiterLimitHandle.Free();
                if (_SetDashPatternHandle.IsAllocated) _SetDashPatternHandle.Free();
                if (_SetRenderingIntentHandle.IsAllocated) _SetRenderingIntentHandle.Free();
                if (_SetFlatnessHandle.IsAllocated) _SetFlatnessHandle.Free();
                if (_SaveStateHandle.IsAllocated) _SaveStateHandle.Free();
                if (_RestoreStateHandle.IsAllocated) _RestoreStateHandle.Free();
                if (_SetTransformHandle.IsAllocated) _SetTransformHandle.Free();
                if (_MoveToHandle.IsAllocated) _MoveToHandle.Free();
                if (_LineToHandle.IsAllocated) _LineToHandle.Free();
                if (_CurveToHandle.IsAllocated) _CurveToHandle.Free();
                if (_CurveToVHandle.IsAllocated) _CurveToVHandle.Free();
                if (_CurveToYHandle.IsAllocated) _CurveToYHandle.Free();
                if (_ClosePathHandle.IsAllocated) _ClosePathHandle.Free();
                if (_RectangleHandle.IsAllocated) _RectangleHandle.Free();
                if (_StrokePathHandle.IsAllocated) _StrokePathHandle.Free();
                if (_CloseAndStrokePathHandle.IsAllocated) _CloseAndStrokePathHandle.Free();
                if (_FillPathHandle.IsAllocated) _FillPathHandle.Free();
                if (_FillPathEvenOddHandle.IsAllocated) _FillPathEvenOddHandle.Free();
                if (_FillAndStrokePathHandle.IsAllocated) _FillAndStrokePathHandle.Free();
                if (_FillAndStrokePathEvenOddHandle.IsAllocated) _FillAndStrokePathEvenOddHandle.Free();
                if (_CloseFillAndStrokePathHandle.IsAllocated) _CloseFillAndStrokePathHandle.Free();
                if (_CloseFillAndStrokePathEvenOddHandle.IsAllocated) _CloseFillAndStrokePathEvenOddHandle.Free();
                if (_EndPathHandle.IsAllocated) _EndPathHandle.Free();
                if (_ClipPathHandle.IsAllocated) _ClipPathHandle.Free();
                if (_ClipPathEvenOddHandle.IsAllocated) _ClipPathEvenOddHandle.Free();
                if (_SetCharSpacingHandle.IsAllocated) _SetCharSpacingHandle.Free();
                if (_SetWordSpacingHandle.IsAllocated) _SetWordSpacingHandle.Free();
                if (_SetHorizontalScalingHandle.IsAllocated) _SetHorizontalScalingHandle.Free();
                if (_SetLeadingHandle.IsAllocated) _SetLeadingHandle.Free();
                if (_SetFontHandle.IsAllocated) _SetFontHandle.Free();
                if (_SetTextRenderModeHandle.IsAllocated) _SetTextRenderModeHandle.Free();
                if (_SetTextRiseHandle.IsAllocated) _SetTextRiseHandle.Free();
                if (_TextMoveHandle.IsAllocated) _TextMoveHandle.Free();
                if (_TextMoveSetLeadingHandle.IsAllocated) _TextMoveSetLeadingHandle.Free();
                if (_SetTextMatrixHandle.IsAllocated) _SetTextMatrixHandle.Free();
                if (_TextNewLineHandle.IsAllocated) _TextNewLineHandle.Free();
                if (_SetStrokeColorSpaceHandle.IsAllocated) _SetStrokeColorSpaceHandle.Free();
                if (_SetFillColorSpaceHandle.IsAllocated) _SetFillColorSpaceHandle.Free();
                if (_SetStrokeColorHandle.IsAllocated) _SetStrokeColorHandle.Free();
                if (_SetFillColorHandle.IsAllocated) _SetFillColorHandle.Free();
                if (_SetStrokeGrayHandle.IsAllocated) _SetStrokeGrayHandle.Free();
                if (_SetFillGrayHandle.IsAllocated) _SetFillGrayHandle.Free();
                if (_SetStrokeRGBHandle.IsAllocated) _SetStrokeRGBHandle.Free();
                if (_SetFillRGBHandle.IsAllocated) _SetFillRGBHandle.Free();
                if (_SetStrokeCMYKHandle.IsAllocated) _SetStrokeCMYKHandle.Free();
                if (_SetFillCMYKHandle.IsAllocated) _SetFillCMYKHandle.Free();
                if (_MPHandle.IsAllocated) _MPHandle.Free();
                if (_BMCHandle.IsAllocated) _BMCHandle.Free();
                if (_BDCHandle.IsAllocated) _BDCHandle.Free();
                if (_DPHandle.IsAllocated) _DPHandle.Free();
                if (_EMCHandle.IsAllocated) _EMCHandle.Free();
                if (_BXHandle.IsAllocated) _BXHandle.Free();
                if (_EXHandle.IsAllocated) _EXHandle.Free();
                if (_DoFormHandle.IsAllocated) _DoFormHandle.Free();
                if (_DoImageHandle.IsAllocated) _DoImageHandle.Free();
                if (_ShadingHandle.IsAllocated) _ShadingHandle.Free();
                if (_BIHandle.IsAllocated) _BIHandle.Free();
                if (_ExtGStateBeginHandle.IsAllocated) _ExtGStateBeginHandle.Free();
                if (_ExtGStateEndHandle.IsAllocated) _ExtGStateEndHandle.Free();
                if (_ExtGStateBMHandle.IsAllocated) _ExtGStateBMHandle.Free();
                if (_ExtGStateCAHandle.IsAllocated) _ExtGStateCAHandle.Free();
                if (_ExtGStatecaHandle.IsAllocated) _ExtGStatecaHandle.Free();
                if (_ExtGStateSMaskHandle.IsAllocated) _ExtGStateSMaskHandle.Free();
                if (_Type3FontSizeHandle.IsAllocated) _Type3FontSizeHandle.Free();
                if (_Type3FontGlyphHandle.IsAllocated) _Type3FontGlyphHandle.Free();
                if (_EndOfDataHandle.IsAllocated) _EndOfDataHandle.Free();
                if (_EndHandle.IsAllocated) _EndHandle.Free();
                // The resource handles are freed last, but they are checked the same way, so the
                // order among handles does not matter once the processor is gone.
                if (_PushResourcesHandle.IsAllocated) _PushResourcesHandle.Free();
                if (_PopResourcesHandle.IsAllocated) _PopResourcesHandle.Free();
            }
            // Make sure C# code doesn't garbage collect the function handles before the processor is closed
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Called when BT (begin text) operator is processed
        /// </summary>
        protected virtual void BeginText()
        {
        }

        /// <summary>
        /// Called when ET (end text) operator is processed
        /// </summary>
        protected virtual void EndText()
        {
        }

        /// <summary>
        /// Called when Tj (show text) operator is processed
        /// </summary>
        protected virtual void ShowText(string text)
        {
        }

        /// <summary>
        /// Called when ' (show text new line) operator is processed
        /// </summary>
        protected virtual void ShowTextNewLine(string text)
        {
        }

        /// <summary>
        /// Called when TJ (show text array) operator is processed
        /// </summary>
        protected virtual void ShowTextWithPositioning(PdfObject array)
        {
        }

        /// <summary>
        /// Called when " (show text new line with spacing) operator is processed
        /// </summary>
        protected virtual void ShowTextNewLineWithSpacing(float aw, float ac, string text)
        {
        }

        /// <summary>
        /// Called when w (set line width) operator is processed
        /// </summary>
        protected virtual void SetLineWidth(float width)
        {
        }

        /// <summary>
        /// Called when j (set line join) operator is processed
        /// </summary>
        protected virtual void SetLineJoin(int linejoin)
        {
        }

        /// <summary>
        /// Called when J (set line cap) operator is processed
        /// </summary>
        protected virtual void SetLineCap(int linecap)
        {
        }

        /// <summary>
        /// Called when M (set miter limit) operator is processed
        /// </summary>
        protected virtual void SetMiterLimit(float limit)
        {
        }

        /// <summary>
        /// Called when d (set dash pattern) operator is processed
        /// </summary>
        protected virtual void SetDashPattern(PdfObject array, float phase)
        {
        }

        /// <summary>
        /// Called when ri (set rendering intent) operator is processed
        /// </summary>
        protected virtual void SetRenderingIntent(string intent)
        {
        }

        /// <summary>
        /// Called when i (set flatness) operator is processed
        /// </summary>
        protected virtual void SetFlatness(float flatness)
        {
        }

        /// <summary>
        /// Called when q (save state) operator is processed
        /// </summary>
        protected virtual void SaveState()
        {
        }

        /// <summary>
        /// Called when Q (restore state) operator is processed
        /// </summary>
        protected virtual void RestoreState()
        {
        }

        /// <summary>
        /// Called when cm (set transform) operator is processed
        /// </summary>
        protected virtual void SetTransform(float a, float b, float c, float d, float e, float f)
        {
        }

        /// <summary>
        /// Called when m (move to) operator is processed
        /// </summary>
        protected virtual void MoveTo(float x, float y)
        {
        }

        /// <summary>
        /// Called when l (line to) operator is processed
        /// </summary>
        protected virtual void LineTo(float x, float y)
        {
        }

        /// <summary>
        /// Called when c (curve to) operator is processed
        /// </summary>
        protected virtual void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3)
        {
        }

        /// <summary>
        /// Called when v (curve to (first point same as current point)) operator is processed
        /// </summary>
        protected virtual void CurveToV(float x2, float y2, float x3, float y3)
        {
        }

        /// <summary>
        /// Called when y (curve to (last point same as end point)) operator is processed
        /// </summary>
        protected virtual void CurveToY(float x1, float y1, float x3, float y3)
        {
        }

        /// <summary>
        /// Called when h (close path) operator is processed
        /// </summary>
        protected virtual void ClosePath()
        {
        }

        /// <summary>
        /// Called when re (rectangle) operator is processed
        /// </summary>
        protected virtual void Rectangle(float x, float y, float w, float h)
        {
        }

        /// <summary>
        /// Called when S (stroke path) operator is processed
        /// </summary>
        protected virtual void StrokePath()
        {
        }

        /// <summary>
        /// Called when s (close and stroke path) operator is processed
        /// </summary>
        protected virtual void CloseAndStrokePath()
        {
        }

        /// <summary>
        /// Called when f or F (fill path) operator is processed
        /// </summary>
        protected virtual void FillPath()
        {
        }

        /// <summary>
        /// Called when f* (fill path) operator is processed
        /// </summary>
        protected virtual void FillPathEvenOdd()
        {
        }

        /// <summary>
        /// Called when B (fill and stroke path) operator is processed
        /// </summary>
        protected virtual void FillAndStrokePath()
        {
        }

        /// <summary>
        /// Called when B* (fill and stroke path) operator is processed
        /// </summary>
        protected virtual void FillAndStrokePathEvenOdd()
        {
        }

        /// <summary>
        /// Called when b (fill and stroke path) operator is processed
        /// </summary>
        protected virtual void CloseFillAndStrokePath()
        {
        }

        /// <summary>
        /// Called when b* (fill and stroke path) operator is processed
        /// </summary>
        protected virtual void CloseFillAndStrokePathEvenOdd()
        {
        }

        /// <summary>
        /// Called when n (end path) operator is processed
        /// </summary>
        protected virtual void EndPath()
        {
        }

        /// <summary>
        /// Called when W (clip path) operator is processed
        /// </summary>
        protected virtual void ClipPath()
        {
        }

        /// <summary>
        /// Called when W* (clip path) operator is processed
        /// </summary>
        protected virtual void ClipPathEvenOdd()
        {
        }

        /// <summary>
        /// Called when Tc (set character spacing) operator is processed
        /// </summary>
        protected virtual void SetCharSpacing(float spacing)
        {
        }

        /// <summary>
        /// Called when Tw (set word spacing) operator is processed
        /// </summary>
        protected virtual void SetWordSpacing(float spacing)
        {
        }

        /// <summary>
        /// Called when Tz (set horizontal scaling) operator is processed
        /// </summary>
        protected virtual void SetHorizontalScaling(float scale)
        {
        }

        /// <summary>
        /// Called when TL (set leading) operator is processed
        /// </summary>
        protected virtual void SetLeading(float leading)
        {
        }

        /// <summary>
        /// Called when Tf (set font) operator is processed
        /// </summary>
        protected virtual void SetFont(string name, FontDescriptor font, float size)
        {
        }

        /// <summary>
        /// Called when Tr (set text render mode) operator is processed
        /// </summary>
        protected virtual void SetTextRenderMode(int mode)
        {
        }

        /// <summary>
        /// Called when Ts (set text rise) operator is processed
        /// </summary>
        protected virtual void SetTextRise(float rise)
        {
        }

        /// <summary>
        /// Called when Td (text move) operator is processed
        /// </summary>
        protected virtual void TextMove(float tx, float ty)
        {
        }

        /// <summary>
        /// Called when TD (text move with leading) operator is processed
        /// </summary>
        protected virtual void TextMoveSetLeading(float tx, float ty)
        {
        }

        /// <summary>
        /// Called when Tm (set text matrix) operator is processed
        /// </summary>
        protected virtual void SetTextMatrix(float a, float b, float c, float d, float e, float f)
        {
        }

        /// <summary>
        /// Called when T* (text new line) operator is processed
        /// </summary>
        protected virtual void TextNewLine()
        {
        }

        /// <summary>
        /// Called when CS (set stroke color space) operator is processed
        /// </summary>
        protected virtual void SetStrokeColorSpace(string name)
        {
        }

        /// <summary>
        /// Called when cs (set fill color space) operator is processed
        /// </summary>
        protected virtual void SetFillColorSpace(string name)
        {
        }

        /// <summary>
        /// Called when SC (set stroke color) operator is processed
        /// </summary>
        protected virtual void SetStrokeColor(int n, float[] color)
        {
        }

        /// <summary>
        /// Called when sc (set fill color) operator is processed
        /// </summary>
        protected virtual void SetFillColor(int n, float[] color)
        {
        }

        /// <summary>
        /// Called when G (set stroke gray) operator is processed
        /// </summary>
        protected virtual void SetStrokeGray(float gray)
        {
        }

        /// <summary>
        /// Called when g (set fill gray) operator is processed
        /// </summary>
        protected virtual void SetFillGray(float gray)
        {
        }

        /// <summary>
        /// Called when RG (set stroke RGB) operator is processed
        /// </summary>
        protected virtual void SetStrokeRGB(float r, float g, float b)
        {
        }

        /// <summary>
        /// Called when rg (set fill RGB) operator is processed
        /// </summary>
        protected virtual void SetFillRGB(float r, float g, float b)
        {
        }

        /// <summary>
        /// Called when K (set stroke CMYK) operator is processed
        /// </summary>
        protected virtual void SetStrokeCMYK(float c, float m, float y, float k)
        {
        }

        /// <summary>
        /// Called when k (set fill CMYK) operator is processed
        /// </summary>
        protected virtual void SetFillCMYK(float c, float m, float y, float k)
        {
        }

        /// <summary>
        /// Called for a resource dictionary entering scope. The private callback for this slot
        /// records the object in _ResStack and forwards it here.
        /// </summary>
        protected virtual void PushResources(PdfObject res)
        {
        }

        /// <summary>
        /// Called when a resource dictionary leaves scope.
        /// </summary>
        protected virtual void PopResources()
        {
        }

        /// <summary>
        /// Called when BMC (begin marked content) operator is processed
        /// </summary>
        protected virtual void BeginMarkedContent(string tag)
        {
        }

        /// <summary>
        /// Called when BDC (begin marked content with properties) operator is processed
        /// </summary>
        protected virtual void BeginMarkedContentWithProps(string tag, PdfObject raw, PdfObject cooked)
        {
        }

        /// <summary>
        /// Called when EMC (end marked content) operator is processed
        /// </summary>
        protected virtual void EndMarkedContent()
        {
        }

        /// <summary>
        /// Called when MP (marked content point) operator is processed
        /// </summary>
        protected virtual void MarkedContentPoint(string tag)
        {
        }

        /// <summary>
        /// Called when DP (Marked content point with properties) operator is processed
        /// </summary>
        protected virtual void MarkedContentPointWithProps(string tag, PdfObject raw, PdfObject cooked)
        {
        }

        /// <summary>
        /// Called when BX (begin compatibility section) operator is processed
        /// </summary>
        protected virtual void BeginCompatibilitySection()
        {
        }

        /// <summary>
        /// Called when EX (end compatibility section) operator is processed
        /// </summary>
        protected virtual void EndCompatibilitySection()
        {
        }

        /// <summary>
        /// Called when Do operator is processed for form types
        /// </summary>
        protected virtual void DoFormXObject(string name, PdfObject form)
        {
        }
 
        /// <summary>
        /// Called when Do operator is processed for image types
        /// </summary>
        protected virtual void DoImageXObject(string name, Image image)
        {
        }

        /// <summary>
        /// Called when sh operator is processed
        /// </summary>
        protected virtual void PaintShading(string name)
        {
        }

        /// <summary>
        /// Called when BI (inline image) operator is processed
        /// </summary>
        protected virtual void PaintInlineImage(Image image, string colorspaceName)
        {
        }

        /// <summary>
        /// Called when gs operator is processed for ExtGState form types
        /// </summary>
        protected virtual void BeginExtGState(string name, PdfObject extgstate)
        {
        }

        /// <summary>
        /// Called at the end of processing gs operator
        /// </summary>
        protected virtual void EndExtGState()
        {
        }

        /// <summary>
        /// Called when BM property is processed in an ExtGState 
        /// </summary>
        protected virtual void SetExtGStateBlendMode(string blendmode)
        {
        }

        /// <summary>
        /// Called when CA property is processed in an ExtGState 
        /// </summary>
        protected virtual void SetExtGStateStrokeAlpha(float alpha)
        {
        }

        /// <summary>
        /// Called when ca property is processed in an ExtGState 
        /// </summary>
        protected virtual void SetExtGStateFillAlpha(float alpha)
        {
        }

        /// <summary>
        /// Called when SMask property is processed in an ExtGState 
        /// </summary>
        protected virtual void SetExtGStateSoftMask(PdfObject smask, 
            Colorspace  smask_cs,
            float[] bc, 
            bool luminosity, PdfObject tr)
        {
        }
        /// <summary>
        /// Called when d0 operator is processed (for type3 fonts)
        /// </summary>
        protected virtual void SetType3FontSize(float wx, float wy)
        {
        }

        /// <summary>
        /// Called when d1 operator is processed (for type3 fonts)
        /// </summary>
        protected virtual void SetType3FontGlyph(float wx, float wy, float llx, float lly, float urx, float ury)
        {
        }

        /// <summary>
        /// Called at end of content processing
        /// </summary>
        protected virtual void EndOfData()
        {
        }

        /// <summary>
        /// Called after IsClosed() is set to TRUE, e.g. at the end of EndOfData()
        /// </summary>
        protected virtual void End()
        {
        }


        /// <summary>
        /// Raw native pointer. It is null whenever no processor is allocated.
        /// </summary>
        private unsafe pdf_processor* Ptr { get { return _processor; } }

        /// <summary>
        /// Returns both the handle and the native function pointer for the delegate. The caller
        /// must keep the handle until native code can no longer call the pointer. Only the delegate
        /// is referenced by the handle; the pointer is valid only while that delegate is alive.
        /// </summary>
        private static GCHandle AllocCallback(Delegate callback, out IntPtr function)
        {
            // A normal handle is enough to stop the delegate being collected, which is what keeps
            // the function pointer usable.
            GCHandle handle = GCHandle.Alloc(callback);
            function = Marshal.GetFunctionPointerForDelegate(callback);
            return handle;
        }

        /// <summary>
        /// Allocates the native processor and fills every callback slot with a pointer to a managed
        /// delegate bound to this instance. When a processor already exists it does nothing, so
        /// callbacks are wired once per processor lifetime.
        /// </summary>
        private unsafe void Init()
        {
            // Guards against allocating a second processor and leaking the first along with its
            // handles.
            if (_processor == null)
            {
                // allocate new processor memory and clear to zero
                pdf_processor* proc = (pdf_processor*)MuPDFWrapper.pdf_new_processor(Context.Ptr, sizeof(pdf_processor));

                // Each slot written by out receives the delegate's function pointer directly
                // inside the native struct. The matching handle field must be assigned in the same
                // statement so CloseProcessor can free it.
                _BeginTextHandle = AllocCallback(new ProcessorCallbackDelegate(BeginTextCallback), out proc->push_text);
                _EndTextHandle = AllocCallback(new ProcessorCallbackDelegate(EndTextCallback), out proc->pop_text);

                // Both the show text and show text new line slots use the same text delegate
                // signature.
                _ShowTextHandle = AllocCallback(new ProcessorTextCallbackDelegate(ShowTextCallback), out proc->show_text);
                _ShowTextNewLineHandle = AllocCallback(new ProcessorTextCallbackDelegate(ShowTextNewLineCallback), out proc->show_text_newline);
                _ShowTextWithPositioningHandle = AllocCallback(new ProcessorObjCallbackDelegate(ShowTextWithPositioningCallback), out proc->show_text_with_positioning);
                _ShowTextNewLineWithSpacingHandle = AllocCallback(new ProcessorFloatFloatTextCallbackDelegate(ShowTextNewLineWithSpacingCallback), out proc->show_text_newline_with_spacing);

                _SetLineWidthHandle = AllocCallback(new ProcessorFloatCallbackDelegate(SetLineWidthCallback), out proc->set_linewidth);
                _SetLineJoinHandle = AllocCallback(new ProcessorIntCallbackDelegate(SetLineJoinCallback), out proc->set_linejoin);
                _SetLineCapHandle = AllocCallback(new ProcessorIntCallbackDelegate(SetLineCapCallback), out proc->set_linecap);
                _SetMiterLimitHandle = AllocCallback(new ProcessorFloatCallbackDelegate(SetMiterLimitCallback), out proc->set_miterlimit);
                _SetDashPatternHandle = AllocCallback(new ProcessorObjFloatCallbackDelegate(SetDashPatternCallback), out proc->set_dash_pattern);
                _SetRenderingIntentHandle = AllocCallback(new ProcessorStringCallbackDelegate(SetRenderingIntentCallback), out proc->set_rendering_intent);
                _SetFlatnessHandle = AllocCallback(new ProcessorFloatCallbackDelegate(SetFlatnessCallback), out proc->set_flatness);

                _SaveStateHandle = AllocCallback(new ProcessorCallbackDelegate(SaveStateCallback), out proc->save_state);
                _RestoreStateHandle = AllocCallback(new ProcessorCallbackDelegate(RestoreStateCallback), out proc->restore_state);

                _SetTransformHandle = AllocCallback(new ProcessorMatrixCallbackDelegate(SetTransformCallback), out proc->set_transform);
                _MoveToHandle = AllocCallback(new ProcessorPointCallbackDelegate(MoveToCallback), out proc->moveto);
                _LineToHandle = AllocCallback(new ProcessorPointCallbackDelegate(LineToCallback), out proc->lineto);
                _CurveToHandle = AllocCallback(new ProcessorCurveCallbackDelegate(CurveToCallback), out proc->curveto);
                _CurveToVHandle = AllocCallback(new ProcessorCurveVCallbackDelegate(CurveToVCallback), out proc->curvetov);
                _CurveToYHandle = AllocCallback(new ProcessorCurveYCallbackDelegate(CurveToYCallback), out proc->curvetoy);
                _ClosePathHandle = AllocCallback(new ProcessorCallbackDelegate(ClosePathCallback), out proc->closepath);
                _RectangleHandle = AllocCallback(new ProcessorRectCallbackDelegate(RectangleCallback), out proc->rectangle);

                _StrokePathHandle = AllocCallback(new ProcessorCallbackDelegate(StrokePathCallback), out proc->stroke_path);
                _CloseAndStrokePathHandle = AllocCallback(new ProcessorCallbackDelegate(CloseAndStrokePathCallback), out proc->close_and_stroke_path);
                _FillPathHandle = AllocCallback(new ProcessorCallbackDelegate(FillPathCallback), out proc->fill_path);
                _FillPathEvenOddHandle = AllocCallback(new ProcessorCallbackDelegate(FillPathEvenOddCallback), out proc->fill_path_even_odd);
                _FillAndStrokePathHandle = AllocCallback(new ProcessorCallbackDelegate(FillAndStrokePathCallback), out proc->fill_and_stroke_path);
                _FillAndStrokePathEvenOddHandle = AllocCallback(new ProcessorCallbackDelegate(FillAndStrokePathEvenOddCallback), out proc->fill_and_stroke_path_even_odd);
                _CloseFillAndStrokePathHandle = AllocCallback(new ProcessorCallbackDelegate(CloseFillAndStrokePathCallback), out proc->close_fill_and_stroke_path);
                _CloseFillAndStrokePathEvenOddHandle = AllocCallback(new ProcessorCallbackDelegate(CloseFillAndStrokePathEvenOddCallback), out proc->close_fill_and_stroke_path_even_odd);
                _EndPathHandle = AllocCallback(new ProcessorCallbackDelegate(EndPathCallback), out proc->end_path);

                _ClipPathHandle = AllocCallback(new ProcessorCallbackDelegate(ClipPathCallback), out proc->clip_path);
                _ClipPathEvenOddHandle = AllocCallback(new ProcessorCallbackDelegate(ClipPathEvenOddCallback), out proc->clip_path_even_odd);

                _SetCharSpacingHandle = AllocCallback(new ProcessorFloatCallbackDelegate(SetCharSpacingCallback), out proc->set_charspace);
                _SetWordSpacingHandle = AllocCallback(new ProcessorFloatCallbackDelegate(SetWordSpacingCallback), out proc->set_wordspace);
                _SetHorizontalScalingHandle = AllocCallback(new ProcessorFloatCallbackDelegate(SetHorizontalScalingCallback), out proc->set_horizontal_scaling);
                _SetLeadingHandle = AllocCallback(new ProcessorFloatCallbackDelegate(SetLeadingCallback), out proc->set_leading);
                _SetFontHandle = AllocCallback(new ProcessorStringFontCallbackDelegate(SetFontCallback), out proc->set_font);
                _SetTextRenderModeHandle = AllocCallback(new ProcessorIntCallbackDelegate(SetTextRenderModeCallback), out proc->set_render_mode);
                _SetTextRiseHandle = AllocCallback(new ProcessorFloatCallbackDelegate(SetTextRiseCallback), out proc->set_rise);

                _TextMoveHandle = AllocCallback(new ProcessorPointCallbackDelegate(TextMoveCallback), out proc->text_move);
                _TextMoveSetLeadingHandle = AllocCallback(new ProcessorPointCallbackDelegate(TextMoveSetLeadingCallback), out proc->text_move_set_leading);
                _SetTextMatrixHandle = AllocCallback(new ProcessorMatrixCallbackDelegate(SetTextMatrixCallback), out proc->set_text_matrix);
                _TextNewLineHandle = AllocCallback(new ProcessorCallbackDelegate(TextNewLineCallback), out proc->text_newline);

                _SetStrokeColorSpaceHandle = AllocCallback(new ProcessorStringColorCallbackDelegate(SetStrokeColorSpaceCallback), out proc->set_stroke_colorspace);
                _SetFillColorSpaceHandle = AllocCallback(new ProcessorStringColorCallbackDelegate(SetFillColorSpaceCallback), out proc->set_fill_colorspace);
                _SetStrokeColorHandle = AllocCallback(new ProcessorColorCallbackDelegate(SetStrokeColorCallback), out proc->set_stroke_color);
                _SetFillColorHandle = AllocCallback(new ProcessorColorCallbackDelegate(SetFillColorCallback), out proc->set_fill_color);
                _SetStrokeGrayHandle = AllocCallback(new ProcessorFloatCallbackDelegate(SetStrokeGrayCallback), out proc->set_stroke_gray);
                _SetFillGrayHandle = AllocCallback(new ProcessorFloatCallbackDelegate(SetFillGrayCallback), out proc->set_fill_gray);
                _SetStrokeRGBHandle = AllocCallback(new ProcessorRGBCallbackDelegate(SetStrokeRGBCallback), out proc->set_stroke_rgb);
                _SetFillRGBHandle = AllocCallback(new ProcessorRGBCallbackDelegate(SetFillRGBCallback), out proc->set_fill_rgb);
                _SetStrokeCMYKHandle = AllocCallback(new ProcessorCMYKCallbackDelegate(SetStrokeCMYKCallback), out proc->set_stroke_cmyk);
                _SetFillCMYKHandle = AllocCallback(new ProcessorCMYKCallbackDelegate(SetFillCMYKCallback), out proc->set_fill_cmyk);

                // Marked content operators. MP and BMC pass only a tag; BDC and DP also pass raw
                // and cooked property objects.
                _MPHandle = AllocCallback(new ProcessorStringCallbackDelegate(MP_Callback), out proc->op_MP);
                _BMCHandle = AllocCallback(new ProcessorStringCallbackDelegate(BMC_Callback), out proc->op_BMC);
                _BDCHandle = AllocCallback(new ProcessorTagWithPropertiesCallbackDelegate(BDC_Callback), out proc->op_BDC);
                _DPHandle = AllocCallback(new ProcessorTagWithPropertiesCallbackDelegate(DP_Callback), out proc->op_DP);
                _EMCHandle = AllocCallback(new ProcessorCallbackDelegate(EMC_Callback), out proc->op_EMC);
                _BXHandle = AllocCallback(new ProcessorCallbackDelegate(BX_Callback), out proc->op_BX);
                _EXHandle = AllocCallback(new ProcessorCallbackDelegate(EX_Callback), out proc->op_EX);

                // Form and image XObjects come through separate slots, each with its own
                // signature.
                _DoFormHandle = AllocCallback(new ProcessorFormXObjectCallbackDelegate(DoForm_Callback), out proc->op_Do_form);
                _DoImageHandle = AllocCallback(new ProcessorImageXObjectCallbackDelegate(DoImage_Callback), out proc->op_Do_image);
                _ShadingHandle = AllocCallback(new ProcessorShadingCallbackDelegate(Shading_Callback), out proc->op_sh);
                _BIHandle = AllocCallback(new ProcessorInlineImageCallbackDelegate(BI_Callback), out proc->op_BI);
                // The gs begin slot reuses the form signature of a name plus an object.
                _ExtGStateBeginHandle = AllocCallback(new ProcessorFormXObjectCallbackDelegate(ExtGStateBegin_Callback), out proc->op_gs_begin);
                _ExtGStateEndHandle = AllocCallback(new ProcessorCallbackDelegate(ExtGStateEnd_Callback), out proc->op_gs_end);
                _ExtGStateBMHandle = AllocCallback(new ProcessorStringCallbackDelegate(ExtGStateBM_Callback), out proc->op_gs_BM);
                _ExtGStateCAHandle = AllocCallback(new ProcessorFloatCallbackDelegate(ExtGStateCA_Callback), out proc->op_gs_CA);
                _ExtGStatecaHandle = AllocCallback(new ProcessorFloatCallbackDelegate(ExtGStateca_Callback), out proc->op_gs_ca);
                _ExtGStateSMaskHandle = AllocCallback(new ProcessorExtGStateSMaskDelegate(ExtGStateSMask_Callback), out proc->op_gs_SMask);
                // The d0 slot takes two floats, so it shares the point delegate type.
                _Type3FontSizeHandle = AllocCallback(new ProcessorPointCallbackDelegate(Type3FontSize_Callback), out proc->op_d0);
                _Type3FontGlyphHandle = AllocCallback(new ProcessorType3FontGlyphDelegate(Type3FontGlyph_Callback), out proc->op_d1);
                // End of content and the dummy slot are the last hooks. The dummy slot is the one
                // that reaches End.
                _EndOfDataHandle = AllocCallback(new ProcessorCallbackDelegate(EndOfDataCallback), out proc->end_op);
                _EndHandle = AllocCallback(new ProcessorCallbackDelegate(EndCallback), out proc->dummy);
                // Resource push and pop use their own delegate types. The pop delegate returns an
                // object to the native side.
                _PushResourcesHandle = AllocCallback(new ProcessorResourceCallbackDelegate(PushResourcesCallback), out proc->push_resources);
                _PopResourcesHandle = AllocCallback(new ProcessorRetObjCallbackDelegate(PopResourcesCallback), out proc->pop_resources);

                // These flags are set only after every callback slot is filled, so the struct is
                // complete before it is stored.
                proc->passthrough = MuPDFWrapper.DEFAULT_PASSTHROUGH;
                proc->hidden = MuPDFWrapper.DEFAULT_HIDDEN;
                // Stored last. If an exception is thrown while building callbacks, _processor
                // stays null and Init runs again on the next call.
                _processor = proc;
            }
        }
        /// <summary>
        /// Resource objects recorded by PushResourcesCallback, in push order. The initial capacity
        /// of 3 only sizes the list and does not limit it.
        /// </summary>
        List<PdfObject> _ResStack = new List<PdfObject>(3);
        private unsafe void BeginTextCallback(fz_context* ctx, pdf_processor* proc)
        {
            BeginText();
        }
        private unsafe void EndTextCallback(fz_context* ctx, pdf_processor* proc)
        {
            EndText();
        }
        /// <summary>
        /// Exactly len bytes are read and decoded as UTF-8, as the " callback does, so a zero byte
        /// inside the text is kept.
        /// </summary>
        private unsafe void ShowTextCallback(fz_context* ctx, pdf_processor* proc, sbyte* str, uint len)
        {
            ShowText(new string(str, 0, (int)len, Encoding.UTF8));
        }
        /// <summary>
        /// Same conversion as ShowTextCallback. This callback forwards to ShowTextNewLine.
        /// </summary>
        private unsafe void ShowTextNewLineCallback(fz_context* ctx, pdf_processor* proc, sbyte* str, uint len)
        {
            ShowTextNewLine(new string(str, 0, (int)len, Encoding.UTF8));
        }
        private unsafe void SetLineWidthCallback(fz_context* ctx, pdf_processor* proc, float linewidth)
        {
            SetLineWidth(linewidth);
        }
        private unsafe void SetLineJoinCallback(fz_context* ctx, pdf_processor* proc, int linejoin)
        {
            SetLineJoin(linejoin);
        }
        private unsafe void SetLineCapCallback(fz_context* ctx, pdf_processor* proc, int linecap)
        {
            SetLineCap(linecap);
        }
        private unsafe void SetMiterLimitCallback(fz_context* ctx, pdf_processor* proc, float miterlimit)
        {
            SetMiterLimit(miterlimit);
        }
        /// <summary>
        /// The dash array is wrapped and passed to the override with the phase.
        /// </summary>
        private unsafe void SetDashPatternCallback(fz_context* ctx, pdf_processor* proc, pdf_obj* array, float phase)
        {
            PdfObject obj = PdfObject.Wrap(array, false);
            SetDashPattern(obj, phase);
            // Keeps this instance alive until the override has returned.
            GC.KeepAlive(this);
        }
        private unsafe void SetRenderingIntentCallback(fz_context* ctx, pdf_processor* proc, sbyte* intent)
        {
            SetRenderingIntent(new string(intent));
        }
        private unsafe void SetFlatnessCallback(fz_context* ctx, pdf_processor* proc, float flatness)
        {
            SetFlatness(flatness);
        }
        private unsafe void SaveStateCallback(fz_context* ctx, pdf_processor* proc)
        {
            SaveState();
        }
        private unsafe void RestoreStateCallback(fz_context* ctx, pdf_processor* proc)
        {
            RestoreState();
        }
        private unsafe void SetTransformCallback(fz_context* ctx, pdf_processor* proc, float a, float b, float c, float d, float e, float f)
        {
            SetTransform(a, b, c, d, e, f);
        }
        private unsafe void MoveToCallback(fz_context* ctx, pdf_processor* proc, float x, float y)
        {
            MoveTo(x, y);
        }
        private unsafe void LineToCallback(fz_context* ctx, pdf_processor* proc, float x, float y)
        {
            LineTo(x, y);
        }
        private unsafe void CurveToCallback(fz_context* ctx, pdf_processor* proc, float x1, float y1, float x2, float y2, float x3, float y3)
        {
            CurveTo(x1, y1, x2, y2, x3, y3);
        }
        private unsafe void CurveToVCallback(fz_context* ctx, pdf_processor* proc, float x2, float y2, float x3, float y3)
        {
            CurveToV(x2, y2, x3, y3);
        }
        private unsafe void CurveToYCallback(fz_context* ctx, pdf_processor* proc, float x1, float y1, float x3, float y3)
        {
            CurveToY(x1, y1, x3, y3);
        }
        private unsafe void ClosePathCallback(fz_context* ctx, pdf_processor* proc)
        {
            ClosePath();
        }
        private unsafe void RectangleCallback(fz_context* ctx, pdf_processor* proc, float x, float y, float w, float h)
        {
            Rectangle(x, y, w, h);
        }
        private unsafe void StrokePathCallback(fz_context* ctx, pdf_processor* proc)
        {
            StrokePath();
        }
        private unsafe void CloseAndStrokePathCallback(fz_context* ctx, pdf_processor* proc)
        {
            CloseAndStrokePath();
        }
        private unsafe void FillPathCallback(fz_context* ctx, pdf_processor* proc)
        {
            FillPath();
        }
        private unsafe void FillPathEvenOddCallback(fz_context* ctx, pdf_processor* proc)
        {
            FillPathEvenOdd();
        }
        private unsafe void FillAndStrokePathCallback(fz_context* ctx, pdf_processor* proc)
        {
            FillAndStrokePath();
        }
        private unsafe void FillAndStrokePathEvenOddCallback(fz_context* ctx, pdf_processor* proc)
        {
            FillAndStrokePathEvenOdd();
        }
        private unsafe void CloseFillAndStrokePathCallback(fz_context* ctx, pdf_processor* proc)
        {
            CloseFillAndStrokePath();
        }
        private unsafe void CloseFillAndStrokePathEvenOddCallback(fz_context* ctx, pdf_processor* proc)
        {
            CloseFillAndStrokePathEvenOdd();
        }
        private unsafe void EndPathCallback(fz_context* ctx, pdf_processor* proc)
        {
            EndPath();
        }
        private unsafe void ClipPathCallback(fz_context* ctx, pdf_processor* proc)
        {
            ClipPath();
        }
        private unsafe void ClipPathEvenOddCallback(fz_context* ctx, pdf_processor* proc)
        {
            ClipPathEvenOdd();
        }
        private unsafe void SetCharSpacingCallback(fz_context* ctx, pdf_processor* proc, float charspace)
        {
            SetCharSpacing(charspace);
        }
        private unsafe void SetWordSpacingCallback(fz_context* ctx, pdf_processor* proc, float wordspace)
        {
            SetWordSpacing(wordspace);
        }
        private unsafe void SetHorizontalScalingCallback(fz_context* ctx, pdf_processor* proc, float scale)
        {
            SetHorizontalScaling(scale);
        }
        private unsafe void SetLeadingCallback(fz_context* ctx, pdf_processor* proc, float leading)
        {
            SetLeading(leading);
        }
        /// <summary>
        /// A new FontDescriptor wrapper is built for every Tf, so overrides cannot compare wrappers
        /// by reference to detect the same font.
        /// </summary>
        private unsafe void SetFontCallback(fz_context* ctx, pdf_processor* proc, sbyte* name, pdf_font_desc* font, float size)
        {
            SetFont(new string(name), new FontDescriptor(font), size);
        }
        private unsafe void SetTextRenderModeCallback(fz_context* ctx, pdf_processor* proc, int render)
        {
            SetTextRenderMode(render);
        }
        private unsafe void SetTextRiseCallback(fz_context* ctx, pdf_processor* proc, float rise)
        {
            SetTextRise(rise);
        }
        private unsafe void TextMoveCallback(fz_context* ctx, pdf_processor* proc, float tx, float ty)
        {
            TextMove(tx, ty);
        }
        private unsafe void TextMoveSetLeadingCallback(fz_context* ctx, pdf_processor* proc, float tx, float ty)
        {
            TextMoveSetLeading(tx, ty);
        }
        private unsafe void SetTextMatrixCallback(fz_context* ctx, pdf_processor* proc, float a, float b, float c, float d, float e, float f)
        {
            SetTextMatrix(a, b, c, d, e, f);
        }
        private unsafe void TextNewLineCallback(fz_context* ctx, pdf_processor* proc)
        {
            TextNewLine();
        }
        /// <summary>
        /// The TJ array is wrapped and passed unchanged. Its mix of strings and numeric adjustments
        /// is left to the override.
        /// </summary>
        private unsafe void ShowTextWithPositioningCallback(fz_context* ctx, pdf_processor* proc, pdf_obj* array)
        {
            var obj = PdfObject.Wrap(array, false);
            ShowTextWithPositioning(obj);
            GC.KeepAlive(this);
        }
        private unsafe void ShowTextNewLineWithSpacingCallback(fz_context* ctx, pdf_processor* proc, float aw, float ac, sbyte* str, uint len)
        {
            // Like the other text callbacks, this one uses len and decodes the bytes as UTF-8. A
            // zero byte inside the text is kept, and exactly len bytes are read.
            ShowTextNewLineWithSpacing(aw, ac, new string(str, 0, (int)len, Encoding.UTF8));
            GC.KeepAlive(this);
        }
        private unsafe void SetStrokeColorSpaceCallback(fz_context* ctx, pdf_processor* proc, sbyte* name, fz_colorspace* cs)
        {
            SetStrokeColorSpace(new string(name));
        }
        private unsafe void SetFillColorSpaceCallback(fz_context* ctx, pdf_processor* proc, sbyte* name, fz_colorspace* cs)
        {
            SetFillColorSpace(new string(name));
        }
        /// <summary>
        /// Copies n components into a new managed array, so the override may keep the array after
        /// the callback returns. n of zero gives an empty array.
        /// </summary>
        private unsafe void SetStrokeColorCallback(fz_context* ctx, pdf_processor* proc, int n, float* color)
        {
            // A negative n would make this allocation throw inside a native callback.
            float[] col = new float[n];
            for (int i = 0; i < n; ++i)
                col[i] = color[i];
            SetStrokeColor(n, col);
        }
        /// <summary>
        /// Same copy as the stroke colour. The array length always equals n.
        /// </summary>
        private unsafe void SetFillColorCallback(fz_context* ctx, pdf_processor* proc, int n, float* color)
        {
            float[] col = new float[n];
            for (int i = 0; i < n; ++i)
                col[i] = color[i];
            SetFillColor(n, col);
        }
        private unsafe void SetStrokeGrayCallback(fz_context* ctx, pdf_processor* proc, float g)
        {
            SetStrokeGray(g);
        }
        private unsafe void SetFillGrayCallback(fz_context* ctx, pdf_processor* proc, float g)
        {
            SetFillGray(g);
        }
        private unsafe void SetStrokeRGBCallback(fz_context* ctx, pdf_processor* proc, float r, float g, float b)
        {
            SetStrokeRGB(r, g, b);
        }
        private unsafe void SetFillRGBCallback(fz_context* ctx, pdf_processor* proc, float r, float g, float b)
        {
            SetFillRGB(r, g, b);
        }
        private unsafe void SetStrokeCMYKCallback(fz_context* ctx, pdf_processor* proc, float c, float m, float y, float k)
        {
            SetStrokeCMYK(c, m, y, k);
        }
        private unsafe void SetFillCMYKCallback(fz_context* ctx, pdf_processor* proc, float c, float m, float y, float k)
        {
            SetFillCMYK(c, m, y, k);
        }
        private unsafe void MP_Callback(fz_context* ctx, pdf_processor* proc, sbyte* tag)
        {
            MarkedContentPoint(new string(tag));
        }
        private unsafe void BMC_Callback(fz_context* ctx, pdf_processor* proc, sbyte* tag)
        {
            BeginMarkedContent(new string(tag));
        }
        /// <summary>
        /// The cooked object is wrapped before the raw one. Both are handed to the override
        /// together with the tag text.
        /// </summary>
        private unsafe void BDC_Callback(fz_context* ctx, pdf_processor* proc, sbyte* tag, pdf_obj* raw, pdf_obj* cooked)
        {
            PdfObject objcooked = PdfObject.Wrap(cooked, false);
            PdfObject objraw = PdfObject.Wrap(raw, false);
            BeginMarkedContentWithProps(new string(tag), objraw, objcooked);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Same wrapping as BDC, but forwarded as a marked content point with properties.
        /// </summary>
        private unsafe void DP_Callback(fz_context* ctx, pdf_processor* proc, sbyte* tag, pdf_obj* raw, pdf_obj* cooked)
        {
            PdfObject objcooked = PdfObject.Wrap(cooked, false);
            PdfObject objraw = PdfObject.Wrap(raw, false);
            MarkedContentPointWithProps(new string(tag), objraw, objcooked);
            GC.KeepAlive(this);
        }
        private unsafe void EMC_Callback(fz_context* ctx, pdf_processor* proc)
        {
            EndMarkedContent();
        }
        private unsafe void BX_Callback(fz_context* ctx, pdf_processor* proc)
        {
            BeginCompatibilitySection();
        }
        private unsafe void EX_Callback(fz_context* ctx, pdf_processor* proc)
        {
            EndCompatibilitySection();
        }
        /// <summary>
        /// The form object is wrapped and passed with its resource name.
        /// </summary>
        private unsafe void DoForm_Callback(fz_context* ctx, pdf_processor* proc, sbyte* name, pdf_obj* form)
        {
            PdfObject obj = PdfObject.Wrap(form, false);
            DoFormXObject(new string(name), obj);
            GC.KeepAlive(this);
        }
        /// <summary>
        /// A null native image is passed to the override as null, not as an empty wrapper.
        /// Overrides must allow for that.
        /// </summary>
        private unsafe void DoImage_Callback(fz_context* ctx, pdf_processor* proc, sbyte* name, fz_image* image)
        {
            Image img;
            if (image != null)
                img = new Image(image);
            else
                img = null;
            DoImageXObject(new string(name), img);
        }

        /// <summary>
        /// Only the shading name is forwarded. The native shade pointer is not passed on.
        /// </summary>
        private unsafe void Shading_Callback(fz_context* ctx, pdf_processor* proc, sbyte* name, fz_shade* shade)
        {
            PaintShading(new string(name));
        }

        /// <summary>
        /// Unlike DoImage_Callback, the image is wrapped without a null check.
        /// </summary>
        private unsafe void BI_Callback(fz_context* ctx, pdf_processor* proc, fz_image* image, sbyte* colorspace_name)
        {
            PaintInlineImage(new Image(image), new string(colorspace_name));
        }

        /// <summary>
        /// The ExtGState dictionary is wrapped and passed with its name. The matching EndExtGState
        /// hook follows once the gs operator has been handled.
        /// </summary>
        private unsafe void ExtGStateBegin_Callback(fz_context* ctx, pdf_processor* proc, sbyte* name, pdf_obj* extgstate)
        {
            PdfObject obj = PdfObject.Wrap(extgstate, false);
            BeginExtGState(new string(name),obj);
            GC.KeepAlive(this);
        }

        private unsafe void ExtGStateEnd_Callback(fz_context* ctx,pdf_processor*proc)
        {
            EndExtGState();
        }
        
        private unsafe void ExtGStateBM_Callback(fz_context* ctx, pdf_processor* proc, sbyte* blendmode)
        {
            SetExtGStateBlendMode(new string(blendmode));
        }

        private unsafe void ExtGStateCA_Callback(fz_context* ctx, pdf_processor* proc, float alpha)
        {
            SetExtGStateStrokeAlpha(alpha);
        }
        private unsafe void ExtGStateca_Callback(fz_context* ctx, pdf_processor* proc, float alpha)
        {
            SetExtGStateFillAlpha(alpha);
        }
        /// <summary>
        /// The backdrop colour has as many components as the soft mask colourspace, so smask_cs
        /// must not be null here. bc must point to at least that many floats.
        /// </summary>
        private unsafe void ExtGStateSMask_Callback(fz_context* ctx, pdf_processor* proc, pdf_obj* smask, fz_colorspace* smask_cs, float* bc, int luminosity, pdf_obj* tr)
        {
            // Array length comes from the colourspace component count. For example, a
            // three-component colourspace copies three floats from bc.
            var col = new float[smask_cs->n];
            // Copying into a managed array lets the override keep the values after the native
            // buffer is gone.
            Marshal.Copy((IntPtr)bc, col, 0, smask_cs->n);
            // The tr object is wrapped as is and passed as the last argument.
            var transfer = PdfObject.Wrap(tr, false);
            var softMask = PdfObject.Wrap(smask, false);
            // A new Colorspace wrapper is created for every soft mask. Any nonzero luminosity
            // value becomes true, not only 1.
            SetExtGStateSoftMask(softMask, new Colorspace(smask_cs), col, luminosity != 0, transfer);
            GC.KeepAlive(this);
        }

        private unsafe void Type3FontSize_Callback(fz_context* ctx, pdf_processor* proc, float wx, float wy)
        {
            SetType3FontSize(wx, wy);
        }
        private unsafe void Type3FontGlyph_Callback(fz_context* ctx, pdf_processor* proc, float wx, float wy, float llx, float lly, float urx, float ury)
        {
            SetType3FontGlyph(wx, wy, llx, lly, urx, ury);
        }
        private unsafe void EndOfDataCallback(fz_context* ctx, pdf_processor* proc)
        {
            EndOfData();
        }
        private unsafe void EndCallback(fz_context* ctx, pdf_processor* proc)
        {
            End();
        }
        
        /// <summary>
        /// Records the resource object in _ResStack, then calls the PushResources hook.
        /// </summary>
        private unsafe void PushResourcesCallback(fz_context* ctx, pdf_processor* proc, pdf_obj* obj)
        {
            PdfObject pres = PdfObject.Wrap(obj, false);
            _ResStack.Add(pres);
            PushResources(pres);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Takes the last recorded resource object off _ResStack, calls the PopResources hook and
        /// hands the object back to the native side.
        /// </summary>
        private unsafe pdf_obj* PopResourcesCallback(fz_context* ctx, pdf_processor* proc)
        {
            PdfObject pres = _ResStack[_ResStack.Count - 1];
            _ResStack.RemoveAt(_ResStack.Count - 1);
            PopResources();
            GC.KeepAlive(this);
            return pres.Ptr;
        }

        /// <summary>
        /// Releases the native processor and all callback handles. The disposing flag is not used,
        /// so managed and native cleanup both run on every call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            CloseProcessor();
        }

        /// <summary>
        /// No finalizer is shown in this class, so SuppressFinalize only affects one declared in a
        /// derived class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
