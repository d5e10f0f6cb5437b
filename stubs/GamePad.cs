// Stand-in for the phone's Back key, which the desktop does not have: the Escape key is Back.
// It takes the place of MonoGame's GamePad for the game's code.
namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            if (Keyboard.GetState().IsKeyDown(Keys.Escape))
            {
                return new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.Back);
            }
            return new GamePadState();
        }
    }
}
