/*
 * Enumerates three difficulty levels; Easy is zero, so it is the enum's default value.
 */
namespace Rummi.Models
{
    public enum GameLevel
    {
        Easy,
        Medium,
        Hard
    }
}
