namespace JaldaNor
{
    /// <summary>
    /// Envelope of a gw2spidy answer.
    /// </summary>
    public class SpidyResult<T>
    {
        public T result { get; set; }
    }
}
