/*
 * Shows the how-to-play screen and returns to the menu state on a multi-finger touch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace FutbolChapas
{
    class Howto
    {
        private Game1 game;

        public Howto(Game1 _game)
        {
            this.game = _game;
        }

        public void draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            game.GraphicsDevice.Clear(Color.DarkOliveGreen);
            spriteBatch.DrawString(game.fuente, "How to play:",new Vector2(100,50) , Color.White);
            // Drawn after the heading in the same batch, so this texture at the origin covers the
            // text wherever they overlap.
            spriteBatch.Draw(game.Thowto, Vector2.Zero, Color.White);
            spriteBatch.End();
        }

        public void update()
        {
            // More than two touch points, so three fingers or more, switch back to the menu.
            if (TouchPanel.GetState().Count > 2)
            {
                Game1.estado = Game1.MENU;
            }
        }

    }
}
