using System;

namespace MuPDF
{
    /// <summary>
    /// Enumeration of a character's flags.
    /// </summary>
    [Flags]
    public enum CharacterFlags: ushort
    {
        /// <summary>
        /// No flags.
        /// </summary>
        None = 0,
        /// <summary>
        /// Whether this glyph is drawn with a strikeout line.
        /// </summary>
        Strikeout = 1,

        /// <summary>
        /// Whether this glyph is drawn with an underline.
        /// </summary>
        Underline = 1 << 1,

        /// <summary>
        /// Whether synthetic glyphs had to be used during opening of the document.
        /// </summary>
        Synthetic = 1 << 2,

        /// <summary>
        /// Whether the glyph is drawn in bold (fill text rendermode). 
        /// Identical to flag &amp; (1 &lt;&lt; 3).
        /// </summary>
        Bold      = 1 << 3,

        /// <summary>
        /// Whether this glyph is to be filled.
        /// </summary>
        Filled    = 1 << 4,

        /// <summary>
        /// Whether this glyph is to be stroked.
        /// </summary>
        Stroked   = 1 << 5,

        /// <summary>
        /// Whether this glyph is clipped.
        /// </summary>
        Clipped   = 1 << 6,

        /// <summary>
        /// Whether the character_code represents a CID instead of an ordinary font code.
        /// </summary>
        UnicodeIsCid = 1 << 7,

        /// <summary>
        /// Whether the character_code represents a glyph index instead of a glyph name.
        /// </summary>
        UnicodeIsGid = 1 << 8,

        /// <summary>
        /// Whether rendermode is stroke with linewidth still / 5.
        /// </summary>
        SyntheticLarge = 1 << 9
    };
}
