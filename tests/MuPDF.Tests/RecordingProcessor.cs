/*
 * A Processor that records, as one text entry per hook, each content-stream hook it receives,
 * formatted as the operator and its operands. Objects handed to a hook are kept in Objects in the
 * order they arrive, so tests can inspect them after processing. Hooks that carry no object add
 * only a log entry.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MuPDF.Tests
{
    /// <summary>
    /// Records each hook it gets, with its operands, and keeps the objects handed over.
    /// </summary>
    internal class RecordingProcessor : Processor
    {
        public readonly List<string> Log = new List<string>();
        public readonly List<PdfObject> Objects = new List<PdfObject>();

        /// <summary>
        /// Joins floats with spaces using the invariant culture, so 0.25 is always written with a
        /// dot. Whole values print without decimals, for example 12.
        /// </summary>
        private static string F(params float[] values)
        {
            return string.Join(" ", values.Select(v => v.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Only non-null objects are kept, so a position in Objects does not match a position in
        /// Log.
        /// </summary>
        private void Add(string entry, PdfObject obj = null)
        {
            Log.Add(entry);
            if (obj != null)
                Objects.Add(obj);
        }

        protected override void BeginText() => Add("BT");
        protected override void EndText() => Add("ET");
        protected override void ShowText(string text) => Add("Tj " + text);
        protected override void ShowTextNewLine(string text) => Add("' " + text);
        protected override void ShowTextNewLineWithSpacing(float aw, float ac, string text) => Add($"\" {F(aw, ac)} {text}");
        protected override void ShowTextWithPositioning(PdfObject array) => Add("TJ", array);
        /// <summary>
        /// Logs whether a font descriptor was resolved, not its contents.
        /// </summary>
        protected override void SetFont(string name, FontDescriptor font, float size) => Add($"Tf {name} {F(size)} {font != null}");
        protected override void TextMove(float tx, float ty) => Add("Td " + F(tx, ty));
        protected override void SetLineWidth(float width) => Add("w " + F(width));
        /// <summary>
        /// The dash array is kept in Objects, while only the phase is logged.
        /// </summary>
        protected override void SetDashPattern(PdfObject array, float phase) => Add("d " + F(phase), array);
        protected override void SaveState() => Add("q");
        protected override void RestoreState() => Add("Q");
        protected override void SetTransform(float a, float b, float c, float d, float e, float f) => Add("cm " + F(a, b, c, d, e, f));
        protected override void MoveTo(float x, float y) => Add("m " + F(x, y));
        protected override void LineTo(float x, float y) => Add("l " + F(x, y));
        protected override void CurveTo(float x1, float y1, float x2, float y2, float x3, float y3) => Add("c " + F(x1, y1, x2, y2, x3, y3));
        protected override void ClosePath() => Add("h");
        protected override void Rectangle(float x, float y, float w, float h) => Add("re " + F(x, y, w, h));
        protected override void StrokePath() => Add("S");
        protected override void FillPath() => Add("f");
        protected override void FillPathEvenOdd() => Add("f*");
        protected override void SetStrokeRGB(float r, float g, float b) => Add("RG " + F(r, g, b));
        protected override void SetFillRGB(float r, float g, float b) => Add("rg " + F(r, g, b));
        protected override void SetFillGray(float gray) => Add("g " + F(gray));
        protected override void SetFillCMYK(float c, float m, float y, float k) => Add("k " + F(c, m, y, k));
        protected override void SetFillColorSpace(string name) => Add("cs " + name);
        /// <summary>
        /// n is logged before the components, so the count can be compared with the number of
        /// values that follow.
        /// </summary>
        protected override void SetFillColor(int n, float[] color) => Add($"sc {n} {F(color)}");
        protected override void BeginExtGState(string name, PdfObject extgstate) => Add("gs " + name, extgstate);
        protected override void EndExtGState() => Add("gs end");
        protected override void SetExtGStateBlendMode(string blendmode) => Add("BM " + blendmode);
        protected override void SetExtGStateFillAlpha(float alpha) => Add("ca " + F(alpha));
        protected override void SetExtGStateStrokeAlpha(float alpha) => Add("CA " + F(alpha));
        /// <summary>
        /// smask and tr are read without a null check, so this hook expects both as PDF objects. A
        /// missing mask logs its kind as Null.
        /// </summary>
        protected override void SetExtGStateSoftMask(PdfObject smask, Colorspace smask_cs, float[] bc, bool luminosity, PdfObject tr)
            => Add($"SMask {smask.TypeKind} {F(bc)} {luminosity} {tr.TypeKind}", smask);
        protected override void DoFormXObject(string name, PdfObject form) => Add("Do form " + name, form);
        protected override void DoImageXObject(string name, Image image) => Add($"Do image {name} {image != null}");
        protected override void BeginMarkedContent(string tag) => Add("BMC " + tag);
        /// <summary>
        /// Only the cooked properties are kept. The raw object contributes just its kind to the
        /// log.
        /// </summary>
        protected override void BeginMarkedContentWithProps(string tag, PdfObject raw, PdfObject cooked) => Add($"BDC {tag} {raw.TypeKind} {cooked.TypeKind}", cooked);
        protected override void EndMarkedContent() => Add("EMC");
        protected override void PushResources(PdfObject res) => Add("push", res);
        protected override void PopResources() => Add("pop");
        protected override void EndOfData() => Add("end of data");
        /// <summary>
        /// Logs IsClosed as it is when End is called.
        /// </summary>
        protected override void End() => Add("End " + IsClosed);
    }
}
