namespace MuPDF
{
    /// <summary>
    /// EXIF-compatible image orientation
    /// </summary>
    public enum ImageOrientation
    {
        /// <summary>
        /// Undefined orientation, no display hint
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// No rotation
        /// </summary>
        NoRotation,
        /// <summary>
        /// 90 degrees clockwise
        /// </summary>
        Right,
        /// <summary>
        /// 180 degrees clockwise
        /// </summary>
        Down,
        /// <summary>
        /// 270 degrees clockwise
        /// </summary>
        Left,
        /// <summary>
        /// Flip on horizontal axis, no rotation
        /// </summary>
        FlipHorizontal,
        /// <summary>
        /// Flip vertical axis and rotate 90 degrees
        /// </summary>
        FlipHorizontalRotateRight,
        /// <summary>
        /// Flip vertical axis and rotate 180 degrees
        /// </summary>
        FlipHorizontalRotateDown,
        /// <summary>
        /// Flip vertical axis and rotate 270 degrees
        /// </summary>
        FlipHorizontalRotateLeft
    };
}
