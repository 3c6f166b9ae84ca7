/*
 * Enumerates three animation speed choices; Fast is zero, so it is the enum's default value.
 */
namespace Rummi.Models
{
    public enum AnimationSpeed
    {
        Fast,
        Normal,
        Slow
    }
}
