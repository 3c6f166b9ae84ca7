/*
 * Declares the handler signature and the empty argument type for a load-state event.
 */
using System;

namespace ReflectionIT.Windows8.Helpers {
    public delegate void LoadStateEventHandler(object sender, LoadStateEventArgs e);

    public class LoadStateEventArgs : EventArgs {
    }
}
