namespace MuPDF
{
    /// <summary>
    /// Options for the various redact image methods.
    /// </summary>
    public class PdfRedactOptions
    {
        private bool _blackBoxes;
        private RedactImageMethod _imageMethod;
        private RedactLineArtMethod _lineArtMethod;
        private RedactTextMethod _textMethod;

        /// <summary>
        /// Whether to draw black boxes where redacted images or text were.
        /// </summary>
        public bool BlackBoxes
        {
            get { return _blackBoxes; }
            set { _blackBoxes = value; }
        }

        /// <summary>
        /// Determines how to deal with images that overlap with redaction rectangles.
        /// </summary>
        public RedactImageMethod ImageMethod
        {
            get { return _imageMethod; }
            set { _imageMethod = value; }
        }

        /// <summary>
        /// Determines how to deal with stroke/fill paths that overlap with redaction rectangles.
        /// </summary>
        public RedactLineArtMethod LineArt
        {
            get { return _lineArtMethod; }
            set { _lineArtMethod = value; }
        }

        /// <summary>
        /// Determines how to deal with text that overlaps with redaction rectangles.
        /// </summary>
        public RedactTextMethod Text
        {
            get { return _textMethod; }
            set { _textMethod = value; }
        }

        /// <summary>
        /// Fills the caller's struct in place; enum values are passed as their integer values, so
        /// they must match the native constants.
        /// </summary>
        internal unsafe pdf_redact_options* ToNative(pdf_redact_options* it)
        {
            // The native field takes an integer flag, 1 or 0, rather than a bool.
            it->blackBoxes = _blackBoxes ? 1 : 0;
            it->imageMethod = (int) _imageMethod;
            it->lineArtMethod = (int) _lineArtMethod;
            it->textMethod = (int) _textMethod;
            return it;
        }
    }
}
