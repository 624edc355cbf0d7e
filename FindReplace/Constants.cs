namespace Siemens.Welrator.Hmi.Utah.FindReplace
{
    /// <summary>
    /// Enumeation to detect what inside the scope for the created/modified date.
    /// </summary>
    internal enum ObjectCreateModifiedDate
    {
        /// <summary>
        /// Selects which timestamp a date filter compares against; no explicit values, so
        /// ObjectCreated is the default.
        /// </summary>
        ObjectCreated,
        ObjectModified
    }

    /// <summary>
    /// Add options that will be added to search UI.
    /// </summary>
    public enum SearchOption
    {
        /// <summary>
        /// Explicit values start at zero, so default(SearchOption) is Simple.
        /// </summary>
        Simple = 0x00,
        Advanced = 0x01
    }
}
