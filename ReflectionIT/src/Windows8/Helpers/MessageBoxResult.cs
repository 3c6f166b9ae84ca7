/*
 * Lists the possible outcomes of a message box, with None as the zero default.
 */
namespace ReflectionIT.Windows8.Helpers {
    public enum MessageBoxResult {
        None = 0, 
        OK = 1, 
        Cancel = 2, 
        Yes = 6, 
        No = 7
    };
}
