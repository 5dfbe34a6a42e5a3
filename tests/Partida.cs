// The real Game1, stepped frame by frame, with the fingers and the Back key a test gives in place of the phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Microsoft.Xna.Framework.Input.Touch
{
    /// <summary>
    /// Reports exactly the fingers the test set, each with its array index as id, in the Moved
    /// state.
    /// </summary>
    public static class TouchPanel
    {
        public static Vector2[] dedos = new Vector2[0];

        public static TouchCollection GetState()
        {
            return new TouchCollection(dedos.Select((p, i) => new TouchLocation(i, TouchLocationState.Moved, p)).ToArray());
        }
    }
}

namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        /// <summary>
        /// Read on every frame, so Back sets it for one frame only.
        /// </summary>
        public static bool back;

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return back ? new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.Back) : GamePadState.Default;
        }
    }
}

namespace FutbolChapas
{
    class Partida : Game1
    {
        static Partida()
        {
            // the tests' settings stay away from the user's own
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "FutbolChapas.Tests"));
        }

        /// <summary>
        /// Each setting is written to the store before the game starts, so the game reads them at
        /// start-up; the defaults give five goals and a mouth 150 wide.
        /// </summary>
        public static Partida Nueva(bool multiplayer = false, int goles = 5, int porteria = 2)
        {
            IsolatedStorageSettings ajustes = IsolatedStorageSettings.ApplicationSettings;
            ajustes["multiplayer"] = multiplayer;
            ajustes["goles"] = goles;
            ajustes["porteria"] = porteria;
            return Abre();
        }

        // a new run with the settings as they are
        public static Partida Abre()
        {
            Partida partida = new Partida();
            // Turned off so that each RunOneFrame runs one Update whatever the wall-clock time.
            partida.IsFixedTimeStep = false;
            // The first frame, with no fingers, starts the game, so Game1.estado is already set
            // when the test begins.
            partida.Frame();
            return partida;
        }

        public Juego juego { get { return Campo<Juego>(this, "juego"); } }
        public List<Chapa> chapas { get { return Campo<List<Chapa>>(juego, "chapas"); } }

        public static T Campo<T>(object o, string nombre)
        {
            // GetField on a derived type does not find private fields declared in a base class, so
            // the search climbs from the runtime type up through its bases.
            for (Type t = o.GetType(); ; t = t.BaseType)
            {
                FieldInfo campo = t.GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance);
                if (campo != null) return (T)campo.GetValue(o);
            }
        }

        public void Frame(params Vector2[] dedos)
        {
            // The fingers stay set until the next Frame call; a call with no arguments means no
            // finger is down.
            TouchPanel.dedos = dedos;
            RunOneFrame();
        }

        public void Pulsa(int x, int y)
        {
            // One frame with a finger down, then one with none, as a tap.
            Frame(new Vector2(x, y));
            Frame();
        }

        public void Arrastra(Chapa chapa, Vector2 hasta)
        {
            // The finger goes down on the cap, moves to the target and then lifts, each step in
            // its own frame.
            Frame(chapa.posicion);
            Frame(hasta);
            Frame();
        }

        // each cap of the team in turn, dragged by the same offset
        public void Tira(int dueno, Vector2 desplazamiento)
        {
            // Copied with ToList, so the drags' frames cannot change the list being walked.
            foreach (Chapa c in chapas.Where(c => c.dueno == dueno).ToList())
                Arrastra(c, c.posicion + desplazamiento);
        }

        public void Back()
        {
            GamePad.back = true;
            Frame();
            GamePad.back = false;
        }

        public void Desactiva()
        {
            // Calls the game's deactivation handler directly, as if the app had lost focus.
            OnDeactivated(this, EventArgs.Empty);
        }
    }
}
