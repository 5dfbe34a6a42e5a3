/*
 * Shows the credits image over a black screen, and returns to the menu through Game1.estado when
 * three or more fingers touch at once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;


namespace FutbolChapas
{
    class Credits
    {
        Game1 game;

        public Credits(Game1 _game)
        {
            game = _game;
        }

        public void draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            game.GraphicsDevice.Clear(Color.Black);
            spriteBatch.Draw(game.Tcreditos, Vector2.Zero, Color.White);
            spriteBatch.End();
        }

        public void update()
        {
			if (TouchPanel.GetState().Count > 2)
				Game1.estado = Game1.MENU;
        }
    }
}
