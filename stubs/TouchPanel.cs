// Stand-in for the phone's touch screen: the left mouse button held is one finger at the pointer,
// keys 2, 3 and 4 held are that many fingers at the pointer, a little apart.
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Input.Touch
{
    public static class TouchPanel
    {
        // the window's own mouse state, from the libSDL2 that MonoGame loaded
        [DllImport("libSDL2-2.0.so.0")]
        static extern uint SDL_GetMouseState(out int x, out int y);

        public static TouchCollection GetState()
        {
            uint botones = SDL_GetMouseState(out int x, out int y);
            KeyboardState teclado = Keyboard.GetState();
            int dedos = teclado.IsKeyDown(Keys.D4) ? 4 : teclado.IsKeyDown(Keys.D3) ? 3
                : teclado.IsKeyDown(Keys.D2) ? 2 : (botones & 1) != 0 ? 1 : 0;
            TouchLocation[] toques = new TouchLocation[dedos];
            for (int i = 0; i < dedos; i++)
            {
                // Every touch is Moved here; XNA gives Pressed on contact and Released on lift.
                toques[i] = new TouchLocation(i, TouchLocationState.Moved, new Vector2(x + 20 * i, y));
            }
            return new TouchCollection(toques);
        }
    }
}
