// Stand-in for Windows.ApplicationModel.Activation.LaunchActivatedEventArgs, given to OnLaunched.
namespace Windows.ApplicationModel.Activation
{
    public sealed class LaunchActivatedEventArgs
    {
    }
}
