namespace MuPDF
{
    /// <summary>
    /// An image as MuPDF loaded it for a Do or BI operator.
    /// It is MuPDF's during the callback that hands it over.
    /// </summary>
    public sealed unsafe class Image
    {
        internal Image(fz_image* ptr)
        {
            Ptr = ptr;
        }

        internal fz_image* Ptr { get; }
    }
}
