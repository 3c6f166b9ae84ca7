using System;
using System.Collections.Generic;

namespace ReflectionIT.Windows8.Helpers {
    /// <summary>
    /// Raised when a page saves its state; SaveStateEventArgs carries the data.
    /// </summary>
    public delegate void SaveStateEventHandler(object sender, SaveStateEventArgs e);

    public class SaveStateEventArgs : EventArgs {
        public SaveStateEventArgs(Dictionary<string, object> pageState) {
            PageState = pageState;
        }

        /// <summary>
        /// Empty dictionary for the page to fill.
        /// </summary>
        public Dictionary<string, object> PageState { get; private set; }
    }
}
