namespace Rummi.Models
{
    /// <summary>
    /// Defines the available default sort order for stones.
    /// </summary>
    public enum DefaultSort
    {
        /// <summary>
        /// Unsorted.
        /// </summary>
        None,

        /// <summary>
        /// The most recently picked stone is first.
        /// </summary>
        LastUsed,

        /// <summary>
        /// Sort stones by value.
        /// </summary>
        Value,

        /// <summary>
        /// Sort stones by color.
        /// </summary>
        Color
    }
}
