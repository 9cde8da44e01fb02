using System.IO;
using Xunit;

namespace MuPDF.Tests
{
    public class ProcessorTests
    {
        private const string Font = "<< /Font << /F1 << /Type /Font /Subtype /Type1 /BaseFont /Helvetica >> >> >>";

        private static RecordingProcessor Run(string content, string resources = "<<>>", params string[] objects)
        {
            var processor = new RecordingProcessor();
            TestPdf.Process(processor, TestPdf.Write(content, resources, objects));
            return processor;
        }

        [Fact]
        public void TextOperatorsReachTheirHooksWithExactBytes()
        {
            using var p = Run("BT /F1 12 Tf 10 20 Td (Hello) Tj (A\\000B) Tj (Next) ' 1 2 (Spaced) \" [(a) -100 (b)] TJ ET", Font);
            Assert.Equal(new[] { "push", "BT", "Tf F1 12 True", "Td 10 20", "Tj Hello", "Tj A\0B", "' Next",
                "\" 1 2 Spaced", "TJ", "ET", "end of data", "pop", "End True" }, p.Log);
        }
    }
}
