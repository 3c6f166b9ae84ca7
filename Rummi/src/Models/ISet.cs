using System.Collections.Generic;

namespace Rummi.Models
{
    /// <summary>
    /// Classes that implement set will have a type of Run or Group.
    /// </summary>
    internal interface ISet
    {
        /// <summary>
        /// Gets the list of stones that belong to this instance.
        /// </summary>
        IList<Stone> Stones { get; }

        /// <summary>
        /// Gets to value indicating whether this instance is valid according to the Rummikub rules.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Gets the value indicating that this set is of type Run.
        /// </summary>
        bool IsRun { get; }
    }
}
