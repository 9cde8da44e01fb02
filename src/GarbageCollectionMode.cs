namespace MuPDF
{
    /// <summary>
    /// GarbageCollectionModes supported by this binding.
    /// </summary>
    public enum GarbageCollectionMode
    {
        /// <summary>
        /// Don't perform GC.
        /// </summary>
        None = 0,
        /// <summary>
        /// Collect and renumber xrefs, keeps gens.
        /// </summary>
        CollectGarbage = 1,
        /// <summary>
        /// Renumbers xrefs so no gens > 0 exist.
        /// </summary>
        Renumber = 2,
        /// <summary>
        /// Renumbers xrefs and de-duplicates objects.
        /// </summary>
        DeDuplicate = 3
    }
}
