using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

// One MuPDF context serves the library and it is not thread-safe.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MuPDF.Tests
{
    /// <summary>
    /// Writes a one-page PDF with the given content stream, page resources and further objects
    /// (numbered from 5), with a correct cross-reference table.
    /// </summary>
    internal static class TestPdf
    {
        public static string Write(string content, string resources = "<<>>", params string[] objects)
        {
            var body = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 /Resources " + resources + " >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] /Contents 4 0 R >>",
                Stream("", content),
            };
            body.AddRange(objects);
            var pdf = new StringBuilder("%PDF-1.7\n");
            var offsets = new List<int>();
            for (int i = 0; i < body.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{body[i]}\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append($"xref\n0 {body.Count + 1}\n0000000000 65535 f \n");
            foreach (int offset in offsets)
                pdf.Append($"{offset:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {body.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Save(Encoding.Latin1.GetBytes(pdf.ToString()));
        }

        public static string Stream(string dict, string data)
        {
            return $"<< {dict} /Length {Encoding.Latin1.GetByteCount(data)} >>\nstream\n{data}\nendstream";
        }

        public static string Save(byte[] bytes)
        {
            string path = Path.Combine(Path.GetTempPath(), "mupdf-test-" + Guid.NewGuid() + ".pdf");
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>
        /// Opens the file, runs the processor over its first page, then runs check while the
        /// document is still open.
        /// </summary>
        public static void Process(Processor processor, string path, Action check = null)
        {
            using var doc = new Document(path);
            using var page = doc.LoadPage(0);
            processor.ProcessPageContent(doc, page);
            check?.Invoke();
        }
    }
}
