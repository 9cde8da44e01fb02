namespace MuPDF
{
    /// <summary>
    /// Types of BlockType.
    /// </summary>
    public enum BlockType
    {
        /// <summary>
        /// Block with one or more lines.
        /// </summary>
        Text,
        /// <summary>
        /// Block covering an image rectangle.
        /// </summary>
        Image,
        /// <summary>
        /// Block comes from a tagged document.
        /// </summary>
        Struct,
        /// <summary>
        /// A block marking a vector graphic path fill.
        /// </summary>
        Vector,
        /// <summary>
        /// Block is a grid line between cells in tables.
        /// </summary>
        Grid
    }
}
