/*
 * Prints, one line per call, what a PDF page's content stream does, using a processor subclass
 * whose overrides only write to the console. The program takes a file path and an optional
 * zero-based page number. It opens the document, loads the page and hands both to the processor.
 * It exits with 0 on success, 1 when MuPDF reports an error and 2 when no file is given.
 */
using System;
using System.Globalization;
using MuPDF;

// Prints what a page's content shows and paints: dotnet run --project example -- FILE.pdf [PAGE]
if (args.Length < 1)
{
    Console.Error.WriteLine("usage: Example FILE.pdf [PAGE]");
    // Exit code 2 marks a usage error, which keeps it apart from the 1 returned for a MuPDF error.
    return 2;
}
try
{
    // The using declarations dispose in reverse order when the block ends: the processor first,
    // then the page, then the document, so the page is dropped while its document is still open.
    using var doc = new Document(args[0]);
    // The page number counts from 0, so an argument of "3" loads the fourth page; an out-of-range
    // number throws a MuException from LoadPage.
    using var page = doc.LoadPage(args.Length > 1 ? int.Parse(args[1]) : 0);
    using var printer = new PrintingProcessor();
    printer.ProcessPageContent(doc, page);
    return 0;
}
catch (MuException e)
{
    // The message is the text MuPDF caught last on the shared context, copied by
    // MuException.FromContext.
    Console.Error.WriteLine("MuPDF: " + e.Message);
    return 1;
}

class PrintingProcessor : Processor
{
    /// <summary>
    /// Formats with the invariant culture so decimals always print with a dot whatever the
    /// machine's locale, joined by single spaces; F(1.5f, 2f) gives "1.5 2".
    /// </summary>
    static string F(params float[] v) => string.Join(" ", Array.ConvertAll(v, x => x.ToString(CultureInfo.InvariantCulture)));

    protected override void ShowText(string text) => Console.WriteLine("text: " + text);
    protected override void ShowTextNewLine(string text) => Console.WriteLine("text (new line): " + text);
    /// <summary>
    /// The word spacing aw and character spacing ac are received but not printed, so this prints
    /// the same line as ShowTextNewLine.
    /// </summary>
    protected override void ShowTextNewLineWithSpacing(float aw, float ac, string text) => Console.WriteLine("text (new line): " + text);
    protected override void ShowTextWithPositioning(PdfObject array)
    {
        // A TJ array mixes strings with numeric position adjustments; only the PdfString items are
        // joined, so [(Hel) -20 (lo)] prints "text: Hello". An argument that is not an array makes
        // this cast throw.
        var items = (PdfArray)array;
        var text = "";
        for (int i = 0; i < items.Count; i++)
            if (items[i] is PdfString s)
                text += s.Value;
        Console.WriteLine("text: " + text);
    }
    protected override void SetFont(string name, FontDescriptor font, float size) => Console.WriteLine($"font: {name} {F(size)}");
    protected override void Rectangle(float x, float y, float w, float h) => Console.WriteLine("rectangle: " + F(x, y, w, h));
    protected override void MoveTo(float x, float y) => Console.WriteLine("move to: " + F(x, y));
    protected override void LineTo(float x, float y) => Console.WriteLine("line to: " + F(x, y));
    protected override void StrokePath() => Console.WriteLine("stroke path");
    protected override void FillPath() => Console.WriteLine("fill path");
    protected override void SetFillRGB(float r, float g, float b) => Console.WriteLine("fill colour RGB: " + F(r, g, b));
    protected override void SetStrokeRGB(float r, float g, float b) => Console.WriteLine("stroke colour RGB: " + F(r, g, b));
    protected override void SetFillGray(float gray) => Console.WriteLine("fill colour gray: " + F(gray));
    protected override void SetStrokeGray(float gray) => Console.WriteLine("stroke colour gray: " + F(gray));
    protected override void DoFormXObject(string name, PdfObject form) => Console.WriteLine("form XObject: " + name);
    protected override void DoImageXObject(string name, Image image) => Console.WriteLine("image XObject: " + name);
    protected override void BeginMarkedContent(string tag) => Console.WriteLine("marked content: " + tag);
    /// <summary>
    /// Only the resolved properties are printed, through their ToString; the raw operand is
    /// ignored.
    /// </summary>
    protected override void BeginMarkedContentWithProps(string tag, PdfObject raw, PdfObject cooked) => Console.WriteLine($"marked content: {tag} {cooked}");
    protected override void EndMarkedContent() => Console.WriteLine("end of marked content");
    protected override void BeginExtGState(string name, PdfObject extgstate) => Console.WriteLine("graphics state: " + name);
    /// <summary>
    /// The two-space indent sets the alpha and blend mode lines under the "graphics state" line
    /// that BeginExtGState prints for the same dictionary.
    /// </summary>
    protected override void SetExtGStateFillAlpha(float alpha) => Console.WriteLine("  fill alpha: " + F(alpha));
    protected override void SetExtGStateStrokeAlpha(float alpha) => Console.WriteLine("  stroke alpha: " + F(alpha));
    protected override void SetExtGStateBlendMode(string blendmode) => Console.WriteLine("  blend mode: " + blendmode);
}
