namespace MuPDF
{
    /// <summary>
    /// A collection whose items are reached by index.
    /// </summary>
    public interface IIndexableCollection<T>
    {
        int Count { get; }

        T this[int index] { get; }
    }
}
