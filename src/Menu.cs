/*
 * Provides a game component that holds text buttons for one game state. It updates and draws only
 * while Game1.estado equals the state given to its constructor. It raises Pulsado with a button's
 * name for each button that reports a press, and the caller assigns spriteBatch and subscribes to
 * Pulsado.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

namespace FutbolChapas
{
    public class Menu : DrawableGameComponent
    {
        public SpriteBatch spriteBatch;
        public delegate void PulsadoHandler(string s);
        public event PulsadoHandler Pulsado;
        private List<BotonTexto> botones;

        private Game1 game;
        private int miestado;

        public Menu(Game game, int _miestado) : base(game)
        {
            miestado = _miestado;
            this.game = (Game1)game;
            botones = new List<BotonTexto>();
        }

        protected override void LoadContent()
        {
        }

        public void addBoton(BotonTexto b)
        {
            botones.Add(b);
        }

        public override void Initialize()
        {
            // Replaces the list built in the constructor, so buttons added before this runs are
            // dropped.
            botones = new List<BotonTexto>();
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            if (Game1.estado != miestado) return;
            foreach (BotonTexto b in botones)
            {
                if (b.presionado())
                {
                    // Several buttons pressed in the same frame each raise the event, in list
                    // order; with no subscriber nothing happens.
                    if (Pulsado != null) Pulsado(b.nombre);
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (Game1.estado != miestado) return;
            foreach (BotonTexto b in botones)
            {
                // spriteBatch is a public field passed straight to each button, so it must be set
                // before the first draw.
                b.pintar(spriteBatch);
            }
            base.Draw(gameTime);
        }
    }
}
