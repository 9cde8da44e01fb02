using System;

namespace MuPDF
{
    /// <summary>
    /// Document access permission flags for encryption.
    /// </summary>
    [Flags]
    public enum Permissions
    {
        /// <summary>
        /// No permissions.
        /// </summary>
        None            = 0,

        /// <summary>
        /// Can print (possibly degraded).
        /// </summary>
        Print           = 4,

        /// <summary>
        /// Can match Acrobat's "Modify the contents of the Document",
        /// i.e. can assemble apparently.
        /// </summary>
        Modify          = 8,

        /// <summary>
        /// Can match Acrobat's "Copy or otherwise extract text and graphics from the Document".
        /// </summary>
        Copy            = 1 << 4,

        /// <summary>
        /// Can match Acrobat's "Add or modify text annotations,
        /// fill in form fields, and, if set by Modify,
        /// create or modify interactive form fields(including signature fields)".
        /// </summary>
        Annotate        = 1 << 5,

        /// <summary>
        /// Can match Acrobat's "Fill in existing interactive form fields (including signature fields)",
        /// even if Annotate is not set.
        /// </summary>
        Form            = 1 << 8,

        /// <summary>
        /// Can match Acrobat's "Extract text and graphics (in support of users with disabilities)".
        /// </summary>
        Accessibility   = 1 << 9,

        /// <summary>
        /// Can match Acrobat's "Assemble the document (insert,
        /// rotate, or delete pages and create bookmarks or thumbnail images)",
        /// even if Modify is not set.
        /// </summary>
        Assemble        = 1 << 10,

        /// <summary>
        /// Can match Acrobat's "Print the document to a representation from which a faithful digital copy of the PDF content could be generated",
        /// based upon Print is not set.
        /// </summary>
        PrintHq          = 1 << 11
    };
}
