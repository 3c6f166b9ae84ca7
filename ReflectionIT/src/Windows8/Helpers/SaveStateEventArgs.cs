/*
 * Declares the handler signature and the empty argument type for a save-state event.
 */
using System;

namespace ReflectionIT.Windows8.Helpers {
    public delegate void SaveStateEventHandler(object sender, SaveStateEventArgs e);

    public class SaveStateEventArgs : EventArgs {
    }
}
