/*
 * Runs a table-football game as a state machine. The static estado field selects which screen
 * updates and draws. The two Menu components and the Juego, Credits and Howto screens change
 * estado, and the Back button returns to the menu, or exits when already there. Settings are kept
 * in IsolatedStorageSettings: the constructor seeds defaults, LoadContent and Juego read them, the
 * options menu rewrites them, and desactivar saves them again. LoadContent must finish loading
 * textures before it builds Juego, because the Juego constructor reads those textures and the
 * stored settings.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using System.IO.IsolatedStorage;

namespace FutbolChapas
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
		
		
        GraphicsDeviceManager	graphics;
        SpriteBatch spriteBatch;

		/// <summary>
		/// Application-wide settings store. Juego rereads goles and porteria from it each time it
		/// resets the pitch, so values written here take effect at the next reset.
		/// </summary>
		public IsolatedStorageSettings datos; 

        /// <summary>
        /// Static so that Juego and Credits can read and switch the current screen without a Game1
        /// reference. It holds one of the five constants below.
        /// </summary>
        public static int estado;
        public const int OPCIONES = 4;
        public const int HOWTO = 3;
        public const int CREDITOS = 2;
        public const int MENU = 1;
        public const int JUEGO = 0;

        Menu menu;
        Menu opciones;

        public SpriteFont fuente;
        Texture2D TbotonUp;
        Texture2D TbotonDown;

        public Texture2D Tchapa;
        public Texture2D flecha;
        public Texture2D porteria;
        public Texture2D Tcreditos;
        public Texture2D Thowto;
        public Texture2D Tbalon;
        public Texture2D campofutbol;

        Juego juego;
        Credits creditos;
        Howto howto;
        /// <summary>
        /// Loaded from the settings in LoadContent and toggled in the options menu. Juego reads it
        /// to decide whether team 2 is a second player or the AI.
        /// </summary>
        public bool multiplayer;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);

			//*** ISOLATED STORAGE
			datos = IsolatedStorageSettings.ApplicationSettings;
			// Seeds defaults before anything reads the settings, because LoadContent and Juego
			// cast these entries without first checking that they exist.
			iniciaConfiguracion ();

            Content.RootDirectory = "Content";

            menu = new Menu(this, MENU);
            opciones = new Menu (this, OPCIONES);
            creditos = new Credits(this);
            howto = new Howto(this);

            // Both menus are registered as game components, so base.Update and base.Draw run them.
            // Update and Draw below have no case for MENU, and OPCIONES only adds the option
            // values.
            Components.Add(opciones);
            Components.Add(menu);

            estado = MENU;

			// 333333 ticks of 100 ns each is about 1/30 s, so the game runs at a fixed 30 updates
			// per second.
			TargetElapsedTime = TimeSpan.FromTicks (333333); //30 fps para m2

			graphics.IsFullScreen = true;

            // Deactivated fires when the app loses focus, and desactivar then saves the options
            // and the current match object.
            Deactivated += desactivar;
        }

		/// <summary>
		/// Marks the session as interrupted. It stores the live Juego under partida, together with
		/// the current options, so they outlast the deactivation.
		/// </summary>
		public void desactivar(Object sender, EventArgs e)
		{
			datos ["desactivado"] = true;
			datos ["partida"] = juego;
			datos ["porteria"] = Juego.nporteria;
			datos ["multiplayer"] = multiplayer;
			datos ["goles"] = juego.golesporpartido;

		}

		/// <summary>
		/// Adds each default only when its key is absent, so saved choices survive restarts. The
		/// defaults are 5 goals per match, single player, and size index 2 (150 pixels). partida is
		/// added only together with desactivado.
		/// </summary>
		public void iniciaConfiguracion()
		{
			if (!datos.Contains ("goles")) 
			{
				datos.Add ("goles", 5);
			}

			if (!datos.Contains ("multiplayer")) 
			{
				datos.Add ("multiplayer", false);
				multiplayer = false;
			}
			if (!datos.Contains ("porteria")) 
			{
				datos.Add ("porteria", 2);
			}
			if (!datos.Contains ("desactivado")) 
			{
				datos.Add ("desactivado", false);
				datos.Add("partida",null);
			}
		}




		public void cargaJuego()
		{
		}

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // The menus draw with this same SpriteBatch, which exists only from this point on.
            menu.spriteBatch = spriteBatch;
            opciones.spriteBatch = spriteBatch;

            fuente = Content.Load<SpriteFont>("fuente");
            TbotonUp = Content.Load<Texture2D>("botoneup");
            TbotonDown = Content.Load<Texture2D>("botonedown");

            Tchapa = Content.Load<Texture2D>("chapas");
            flecha = Content.Load<Texture2D>("flecha2");

            porteria = Content.Load<Texture2D>("cutreporteria");
            Tcreditos = Content.Load<Texture2D>("creditos");
            Thowto = Content.Load<Texture2D>("howtochapas");
            Tbalon = Content.Load<Texture2D>("balonbien");
            campofutbol = Content.Load<Texture2D>("FutbolFinal");

            // Built only after the textures above are loaded, because its constructor places the
            // caps using Tchapa, Tbalon and flecha.
            juego = new Juego(this);
			multiplayer = (bool)datos ["multiplayer"];

            //***MENU PRINCIPAL***
            menu.Pulsado += (menu_Pulsado);

            // Buttons are 200 pixels wide, and their x is half of the window's client height minus
            // that width. Rows start at y 30 and are 70 pixels apart. menu_Pulsado switches on
            // each button's first argument.
            int anchoBoton = 200;
            menu.addBoton(new BotonTexto("start", TbotonUp, TbotonDown,
                new Vector2((this.Window.ClientBounds.Height - anchoBoton) / 2, 30),
                           new Vector2(anchoBoton, 60), "Start", fuente, new Vector2(50, 3)));

            menu.addBoton(new BotonTexto("opciones", TbotonUp, TbotonDown,
                new Vector2((this.Window.ClientBounds.Height - anchoBoton) / 2, 100),
                           new Vector2(anchoBoton, 60), "Options", fuente, new Vector2(25, 3)));

			menu.addBoton(new BotonTexto("howto", TbotonUp, TbotonDown,
				new Vector2((this.Window.ClientBounds.Height - anchoBoton) / 2, 170),
				new Vector2(anchoBoton, 60), "How To", fuente, new Vector2(25, 3)));

            menu.addBoton(new BotonTexto("creditos", TbotonUp, TbotonDown,
                new Vector2((this.Window.ClientBounds.Height - anchoBoton) / 2, 240),
                           new Vector2(anchoBoton, 60), "Credits", fuente, new Vector2(25, 3)));
            //***MENU OPCIONES***
            opciones.Pulsado += opciones_Pulsado;
            // Option buttons are 50 pixels wider and sit 150 pixels left of the main menu's x.
            // drawopciones prints each current value at x 430 on the same rows.
            opciones.addBoton(new BotonTexto("multiplayer", TbotonUp, TbotonDown,
                new Vector2((this.Window.ClientBounds.Height - anchoBoton) / 2 - 150, 80),
                           new Vector2(anchoBoton+50, 60), "Multiplayer", fuente, new Vector2(5, 3)));

			opciones.addBoton(new BotonTexto("goles", TbotonUp, TbotonDown,
				new Vector2((this.Window.ClientBounds.Height - anchoBoton) / 2 - 150, 150),
				new Vector2(anchoBoton+50, 60), "Goals", fuente, new Vector2(60, 3)));

			opciones.addBoton(new BotonTexto("porteria", TbotonUp, TbotonDown,
				new Vector2((this.Window.ClientBounds.Height - anchoBoton) / 2 - 150, 220),
				new Vector2(anchoBoton+50, 60), "Size", fuente, new Vector2(60, 3)));

			opciones.addBoton(new BotonTexto("back", TbotonUp, TbotonDown,
				new Vector2((this.Window.ClientBounds.Height - anchoBoton) / 2 - 150, 290),
				new Vector2(anchoBoton+50, 60), "Back", fuente, new Vector2(60, 3)));
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                if (estado == MENU)
                    Exit();
                else
                {
                    // Back from any other screen returns to the menu. A won match is replaced by a
                    // fresh Juego; an unfinished one is kept, so Start resumes it.
                    estado = MENU;
                    if (juego.ganador != 0)
                    {
                        juego = new Juego(this);
                    }
                }

            // Only screens with their own update method are dispatched here; MENU and OPCIONES
            // have no case.
            switch (estado)
            {
                case JUEGO:
                    juego.update();
                    break;
                case CREDITOS:
                    creditos.update();
                    break;
                case HOWTO:
                    howto.update();
                    break;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            
            // The pitch image is drawn first in every state, so each screen paints over it.
            GraphicsDevice.Clear(Color.Green);
            spriteBatch.Begin();
            spriteBatch.Draw(campofutbol, Vector2.Zero, Color.White);

            spriteBatch.End();
            switch (estado)
            {
                case JUEGO: 
                    juego.draw(spriteBatch);
                    break;

                case CREDITOS:
                    creditos.draw(spriteBatch);
                    break;

                case HOWTO:
                    howto.draw(spriteBatch);
                    break;

                case OPCIONES:
                    drawopciones(spriteBatch);
                    break;
            }
            
            spriteBatch.Begin();
            // The goals are drawn last, over every screen, as 30-pixel-wide bars centred
            // vertically on y 240. With porteria at 150, each spans y 165 to 315. The right goal
            // at x 770 is mirrored.
            spriteBatch.Draw(porteria, new Rectangle(0, 240 - Juego.porteria / 2, 30,
                Juego.porteria ), null, Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
            spriteBatch.Draw(porteria, new Rectangle(770, 240 - Juego.porteria / 2, 30,
                Juego.porteria), null, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            spriteBatch.End();
            base.Draw(gameTime);
        }

        /// <summary>
        /// Maps a main-menu button name to the next screen; unknown names are ignored.
        /// </summary>
        void menu_Pulsado(string s)
        {
            //acciones según nombre del boton en el código de el.
            switch (s)    
            {
                case "start":
                    iniciaNuevoJuego();
                    break;
                case "creditos":
                    //creditos 
                    estado = CREDITOS;
                    break;
                case "howto":
                    estado = HOWTO;
                    break;

                case "opciones":
                    estado = OPCIONES;
                    break;
            }
        }

        /// <summary>
        /// Each change is written to the settings at once. Juego.iniciavariables rereads them at
        /// every reset, so without this write the change would be lost after the next goal.
        /// </summary>
        public void opciones_Pulsado(string s)
        {
            switch (s)
            {
                case "back":
                    estado = MENU;
                    break;

                case "multiplayer":
                    multiplayer = !multiplayer;
					datos ["multiplayer"] = multiplayer;
                    break;

				case "goles":
					// Cycles goals per match through 1 to 10: 5 becomes 6, and 10 becomes 0 and
					// then 1.
					juego.golesporpartido %= 10;
					juego.golesporpartido++;
					datos ["goles"] = juego.golesporpartido;
					break;

				case "porteria":
					// Cycles the size index through 1, 2, 3 and maps it to a goal height in
					// pixels, using the same table as Juego.iniciavariables.
					Juego.nporteria %= 3;
					Juego.nporteria++;
					datos ["porteria"] = Juego.nporteria;
					switch(Juego.nporteria)
					{
						case 1: Juego.porteria = 100; break;
						case 2: Juego.porteria = 150; break;
						case 3: Juego.porteria = 200; break;
					}
					break;
			}
    
        }

        /// <summary>
        /// Only switches the screen; the existing Juego carries on with its score and positions.
        /// </summary>
        public void iniciaNuevoJuego()
        {            
            estado = JUEGO;
        }

        public void drawopciones(SpriteBatch spriteBatch)
        {
            // Labels the goal size index; a value outside 1 to 3 shows "undefined".
            string tam = "undefined";
            switch (Juego.nporteria)
            {
                case 1:
                    tam = "small"; break;
                case 2:
                    tam = "medium"; break;
                case 3:
                    tam = "BIG"; break;
            }
                spriteBatch.Begin();
            spriteBatch.DrawString(fuente, (multiplayer)?"2 players":"1 player", 
                new Vector2(430,85), Color.Black);
            spriteBatch.DrawString(fuente, juego.golesporpartido.ToString(),
                new Vector2(430, 155), Color.Black);

            spriteBatch.DrawString(fuente, tam,
                new Vector2(430, 225), Color.Black);
            
            spriteBatch.End();
        }

    }
}
