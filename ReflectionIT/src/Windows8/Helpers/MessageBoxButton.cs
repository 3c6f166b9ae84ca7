/*
 * Button flags that can be combined: OKCancel is OK|Cancel (1|2=3), and YesNo is Yes|No (4|8=12).
 */
using System;

namespace ReflectionIT.Windows8.Helpers {
    [Flags]
    public enum MessageBoxButton { 
        OK = 1, 
        Cancel = 2, 
        OKCancel = 3, 
        Yes = 4, 
        No = 8, 
        YesNo = 12 
    };
}
