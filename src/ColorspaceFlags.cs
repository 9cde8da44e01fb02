using System;

namespace MuPDF
{
    /// <summary>
    /// Describes flags for colorspaces.
    /// </summary>
    [Flags]
    public enum ColorspaceFlags
    {
        /// <summary>
        /// Use for missing colorspace or as a base value to build value out of;
        /// not to be used in runtime code.
        /// </summary>
        None = 0,
        /// <summary>
        /// The colorspace is based on device.
        /// </summary>
        Device = 1,
        /// <summary>
        /// The colorspace is a ICC colorspace.
        /// </summary>
        ICC = 1 << 1,
        /// <summary>
        /// The colorspace has CMYK (cyan, magenta, yellow, and black) colors directly.
        /// </summary>
        HasCMYK = 1 << 2,
        /// <summary>
        /// The colorspace is the process colorspace for separations.
        /// </summary>
        HasSpots = 1 << 3,
        /// <summary>
        /// The colorspace has CMYK and spots.
        /// </summary>
        HasCMYKSpots = HasCMYK | HasSpots
    };
}
