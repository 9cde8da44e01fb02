/*
 * Tests for the PDF object wrappers: dictionaries, scalars, arrays, references, streams and the
 * resource stack. Each test uses WithObjects, which builds a one-page PDF whose content stream
 * calls the recording processor's hooks in a fixed order. The test's checks then run on the
 * objects those hooks captured, while the document is still open. The edits in these tests work on
 * deep clones, and the originals are checked afterwards to show they did not change. The
 * resource-stack test reads a native count through a raw pointer to show that finalizing a stack
 * releases what it held.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Xunit;

namespace MuPDF.Tests
{
    /// <summary>
    /// Reads and edits the objects that Processor hooks hand over: p.Objects holds the page
    /// resources, the BDC properties, the Do form, the TJ array and the d array, in that order.
    /// </summary>
    public class ObjectTests
    {
        /// <summary>
        /// The value has ten keys that cover every scalar kind, an octal-escaped literal string, a
        /// UTF-16 hex string with a byte-order mark, and two nested dictionaries. Parent carries a
        /// value that can only be found through inheritance.
        /// </summary>
        private const string Properties = "<< /Type /Span /MCID 3 /Alt (caf\\351) /Title <FEFF00E9263A> /Size 5 " +
            "/F 1.5 /B true /N null /Data << /S /Deep >> /Parent << /Rotate 90 >> >>";
        private const string FormContent = "0 g 0 0 1 1 re f";

        /// <summary>
        /// Each cast below depends on the order in which the content stream triggers hooks: push,
        /// BDC, Do, TJ, then d. If that order changes, a cast fails before any check runs.
        /// </summary>
        private static void WithObjects(Action<PdfDictionary, PdfDictionary, PdfReference, PdfArray, PdfArray> check)
        {
            // The compressed bytes are read only after the using block ends, because ZLibStream
            // writes its final block when it is disposed.
            var compressed = new MemoryStream();
            using (var z = new ZLibStream(compressed, CompressionLevel.Optimal))
                z.Write(Encoding.Latin1.GetBytes(FormContent));
            // Latin1 maps every byte to one char and back. This keeps the compressed bytes
            // unchanged and lets TestPdf.Stream compute a Length equal to the byte count.
            string form = TestPdf.Stream("/Type /XObject /Subtype /Form /BBox [0 0 1 1] /Filter /FlateDecode",
                Encoding.Latin1.GetString(compressed.ToArray()));
            // The form is the first extra object, so it gets number 5, which matches the Fm1 entry
            // in the resources.
            string path = TestPdf.Write("/Span " + Properties + " BDC EMC /Fm1 Do BT /F1 1 Tf [(a) -100 (b)] TJ ET [3 1] 0 d",
                "<< /XObject << /Fm1 5 0 R >> /Font << /F1 << /Type /Font /Subtype /Type1 /BaseFont /Helvetica >> >> >>", form);
            using var p = new RecordingProcessor();
            TestPdf.Process(p, path, () => check((PdfDictionary)p.Objects[0], (PdfDictionary)p.Objects[1],
                (PdfReference)p.Objects[2], (PdfArray)p.Objects[3], (PdfArray)p.Objects[4]));
        }

        [Fact]
        public void DictionaryReadsByIndexKeyAndPath()
        {
            WithObjects((resources, props, form, tj, dash) =>
            {
                // There are ten keys: Type, MCID, Alt, Title, Size, F, B, N, Data, Parent.
                Assert.Equal(10, props.Count);
                Assert.Equal("/Span", props.Type.ToString());
                Assert.Null(resources.Type);
                Assert.Equal("/MCID", props.GetKey(1).ToString());
                Assert.Equal(3, props.GetValue(1).IntegerValue);
                Assert.Equal(3, props.GetValue(PdfNames.MCID).IntegerValue);
                // With several keys, the first key that is present wins. The dictionary has no
                // Filter key, so F supplies 1.5.
                Assert.Equal(1.5f, props.GetValue(PdfNames.Filter, PdfNames.F).FloatValue);
                Assert.Equal(3, props[(PdfName)PdfNames.MCID].IntegerValue);
                // A missing key yields a PDF null object rather than a C# null, so IsNull can be
                // read without a null check.
                Assert.True(props[PdfNames.Author].IsNull);
                // Rotate is not a key of props itself. It is found in the dictionary under Parent.
                Assert.Equal(90, props.InheritableGet(PdfNames.Rotate).IntegerValue);
                Assert.Equal("/Deep", props.Locate(PdfNames.Data, PdfNames.S).ToString());
                // A path that breaks at a missing middle key (Lang) returns the shared null
                // instance.
                Assert.Same(PdfNull.Instance, props.Locate(PdfNames.Parent, PdfNames.Lang, PdfNames.S));
                // A path through a non-dictionary value (MCID is an integer) also ends in the
                // shared null instance.
                Assert.Same(PdfNull.Instance, props.Locate(PdfNames.MCID, PdfNames.S));
                // ToString shows only the Type value in braces, so a dictionary without Type
                // prints as {}.
                Assert.Equal("{/Span}", props.ToString());
                Assert.Equal("{}", resources.ToString());
                var keys = props.Select(pair => pair.Key.Name).ToList();
                // Enumeration follows the key order of the source dictionary.
                Assert.Equal(new[] { "Type", "MCID", "Alt", "Title", "Size", "F", "B", "N", "Data", "Parent" }, keys);
            });
        }

        [Fact]
        public void DictionaryEditsSetSortRemoveAndClone()
        {
            WithObjects((resources, props, form, tj, dash) =>
            {
                // All edits go to the clone. The last three asserts of this test show that props
                // keeps its ten keys and its values.
                var clone = props.DeepClone();
                // A UTC DateTime is stored as a PDF date string, as the assert on CreationDate
                // below shows.
                clone.Set(PdfNames.CreationDate, new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc));
                clone.Set(PdfNames.Author, "Zoë");
                clone.Set(PdfNames.Type, PdfNames.XObject);
                // Values taken from props can be stored in the clone under other keys: the Title
                // string becomes MCID, and Alt becomes Lang.
                clone[PdfNames.MCID] = props[PdfNames.Title];
                clone[(PdfName)PdfNames.Lang] = props[PdfNames.Alt];
                Assert.Equal("D:19700102000000Z", clone[PdfNames.CreationDate].ToString());
                Assert.Equal("Zoë", ((PdfString)clone[PdfNames.Author]).Value);
                Assert.Equal("{/XObject}", clone.ToString());
                Assert.Equal("é☺", clone[PdfNames.MCID].ToString());
                Assert.Equal("café", clone[PdfNames.Lang].ToString());
                Assert.True(clone.Remove(PdfNames.Data));
                // Remove returns whether a key was present, so removing Data a second time gives
                // false.
                Assert.False(clone.Remove(PdfNames.Data));
                clone.Sort();
                // After sorting by name there are 12 keys: the original 10, minus Data, plus
                // CreationDate, Author and Lang.
                Assert.Equal(new[] { "Alt", "Author", "B", "CreationDate", "F", "Lang", "MCID", "N", "Parent", "Size", "Title", "Type" },
                    clone.Select(pair => pair.Key.Name));
                Assert.Equal(10, props.Count);
                Assert.Equal("/Span", props.Type.ToString());
                Assert.Equal(3, props[PdfNames.MCID].IntegerValue);
            });
        }

        [Fact]
        public void ScalarsArraysAndReferencesReadTheirValues()
        {
            WithObjects((resources, props, form, tj, dash) =>
            {
                Assert.Equal("café", ((PdfString)props[PdfNames.Alt]).Value);
                Assert.Equal("é☺", props[PdfNames.Title].ToString());
                // Length counts bytes, not characters. The hex string holds six bytes including
                // the byte-order mark, while it decodes to two characters.
                Assert.Equal(6, ((PdfString)props[PdfNames.Title]).Length);
                var big = Assert.IsType<PdfInteger>(props.GetValue(PdfNames.Size));
                // The new value is larger than any int, so only the long accessors can carry it
                // back.
                big.LongValue = 5000000000;
                Assert.Equal(5000000000, big.LongValue);
                Assert.Equal(5000000000, ((PdfObject)big).LongValue);
                Assert.Equal("5000000000", big.ToString());
                var mcid = Assert.IsType<PdfInteger>(props[PdfNames.MCID]);
                // The typed wrapper and the dictionary share one object, so setting Value changes
                // what props returns.
                mcid.Value = 7;
                Assert.Equal(7, props[PdfNames.MCID].IntegerValue);
                Assert.Equal(1.5f, Assert.IsType<PdfFloat>(props.GetValue(PdfNames.F)).Value);
                // Boolean values come back as the shared True and False instances.
                Assert.Same(PdfBoolean.True, props[PdfNames.B]);
                Assert.True(PdfBoolean.True.Value);
                Assert.Equal("<false>", PdfBoolean.False.ToString());
                Assert.IsType<PdfNull>(props[PdfNames.N]);
                PdfName name = PdfNames.Type;
                Assert.Equal("Type", name.Name);
                Assert.Equal("/Type", name.ToString());

                Assert.Equal(3, tj.Count);
                Assert.Equal("a", tj[0].ToString());
                Assert.Equal(-100, tj[1].IntegerValue);
                // An index past the end yields a null object instead of throwing.
                Assert.True(tj[5].IsNull);
                Assert.Equal(new[] { 3, 1 }, new[] { dash[0].IntegerValue, dash[1].IntegerValue });

                Assert.True(form.IsIndirect);
                Assert.Equal(Kind.Reference, form.TypeKind);
                // A reference resolves to its target through UnderlyingObject. For a direct object
                // such as props, UnderlyingObject is the object itself.
                var stream = Assert.IsType<PdfStream>(form.UnderlyingObject);
                Assert.Equal("/XObject", stream.Type.ToString());
                Assert.Same(props, props.UnderlyingObject);
            });
        }

        [Fact]
        public void KindTestsDirtyFlagsAndEquality()
        {
            WithObjects((resources, props, form, tj, dash) =>
            {
                // The objects are listed in the same order as the Kind values asserted next: one
                // of each kind, with the stream and the reference that points to it last.
                var objects = new PdfObject[] { PdfNull.Instance, props[PdfNames.B], props[PdfNames.MCID], props[PdfNames.F],
                    props[PdfNames.Alt], props[PdfNames.Type], tj, props, form.UnderlyingObject, form };
                Assert.Equal(new[] { Kind.Null, Kind.Boolean, Kind.Integer, Kind.Float, Kind.String, Kind.Name, Kind.Array,
                    Kind.Dictionary, Kind.Stream, Kind.Reference }, objects.Select(o => o.TypeKind));
                Assert.Equal(new[] { true, false, false, false, false, false, false, false, false, false }, objects.Select(o => o.IsNull));
                Assert.Equal(new[] { false, true, false, false, false, false, false, false, false, false }, objects.Select(o => o.IsBoolean));
                Assert.Equal(new[] { false, false, true, false, false, false, false, false, false, false }, objects.Select(o => o.IsInteger));
                Assert.Equal(new[] { false, false, false, true, false, false, false, false, false, false }, objects.Select(o => o.IsFloat));
                Assert.Equal(new[] { false, false, true, true, false, false, false, false, false, false }, objects.Select(o => o.IsNumber));
                Assert.Equal(new[] { false, false, false, false, true, false, false, false, false, false }, objects.Select(o => o.IsString));
                Assert.Equal(new[] { false, false, false, false, false, true, false, false, false, false }, objects.Select(o => o.IsName));
                Assert.Equal(new[] { false, false, false, false, false, false, true, false, false, false }, objects.Select(o => o.IsArray));
                // The stream and the reference to it also count as dictionaries, and both count as
                // streams.
                Assert.Equal(new[] { false, false, false, false, false, false, false, true, true, true }, objects.Select(o => o.IsDictionary));
                Assert.Equal(new[] { false, false, false, false, false, false, false, false, true, true }, objects.Select(o => o.IsStream));
                // Null and booleans are predefined. The name value /Span is not, while the key
                // /Type is.
                Assert.Equal(new[] { true, true, false, false, false, false, false, false, false, false }, objects.Select(o => o.IsPredefined));
                Assert.True(props.GetKey(0).IsPredefined);

                var sub = props[PdfNames.Data];
                // The dirty flag can be cleared directly, and MarkDirty sets it again.
                sub.IsDirty = false;
                Assert.False(sub.IsDirty);
                sub.MarkDirty();
                Assert.True(sub.IsDirty);

                var copy = ((PdfDictionary)sub).DeepClone();
                // The == operator and Equals(PdfObject) compare contents, and the hash codes
                // agree, so the HashSet keeps one of the two.
                Assert.True(copy == sub);
                Assert.True(copy.Equals(sub));
                Assert.Single(new HashSet<PdfObject> { copy, sub });
                // Equals(object) is false for an equal copy but true for the same dictionary
                // fetched again.
                Assert.False(copy.Equals((object)sub));
                Assert.True(sub.Equals((object)props[PdfNames.Data]));
                Assert.True(copy != props);
                // Comparing with null gives false and does not throw.
                Assert.False(copy == null);
            });
        }

        [Fact]
        public void FormStreamGivesDecodedAndRawBytes()
        {
            WithObjects((resources, props, form, tj, dash) =>
            {
                var stream = (PdfStream)form.UnderlyingObject;
                // GetBytes and Open return the content after FlateDecode has been applied.
                Assert.Equal(FormContent, Encoding.Latin1.GetString(stream.GetBytes()));
                using (var s = stream.Open())
                    Assert.Equal(FormContent, Encoding.Latin1.GetString(s.ReadAll()));
                byte[] raw = stream.GetRawBytes();
                // 0x78 is the first byte of the zlib header written by ZLibStream. This shows the
                // raw bytes are the stored compressed data, which is confirmed by inflating them
                // again below.
                Assert.Equal(0x78, raw[0]);
                using var inflated = new ZLibStream(new MemoryStream(raw), System.IO.Compression.CompressionMode.Decompress);
                var back = new MemoryStream();
                inflated.CopyTo(back);
                Assert.Equal(FormContent, Encoding.Latin1.GetString(back.ToArray()));
                using (var s = stream.OpenRaw())
                    Assert.Equal(raw, s.ReadAll());
            });
        }

        [Fact]
        public void ResourceStackPopsInReverseOrder()
        {
            WithObjects((resources, props, form, tj, dash) =>
            {
                // The stack holds resource dictionaries and returns them last-in, first-out. Pop
                // on an empty stack and Push(null) both throw.
                var stack = new ResourceStack();
                Assert.True(stack.IsEmpty);
                stack.Push(resources);
                stack.Push(props);
                Assert.Equal(2, stack.Count);
                Assert.False(stack.IsEmpty);
                Assert.True(stack.Pop() == props);
                Assert.True(stack.Pop() == resources);
                Assert.True(stack.IsEmpty);
                Assert.Equal(0, stack.Count);
                Assert.Throws<InvalidOperationException>(() => stack.Pop());
                Assert.Throws<ArgumentNullException>(() => stack.Push(null));
                stack.Push(props);
                // Dispose empties the stack, but props stays readable afterwards.
                stack.Dispose();
                Assert.True(stack.IsEmpty);
                Assert.Equal(0, stack.Count);
                Assert.Equal(3, props[PdfNames.MCID].IntegerValue);

                // A stack that is never disposed drops its references when it is finalized.
                GC.Collect();
                // Collecting first clears finalizers that are already pending, so the baseline
                // count is stable.
                GC.WaitForPendingFinalizers();
                short refs = Refs(props);
                PushOnStackLeftUndisposed(props);
                // Push raises the count by one. The count falls back only when the unreachable
                // stack is finalized.
                Assert.Equal(refs + 1, Refs(props));
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Assert.Equal(refs, Refs(props));
            });
        }

        /// <summary>
        /// Reads the first 16 bits of the native object as the count that the stack test compares
        /// before and after push and finalization.
        /// </summary>
        private static unsafe short Refs(PdfObject obj) => *(short*)obj.Ptr;

        /// <summary>
        /// NoInlining keeps the stack inside this frame, so the test lambda holds nothing that
        /// keeps it alive and the next collection can finalize it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PushOnStackLeftUndisposed(PdfDictionary resources) => new ResourceStack().Push(resources);
    }
}
