/*
 * Models one disc on an 800 by 480 field. Each update bounces it off the edges, moves it by its
 * velocity and slows it by a fixed friction per axis until it stops. An owner of zero marks the
 * smaller ball, which sets the shared Juego.gol value when it meets the left or right edge inside
 * the goal band centred on Y 240. draw paints the disc centred on its position, and drawvel paints
 * an arrow that follows the velocity.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;

namespace FutbolChapas
{
    class Chapa
    {
        public Vector2 posicion;
        public Vector2 velocidad;
        public Vector2 tamano;
        /// <summary>
        /// Subtracted from each velocity component on every update; its length times two, about
        /// 8.49, is also the speed below which the disc stops.
        /// </summary>
        private Vector2 rozamiento = new Vector2(3, 3);
        private Color color;
        private Texture2D textura;
        private Texture2D flecha;

        public int dueno;

        public Chapa(Vector2 _posicion, Texture2D _textura, Color _color, int _dueno, Texture2D _flecha)
        {
            posicion = _posicion;
            textura = _textura;
            color = _color;
            dueno = _dueno;
            flecha = _flecha;
            // Any positive owner gets a 50 pixel disc; owner zero or less gets 30.
            if (dueno > 0) {
                tamano = new Vector2(50, 50);
            }
            else
            {
                tamano = new Vector2(30, 30);
            }
        }

        public void update() {
            //Colision às les vores
            if (posicion.X + velocidad.X < 0 + tamano.X/2)
            {
                // Only the ball scores: reaching the left edge inside the goal band sets gol to 2.
                if (dueno == 0)
                {
                    if (posicion.Y > 240 - Juego.porteria / 2 && posicion.Y < 240 + Juego.porteria / 2)
                    {
                        Juego.gol = 2;
                    }
                }
                // The test uses the next position, so clamping to the edge and then reversing lets
                // the move below carry the disc back inside. For example, X 30, speed -20 and size
                // 50 clamp X to 25 and the speed to 20, so X ends at 45.
                posicion.X = 0 + tamano.X / 2;
                velocidad.X = -velocidad.X;
            }
                
            else if (posicion.X + velocidad.X > 800 - tamano.X/2)
            {
                // The right edge inside the goal band sets gol to 1 instead.
                if (dueno == 0)
                {
                    if (posicion.Y > 240 - Juego.porteria / 2 && posicion.Y < 240 + Juego.porteria / 2)
                    {
                        Juego.gol = 1;
                    }
                }
                posicion.X = 800 - tamano.X / 2;
                velocidad.X = -velocidad.X;
            }
                
            if (posicion.Y + velocidad.Y < 0 + tamano.Y/2)
            {
                posicion.Y = 0 + tamano.Y / 2;
                velocidad.Y = -velocidad.Y;
            }
                
            else if (posicion.Y + velocidad.Y > 480 - tamano.Y / 2)
            {
                posicion.Y = 480 - tamano.Y / 2;
                velocidad.Y = -velocidad.Y;
            }
                

            //Actualizar
            posicion += velocidad;
            // Velocity (10,10) has length about 14.1, which is not below 8.49, so it becomes
            // (7,7); a length below 8.49 is set to zero.
            if (velocidad.Length() < rozamiento.Length()*2)
            {
                velocidad = Vector2.Zero;
            }
            else
            {
                velocidad.X -= rozamiento.X*signo(velocidad.X);
                velocidad.Y -= rozamiento.Y*signo(velocidad.Y);
            }
        }

        public void draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(textura, new Rectangle((int)(posicion.X - tamano.X/2), (int)(posicion.Y - tamano.X / 2), (int)tamano.X, (int)tamano.Y), color);
            spriteBatch.End();
        }

        public void drawvel(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // The rectangle starts at the disc centre, with the speed as its width and 30 as its
            // height. It is rotated by the velocity angle from Atan2 about origin (0,115), which
            // is given in texture pixels.
            spriteBatch.Draw(flecha, new Rectangle((int)posicion.X, (int)posicion.Y, (int)velocidad.Length(), 30), null, Color.White, (float)Math.Atan2(velocidad.Y, velocidad.X), new Vector2(0, 115), SpriteEffects.None, 0);
            spriteBatch.End();
        }

        /// <summary>
        /// Zero counts as positive.
        /// </summary>
        public int signo(float x)
        {
            if (x < 0) return -1;
            else return 1;
        }
    }
}
