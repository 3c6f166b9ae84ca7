// Stand-in for Windows.Foundation.Collections.IPropertySet, the settings containers' Values.
using System.Collections.Generic;

namespace Windows.Foundation.Collections
{
    public interface IPropertySet : IDictionary<string, object> { }
}
