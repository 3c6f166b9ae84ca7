using System;
using System.Collections.Generic;

namespace ReflectionIT.Windows8.Helpers {
    /// <summary>
    /// Raised when a page restores its saved state; LoadStateEventArgs carries the data.
    /// </summary>
    public delegate void LoadStateEventHandler(object sender, LoadStateEventArgs e);

    public class LoadStateEventArgs : EventArgs {
        public LoadStateEventArgs(object navigationParameter, Dictionary<string, object> pageState) {
            NavigationParameter = navigationParameter;
            PageState = pageState;
        }

        public object NavigationParameter { get; private set; }

        /// <summary>
        /// The state the page saved when it was last left, or null.
        /// </summary>
        public Dictionary<string, object> PageState { get; private set; }
    }
}
