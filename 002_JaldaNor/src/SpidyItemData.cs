namespace JaldaNor
{
    /// <summary>
    /// Item record of the gw2spidy API.
    /// </summary>
    public class SpidyItemData
    {
        public string name { get; set; }
    }
}
