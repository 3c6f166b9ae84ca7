namespace Rummi.Models
{
    /// <summary>
    /// Defines the available stone colors.
    /// </summary>
    public enum StoneColor
    {
        /// <summary>
        /// Black.
        /// </summary>
        Black,

        /// <summary>
        /// Yellow.
        /// </summary>
        Yellow,

        /// <summary>
        /// Green.
        /// </summary>
        Green,

        /// <summary>
        /// Red.
        /// </summary>
        Red
    }
}
