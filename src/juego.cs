/*
 * Runs a match of flick football. Three caps per team and a ball share one list. Play alternates
 * between a planning phase, where a player drags from a cap to aim it, and an action phase, where
 * the pieces move, collide and may score. An aimed shot can be up to 300 pixels long and is
 * divided by 5 once all of a team's caps are aimed, which matches the limit of 60 enforced during
 * action. Game1 supplies the textures, the settings and the screen state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace FutbolChapas
{
    class Juego
    {
        bool pausa = false;
        int jugadoresporequipo = 3;
        public int golesporpartido;
        /// <summary>
        /// Goal height in pixels, derived from nporteria (1, 2 or 3 gives 100, 150 or 200). It is
        /// static so that Game1 can draw the goals on every screen.
        /// </summary>
        public static int porteria;
        public static int nporteria;
        public Color color1 = Color.Blue;
        public Color color2 = Color.Red;
        Color colorpelota = Color.White;

        const int PLANIFICAR = 0;
        const int ACCION = 1;
        int estado;
        /// <summary>
        /// The team whose caps can be aimed: 1, or 2 for the second human in multiplayer.
        /// </summary>
        int turno = 1;
        /// <summary>
        /// False from the moment a cap is selected until the finger lifts.
        /// </summary>
        bool nobusy = true;

        Game1 game;

        List<Chapa> chapas;

        Vector2 normal;
        Vector2 vela1, vela2;
        Vector2 velb1, velb2;
        Vector2 last;
        Chapa elegida;
        /// <summary>
        /// maxvel limits an aimed vector; maxvel / coefvel, which is 60, is the speed limit during
        /// play.
        /// </summary>
        int maxvel = 300;
        int coefvel = 5;

        int[] puntuacion = new int[2];
        public int ganador = 0;

        public Juego(Game1 _game)
        {
            game = _game;
            iniciavariables();
        }

        public void resetgame()
        {
            puntuacion = new int[2];
            gol = 0;
            iniciavariables();
        }

        /// <summary>
        /// Rereads goals per match and goal size from the settings, then rebuilds every piece at
        /// kickoff. Team 1 goes to x 60 and team 2 to x 740, both at y 120, 240 and 360. The ball,
        /// with owner 0, goes last in the list at (400, 240).
        /// </summary>
        public void iniciavariables() 
        {
            estado = PLANIFICAR;
            golesporpartido = (int)game.datos["goles"];
            nporteria = (int)game.datos["porteria"];
            switch (nporteria)
            {
                case 1: porteria = 100; break;
                case 2: porteria = 150; break;
                case 3: porteria = 200; break;
            }
            chapas = new List<Chapa>();

            for (int i = 0; i < jugadoresporequipo; i++)
            {
                chapas.Add(new Chapa(new Vector2(60, 120 * i + 120), game.Tchapa, color1, 1, game.flecha));                
            }

            for (int i = 0; i < jugadoresporequipo; i++)
            {
                chapas.Add(new Chapa(new Vector2(740, 120 * i + 120), game.Tchapa, color2, 2, game.flecha));                
            }
            
            chapas.Add(new Chapa(new Vector2(400, 240), game.Tbalon, colorpelota, 0, game.flecha));
        }

        /// <summary>
        /// A nonzero value is a pending goal for team 1 or 2; update uses it as a score index and
        /// then clears it.
        /// </summary>
        public static int gol=0;

        public void update()
        {
            if (Game1.estado != Game1.JUEGO) return;

            TouchCollection touch = TouchPanel.GetState();


            // While paused, exactly two touches resume play, restarting the match first if it was
            // won; more than three touches leave for the menu.
            if (pausa)
            {
                //despausar
                if (touch.Count == 2)
                { 
                    if(ganador!=0)
                    {
                        ganador = 0;
                        resetgame();
                    }
                    pausa = false;
                }
                else if (touch.Count > 3)
                    Game1.estado = Game1.MENU;
                return;
            }
            if (touch.Count > 2)
            {
                pausa = true;
                return;
            }
                


            if (estado == ACCION)       //tiro
            {
                //colisiones
                for (int i = 0; i < chapas.Count; i++)
                {
                    // Starting j at i and skipping j == i visits each pair once. Because the ball
                    // is last in the list, it is always j in a cap-ball pair.
                    for (int j = i; j < chapas.Count; j++)
                    {
                        if (j == i)
                            continue;

                        // Circle overlap: the centre distance is below the average of the two
                        // widths, which is the sum of the radii.
                        if ((chapas[i].posicion - chapas[j].posicion).Length() < (chapas[i].tamano.X + chapas[j].tamano.X) / 2)
                        {
                            //Animacion velocidades choque
                            if ((chapas[i].dueno > 0) && (chapas[j].dueno > 0))
                            {
                                vela1 = chapas[i].velocidad;
                                vela2 = chapas[j].velocidad;

                                // Both caps are pushed apart along the line of centres by half of
                                // each speed. Example: i at (100, 100) moving (10, 0) hits j at
                                // rest at (110, 100). normal is (-1, 0), velb2 is (5, 0) and velb1
                                // is zero, so both caps leave at (5, 0).
                                normal = chapas[i].posicion - chapas[j].posicion;
                                normal.Normalize();

                                velb2 = normal * (-1);
                                velb2 = velb2 * (vela1.Length() / 2);

                                velb1 = normal * (vela2.Length() / 2);

                                vela1 = velb1 + (chapas[i].velocidad - velb2);
                                vela2 = velb2 + (chapas[j].velocidad - velb1);

                                chapas[i].velocidad = vela1;
                                chapas[j].velocidad = vela2;
                            }
                            else
                            {
                                //choca chapa con balon

                                vela1 = chapas[i].velocidad;
                                vela2 = chapas[j].velocidad;

                                normal = chapas[i].posicion - chapas[j].posicion;
                                normal.Normalize();

                                velb2 = normal * (-1);
                                // The cap gives three quarters of its speed to the ball and takes
                                // back a quarter of the ball's speed. A cap moving (10, 0) into a
                                // resting ball directly ahead leaves at (2.5, 0), and the ball at
                                // (7.5, 0).
                                velb2 = velb2 * (vela1.Length() / 4 *3);

                                velb1 = normal * (vela2.Length() / 4 );

                                vela1 = velb1 + (chapas[i].velocidad - velb2);
                                vela2 = velb2 + (chapas[j].velocidad - velb1);

                                chapas[i].velocidad = vela1;
                                chapas[j].velocidad = vela2;
                            }

                        }

                    }


                }

                foreach (Chapa c in chapas)
                {
                    
                    // Clamps every piece to 60 before each move, so collisions cannot push any
                    // piece past that speed.
                    foreach(Chapa cha in chapas.Where(ce => ce.velocidad.Length() > maxvel / coefvel))
                    {
                        cha.velocidad.Normalize();
                        cha.velocidad = cha.velocidad * (maxvel / coefvel);
                    }
                    c.update();
                    // A goal credits the team in gol. Reaching golesporpartido sets the winner and
                    // pauses the match, and the pieces return to kickoff either way.
                    if (gol > 0)
                    {
                        puntuacion[gol - 1]++;
                        if (puntuacion[gol - 1] >= golesporpartido)
                        {
                            ganador = gol;
                            pausa = true;
                        }
                        gol = 0;
                        iniciavariables();
                    }
                    
                }

                // The action phase ends only when every velocity is exactly zero; team 1 then aims
                // again.
                if ((chapas.Where(c => c.velocidad.Length() > 0).Count()) == 0)
                {
                    turno = 1;
                    estado = PLANIFICAR;
                }
            }
            else if (estado == PLANIFICAR)
            {
                
                if (touch.Count > 1)
                    return;

                // No touch means the finger was lifted. The selected cap shoots toward the last
                // drag point, with the shot limited to 300 pixels.
                if (touch.Count < 1)        //disparo
                {
                    if (!nobusy)
                    {
                        elegida.velocidad = (last - elegida.posicion);
                        if (elegida.velocidad.Length() > maxvel)
                        {
                            elegida.velocidad.Normalize();
                            elegida.velocidad = elegida.velocidad * maxvel;
                        }
                        nobusy = true;
                        // Once all three caps of the current team have a nonzero velocity, those
                        // velocities are divided down to play speed, so a full 300 pull becomes
                        // 60. In multiplayer team 2 aims next; otherwise the AI aims team 2 and
                        // the action starts.
                        if ((chapas.Where(c => c.velocidad.Length() > 0 && c.dueno==turno).Count()) == jugadoresporequipo)
                        {
                            
                            foreach (Chapa c in chapas.Where(c => c.velocidad.Length() > 0 && c.dueno == turno))
                            {
                                c.velocidad = c.velocidad / coefvel;
                            }
                            if (game.multiplayer && turno < 2)
                            {
                                turno = 2;
                            }
                            else if(!game.multiplayer)
                            {
                                AIjuega();
                                estado = ACCION;
                            }
                            else
                                estado = ACCION;
                        }
                    }
                    return;
                }

                // A drag begins by selecting a cap of the current team whose centre lies within
                // half its width of a finger; if several caps match, the last one checked wins.
                if (nobusy)
                {
                    foreach (TouchLocation tl in touch)
                    {
                        foreach (Chapa c in chapas.Where(c => c.dueno == turno))
                        {
                            if ((tl.Position - c.posicion).Length() < c.tamano.X / 2)
                            {
                                elegida = c;
                                nobusy = false;
                            }
                        }
                    }
                }
                else
                {
                    // While dragging, the velocity follows the finger so that drawvel can preview
                    // the aim; it is limited only when the finger lifts.
                    last = touch[0].Position;
                    elegida.velocidad = last - elegida.posicion;                    
                }
            }

        }

        public void draw(SpriteBatch spriteBatch)
        {
            if (Game1.estado != Game1.JUEGO) return;

            spriteBatch.Begin();
            spriteBatch.DrawString(game.fuente, puntuacion[0].ToString(), new Vector2(260, 15), color1);
            spriteBatch.DrawString(game.fuente, puntuacion[1].ToString(), new Vector2(540, 15), color2);
            spriteBatch.End();
            foreach (Chapa c in chapas)
            {
                c.draw(spriteBatch);
                if (estado == PLANIFICAR)
                {
                    c.drawvel(spriteBatch);
                }
            }
            if(ganador>0)
            {
                spriteBatch.Begin();
                spriteBatch.DrawString(game.fuente, "The player " + ganador + " is the winner.", 
                    new Vector2(120,100), Color.White);
                spriteBatch.DrawString(game.fuente, "CONGRATULATIONS!",
                    new Vector2(200, 300), Color.White);
                spriteBatch.End();
            }

            if (pausa)
            {
                spriteBatch.Begin();
                spriteBatch.DrawString(game.fuente, "PAUSE", new Vector2(200, 150), Color.White, 0, Vector2.Zero, 3, SpriteEffects.None, 0);
                spriteBatch.End();
            }
        }

        /// <summary>
        /// Points each team 2 cap straight at the ball at 60. That is already play speed, because
        /// the divide by coefvel applies only to the aiming team.
        /// </summary>
        public void AIjuega()
        {
            Chapa pelota = chapas.Where(x => x.dueno == 0).First();
            Vector2 direccion;
            foreach (Chapa equipo2 in chapas.Where(x => x.dueno == 2))
            {
				direccion = (pelota.posicion - equipo2.posicion);
                direccion.Normalize ();
                equipo2.velocidad = (direccion) *  (maxvel / coefvel);
            }
        }
    }
}
