/*
 * Tests that run a content stream through the recording processor and compare the log of hooks it
 * produced. Each test writes a one-page PDF with TestPdf and runs it with Run, which returns the
 * processor so its Log and Objects can be checked. The expected logs also show the framing around
 * every page: push first, then end of data, pop, and End. Other tests cover closing and repeated
 * processing, and show that missing or damaged input raises MuException.
 */
using System;
using System.IO;
using Xunit;

namespace MuPDF.Tests
{
    public class ProcessorTests
    {
        private const string Font = "<< /Font << /F1 << /Type /Font /Subtype /Type1 /BaseFont /Helvetica >> >> >>";

        /// <summary>
        /// The processor is returned undisposed, so callers dispose it with using.
        /// </summary>
        private static RecordingProcessor Run(string content, string resources = "<<>>", params string[] objects)
        {
            var processor = new RecordingProcessor();
            TestPdf.Process(processor, TestPdf.Write(content, resources, objects));
            return processor;
        }

        [Fact]
        public void TextOperatorsReachTheirHooksBetweenResourcePushAndPop()
        {
            // The octal escape puts a NUL byte inside the string, and the log shows the text is
            // not cut off at it.
            using var p = Run("BT /F1 12 Tf 10 20 Td (Hello) Tj (A\\000B) Tj (Next) ' 1 2 (Spaced) \" [(a) -100 (b)] TJ ET", Font);
            // End sees IsClosed already true, so End is the last hook and runs after the resources
            // are popped.
            Assert.Equal(new[] { "push", "BT", "Tf F1 12 True", "Td 10 20", "Tj Hello", "Tj A\0B", "' Next",
                "\" 1 2 Spaced", "TJ", "ET", "end of data", "pop", "End True" }, p.Log);
            var resources = Assert.IsType<PdfDictionary>(p.Objects[0]);
            Assert.Equal(Kind.Dictionary, resources[PdfNames.Font].TypeKind);
        }

        [Fact]
        public void PathAndColourOperatorsReachTheirHooksInOrder()
        {
            // The operators F and f both reach FillPath and log f. The d hook logs only the phase,
            // and sc logs its component count before the values.
            using var p = Run("q 1 0 0 1 5 6 cm 2 w [3 1] 0.5 d 1 0 0 RG 0 1 0 rg 0 0 m 10 10 l 1 2 3 4 5 6 c h S " +
                "0 0 5 5 re f 0 0 5 5 re F 0 0 5 5 re f* 0.25 g 0 0 0 1 k /DeviceRGB cs 0.1 0.2 0.3 sc Q");
            Assert.Equal(new[] { "push", "q", "cm 1 0 0 1 5 6", "w 2", "d 0.5", "RG 1 0 0", "rg 0 1 0", "m 0 0", "l 10 10",
                "c 1 2 3 4 5 6", "h", "S", "re 0 0 5 5", "f", "re 0 0 5 5", "f", "re 0 0 5 5", "f*", "g 0.25",
                "k 0 0 0 1", "cs DeviceRGB", "sc 3 0.1 0.2 0.3", "Q", "end of data", "pop", "End True" }, p.Log);
        }

        [Fact]
        public void GraphicsStateWithSoftMaskReachesItsHooks()
        {
            // GS1's soft mask refers to object 5, the group form passed below. GS2 sets SMask to
            // /None.
            using var p = Run("/GS1 gs /GS2 gs",
                "<< /ExtGState << /GS1 << /Type /ExtGState /ca 0.5 /CA 0.25 /BM /Multiply " +
                "/SMask << /S /Luminosity /G 5 0 R /BC [0.1 0.2 0.3] >> >> /GS2 << /SMask /None >> >> >>",
                TestPdf.Stream("/Type /XObject /Subtype /Form /BBox [0 0 1 1] /Group << /S /Transparency /CS /DeviceRGB >>", "0 g"));
            // CA is logged before ca, although ca comes first in the dictionary, so the log
            // follows hook order, not key order. With /None, the soft mask arrives as a null
            // object.
            Assert.Equal(new[] { "push", "gs GS1", "CA 0.25", "ca 0.5", "BM Multiply", "SMask Reference 0.1 0.2 0.3 True Null",
                "gs end", "gs GS2", "SMask Null 0 False Null", "gs end", "end of data", "pop", "End True" }, p.Log);
            // Objects[1] is GS1's dictionary, added right after the resources pushed at index 0.
            var extgstate = Assert.IsType<PdfDictionary>(p.Objects[1]);
            Assert.Equal("/ExtGState", extgstate.Type.ToString());
        }

        [Fact]
        public void FormAndImageXObjectsReachTheirHooks()
        {
            using var p = Run("/Fm1 Do /Im1 Do",
                "<< /XObject << /Fm1 5 0 R /Im1 6 0 R >> >>",
                TestPdf.Stream("/Type /XObject /Subtype /Form /BBox [0 0 1 1]", "0 g"),
                TestPdf.Stream("/Type /XObject /Subtype /Image /Width 1 /Height 1 /ColorSpace /DeviceGray /BitsPerComponent 8", "\u0080"));
            // True shows the image hook received a decoded image. The one byte of data fills the 1
            // by 1, 8-bit gray image.
            Assert.Equal(new[] { "push", "Do form Fm1", "Do image Im1 True", "end of data", "pop", "End True" }, p.Log);
        }

        [Fact]
        public void MarkedContentReachesItsHooksWithProperties()
        {
            using var p = Run("/Span << /MCID 3 >> BDC /Artifact BMC EMC EMC /OC /P1 BDC EMC",
                "<< /Properties << /P1 << /Type /OCG /Name (Layer) >> >> >>");
            // An inline property dictionary arrives as Dictionary for both raw and cooked. The
            // name /P1 arrives raw as a Name and is cooked into the dictionary found under
            // Properties.
            Assert.Equal(new[] { "push", "BDC Span Dictionary Dictionary", "BMC Artifact", "EMC", "EMC",
                "BDC OC Name Dictionary", "EMC", "end of data", "pop", "End True" }, p.Log);
            // Objects holds the resources at 0, then the cooked dictionary from each BDC in order.
            Assert.Equal(3, ((PdfDictionary)p.Objects[1])[PdfNames.MCID].IntegerValue);
            Assert.Equal("Layer", ((PdfString)((PdfDictionary)p.Objects[2])[PdfNames.Name]).Value);
        }

        [Fact]
        public void ProcessorIsClosedAfterProcessingAndEndRunsOnce()
        {
            var p = new RecordingProcessor();
            Assert.False(p.IsClosed);
            string path = TestPdf.Write("q Q");
            TestPdf.Process(p, path);
            Assert.True(p.IsClosed);
            // Processing again does not call End a second time, and neither does Dispose, as the
            // single End entry shows.
            TestPdf.Process(p, path);
            Assert.Single(p.Log, "End True");
            p.Dispose();
            Assert.False(p.IsClosed);
            Assert.Single(p.Log, "End True");
        }

        [Fact]
        public void MissingDamagedOrOutOfRangeInputEndsInMuException()
        {
            // A missing file, bytes that are not a PDF, and a page index past the only page each
            // raise MuException.
            var missing = Assert.Throws<MuException>(() => new Document("/nonexistent/file.pdf"));
            Assert.Contains("cannot open", missing.Message);
            Assert.Throws<MuException>(() => new Document(TestPdf.Save(new byte[] { 1, 2, 3 })));
            using var doc = new Document(TestPdf.Write("q Q"));
            var range = Assert.Throws<MuException>(() => doc.LoadPage(5));
            Assert.Contains("not found", range.Message);
        }
    }
}
