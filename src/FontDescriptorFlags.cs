using System;

namespace MuPDF
{
    /// <summary>
    /// Enumeration of a font's descriptor flags.
    /// </summary>
    [Flags]
    public enum FontDescriptorFlags
    {
        /// <summary>
        /// All fonts have at least one of the font type flags set.
        /// </summary>
        None = 0,
        /// <summary>
        /// All glyphs have the same width (as opposed to proportional or variable-pitch fonts, 
        /// which have different widths).
        /// </summary>
        FixedPitch = 1,
        /// <summary>
        /// Glyphs have serifs, which are short strokes drawn at an angle on the top and bottom of 
        /// glyph stems. (Sans serif fonts do not have serifs.)
        /// </summary>
        Serif = 1 << 1,
        /// <summary>
        /// Font contains glyphs outside the Standard Latin character set. This flag and the Nonsymbolic 
        /// flag cannot both be set or both be clear by the rules described in the section on Flags in 
        /// (“Common entries in the font descriptor”), above. 
        /// </summary>
        Symbolic = 1 << 2,
        /// <summary>
        /// The font's glyphs resemble cursive handwriting.
        /// </summary>
        Script = 1 << 3,
        /// <summary>
        /// The font uses the Standard Latin character set or a subset of it.
        /// </summary>
        Nonsymbolic = 1 << 5,
        /// <summary>
        /// Glyphs have dominant vertical strokes that are slanted.
        /// </summary>
        Italic = 1 << 6,
        /// <summary>
        /// Font contains no lowercase letters; typically used for display purposes, such as for titles or headlines.
        /// </summary>
        AllCap = 1 << 16,
        /// <summary>
        /// Font contains both uppercase and lowercase letters. The uppercase letters are similar to those in the regular 
        /// version of the same typeface family. The glyphs for the lowercase letters have the same shapes as the corresponding 
        /// uppercase letters, but they are sized and their proportions adjusted so that they have the same size and stroke weight 
        /// as lowercase glyphs in the same typeface family.
        /// </summary>
        SmallCap = 1 << 17,
        /// <summary>
        /// Font should be bold
        /// </summary>
        ForceBold = 1 << 18
    };
}
