// Stand-in for Windows.System.ProcessorArchitecture, a package's architecture.
namespace Windows.System
{
    public enum ProcessorArchitecture
    {
        X86 = 0,
        Arm = 5,
        X64 = 9,
        Neutral = 11,
        Arm64 = 12,
    }
}
