// Stand-in for the phone's Back key: Escape, reported once for each press, as the phone reports it.
namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        static bool escapeAntes;

        /// <summary>
        /// playerIndex is ignored here; XNA reads that player's pad.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            bool escape = Keyboard.GetState().IsKeyDown(Keys.Escape);
            bool back = escape && !escapeAntes;
            escapeAntes = escape;
            return back ? new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.Back) : GamePadState.Default;
        }
    }
}
