// Stand-in for Windows.ApplicationModel.Resources: files import the namespace, nothing calls
// the loader.
namespace Windows.ApplicationModel.Resources
{
    public sealed class ResourceLoader { }
}
