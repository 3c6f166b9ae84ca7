namespace Rummi.Models
{
    /// <summary>
    /// Defines the available stone sizes.
    /// </summary>
    public enum StoneSize
    {
        /// <summary>
        /// Small stones.
        /// </summary>
        Small,

        /// <summary>
        /// Normal stones.
        /// </summary>
        Normal,

        /// <summary>
        /// Large stones.
        /// </summary>
        Large
    }
}
