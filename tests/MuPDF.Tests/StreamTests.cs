/*
 * Tests for the native-backed Stream: reading from a byte array in full or up to a limit, and
 * CCITT fax decoding of a 2-row, 8-pixel image. K 0 selects one-dimensional Group 3 and K -1
 * selects Group 4. A width the library rejects raises MuException.
 */
using System;
using Xunit;

namespace MuPDF.Tests
{
    public class StreamTests
    {
        [Fact]
        public void MemoryStreamReadsAllOrAtMostMaxLength()
        {
            var data = new byte[] { 1, 2, 3, 0, 5 };
            using (var stream = new Stream(data))
                Assert.Equal(data, stream.ReadAll());
            // ReadAll(3) stops after three bytes, even though more data is available.
            using (var stream = new Stream(data))
                Assert.Equal(new byte[] { 1, 2, 3 }, stream.ReadAll(3));
            using (var stream = new Stream(new byte[0]))
                Assert.Empty(stream.ReadAll());
        }

        // Two rows of 8 pixels: all white, then 2 white, 4 black, 2 white. White is 1 unless blackIs1.
        private static unsafe byte[] Fax(byte[] encoded, int k, bool blackIs1 = false, int width = 8)
        {
            using var source = new Stream(encoded);
            byte[] result;
            using (var fax = source.DecodeTiffFax(width, 2, k, false, false, false, blackIs1))
                result = fax.ReadAll();
            // Disposing the decoded stream frees it, and so lets go of the source it read.
            Assert.Equal(1, *(int*)source.Ptr);
            return result;
        }

        [Fact]
        public void FaxDecodesGroup3OneDimensionalRows()
        {
            // white 8 = 10011; white 2 = 0111, black 4 = 011, white 2 = 0111
            var encoded = new byte[] { 0b10011011, 0b10110111 };
            // Each decoded row packs into one byte: 0xFF is all white, and 0xC3 is 11000011.
            // BlackIs1 inverts both rows.
            Assert.Equal(new byte[] { 0xFF, 0xC3 }, Fax(encoded, 0));
            Assert.Equal(new byte[] { 0x00, 0x3C }, Fax(encoded, 0, blackIs1: true));
        }

        [Fact]
        public void FaxDecodesGroup4Rows()
        {
            // V0 = 1; horizontal 001 + white 2 = 0111 + black 4 = 011; V0 = 1
            var encoded = new byte[] { 0b10010111, 0b01110000 };
            Assert.Equal(new byte[] { 0xFF, 0xC3 }, Fax(encoded, -1));
        }

        [Fact]
        public void FaxWidthThatMuPDFRefusesEndsInMuException()
        {
            // A negative width is rejected when the decoder is created, with a message that
            // mentions columns.
            var e = Assert.Throws<MuException>(() => Fax(new byte[] { 0, 0 }, 0, width: -1));
            Assert.Contains("columns", e.Message);
        }
    }
}
