namespace Vellalor.digiTICKET.Utilities.Extensibility.Providers
{
    /// <summary>
    /// index 0 = None
    /// index 1 = Cached
    /// index 2 = Cannot Acquire
    /// </summary>
    enum CachedItemState
    {
        /// <summary>
        /// Order matters if values are stored or cast as integers, since the summary fixes their
        /// indices.
        /// </summary>
        None,
        Cached,
        /// <summary>
        /// Marks an item that failed to be acquired, as distinct from one never tried.
        /// </summary>
        CannotAcquire
    }
}
