// Stand-in for the phone's touch screen, which the desktop does not have: the left mouse button
// held down is the finger. It takes the place of MonoGame's TouchPanel for the game's code.
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.Input.Touch
{
    public static class TouchPanel
    {
        public static TouchCollection GetState()
        {
            MouseState mouse = Mouse.GetState();
            if (mouse.LeftButton != ButtonState.Pressed)
            {
                return new TouchCollection();
            }
            return new TouchCollection(new[]
            {
                new TouchLocation(1, TouchLocationState.Moved, new Vector2(mouse.X, mouse.Y))
            });
        }
    }
}
