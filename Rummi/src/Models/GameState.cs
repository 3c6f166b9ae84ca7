namespace Rummi.Models
{
    /// <summary>
    /// Defines the available game states.
    /// </summary>
    public enum GameState
    {
        /// <summary>
        /// Main menu.
        /// </summary>
        Menu,

        /// <summary>
        /// Active play.
        /// </summary>
        Play
    }
}
