/*
 * Draws a textured rectangle with a text label and tests whether a touch, or a pressed left mouse
 * button, falls inside it. getTextura picks the pressed or released texture and records that state
 * in anterior. presionado then reads anterior to report only the first frame of a touch, so pintar
 * must run between checks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace FutbolChapas
{
    public class BotonTexto
    {
        public Vector2 posicion;
        Vector2 size;

        Vector2 desplazamiento;
        Texture2D arriba;
        Texture2D abajo;

        string texto;
        SpriteFont fuente;

        public string nombre;

        /// <summary>
        /// Whether the button looked pressed the last time getTextura ran; it serves as the
        /// previous-frame state for presionado.
        /// </summary>
        bool anterior = false;

        public BotonTexto(string _nombre, Texture2D arrib, Texture2D abaj, Vector2 pos, Vector2 tamano, string _texto, SpriteFont _fuente, Vector2 _desplazamiento)
        {
            nombre = _nombre;
            arriba = arrib;
            abajo = abaj;
            posicion = pos;
            size = tamano;
            texto = _texto;
            fuente = _fuente;
            desplazamiento = _desplazamiento;

        }

        public void pintar(SpriteBatch spriteBatch)
        {            
            spriteBatch.Begin();
            spriteBatch.Draw(getTextura(), new Rectangle((int)posicion.X, (int)posicion.Y, (int)size.X, (int)size.Y), Color.White);
            spriteBatch.End();

            spriteBatch.Begin();
            spriteBatch.DrawString(fuente, texto, posicion + desplazamiento, Color.Black);
            spriteBatch.End();
        }

        /// <summary>
        /// Side effect: it updates anterior, which changes what presionado returns next.
        /// </summary>
        public Texture2D getTextura()
        {
            Texture2D tex = arriba;
            anterior = false;
            if (presionadoold())
            {
                tex = abajo;
                anterior = true;
            }
            return tex;
        }


        /// <summary>
        /// True when a touch lies strictly inside the rectangle and the button did not look pressed
        /// at the last getTextura call. For a button at (140, 30) sized 200 by 60, x must fall
        /// between 140 and 340 and y between 30 and 90, both exclusive. The mouse is not checked
        /// here.
        /// </summary>
        public bool presionado()        //true al pulsar
        {
            bool hare = false;
            if (TouchPanel.GetState().Count > 0)
            {
                foreach (TouchLocation tl in TouchPanel.GetState())
                {
                    if (tl.Position.X > posicion.X && tl.Position.X < posicion.X + size.X
                        && tl.Position.Y > posicion.Y && tl.Position.Y < posicion.Y + size.Y)
                    {
                        if (!anterior)      // Si no estaba ya presionado
                            hare = true;
                    }

                }
            }
            return hare;
        }

        /// <summary>
        /// A level check, not an edge check: it is true whenever any touch, or a pressed left mouse
        /// button, is inside the same exclusive bounds.
        /// </summary>
        public bool presionadoold()
        {
            bool hare = false;
            if (TouchPanel.GetState().Count > 0)
            {
                foreach (TouchLocation tl in TouchPanel.GetState())
                {
                    if (tl.Position.X > posicion.X && tl.Position.X < posicion.X + size.X
                        && tl.Position.Y > posicion.Y && tl.Position.Y < posicion.Y + size.Y)
                    {
                        hare = true;
                    }

                }
            }
            if (Mouse.GetState().LeftButton == ButtonState.Pressed)     //TEST en windows
            {
                int xr = Mouse.GetState().X;
                int yr = Mouse.GetState().Y;

                if (xr > posicion.X && xr < posicion.X + size.X && yr > posicion.Y && yr < posicion.Y + size.Y)
                {
                    hare = true;
                }
            }
            return hare;
        }
    }
}
