using System;

namespace MuPDF
{
    /// <summary>
    /// Permitted values of the 'S' key in a page label dictionary.
    /// </summary>
    /// <remarks>
    /// Excluding the enum character 'D', other values correspond to their upper/lower alpha versions.
    /// </remarks>
    public enum PageLabelStyle
    {
        /// <summary>
        /// Indicates no page labels.
        /// </summary>
        None = 0,
        /// <summary>
        /// Corresponds to the 'D' character.
        /// </summary>
        Decimal = 'D', 
        /// <summary>
        /// Corresponds to the 'R' character.
        /// </summary>
        UpperRoman = 'R', 
        /// <summary>
        /// Corresponds to the 'r' character.
        /// </summary>
        LowerRoman = UpperRoman + 32,
        /// <summary>
        /// Corresponds to the 'A' character.
        /// </summary>
        UpperAlpha= 'A', 
        /// <summary>
        /// Corresponds to the 'a' character.
        /// </summary>
        LowerAlpha =UpperAlpha + 32
    };
}
