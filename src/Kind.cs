namespace MuPDF
{
    /// <summary>
    /// The kind of a PDF object.
    /// </summary>
    public enum Kind
    {
        Null,
        Boolean,
        Integer,
        Float,
        String,
        Name,
        Array,
        Dictionary,
        Stream,
        Reference,
        Unknown
    }
}
