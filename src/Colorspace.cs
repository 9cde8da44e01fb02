namespace MuPDF
{
    /// <summary>
    /// A colour space as MuPDF loaded it.
    /// It is MuPDF's during the callback that hands it over.
    /// </summary>
    public sealed unsafe class Colorspace
    {
        internal Colorspace(fz_colorspace* ptr)
        {
            Ptr = ptr;
        }

        internal fz_colorspace* Ptr { get; }
    }
}
