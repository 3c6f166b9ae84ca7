/*
 * Enumerates named sound cues, such as stone pick, drop and take, button clicks, and game start or
 * end.
 */
using Windows.Storage;
using SharpDX.XAudio2;
using SharpDX.Multimedia;

namespace Rummi.Helpers
{
    public enum Sounds
    {
        PickStone,
        DropStone,
        TakeStone,
        ButtonClick,
        GameOver,
        NewGame
    }
}
