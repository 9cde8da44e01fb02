using System;

namespace MuPDF
{
    /// <summary>
    /// An error reported by MuPDF, or by this library on MuPDF's behalf.
    /// </summary>
    public class MuException : Exception
    {
        public MuException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The error that MuPDF caught last on the library's context.
        /// </summary>
        internal static unsafe MuException FromContext()
        {
            return new MuException(new string(MuPDFWrapper.fz_caught_message(Context.Ptr)));
        }
    }
}
