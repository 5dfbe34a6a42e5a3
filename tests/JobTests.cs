/*
 * Drives the real game through Partida one frame at a time, with the fingers and the Back key set
 * by each test, and checks the menus, options, shooting, collisions, goals, pause, the Back key
 * and saving. Most tests open a fresh game with Partida.Nueva, which writes the settings first,
 * and dispose of it at the end. The match's non-public state is read by reflection through
 * Partida.Campo. Game1.estado, Juego.porteria and Juego.gol are static and so shared between
 * tests, which is why Partida turns off parallel runs and the edge test sets and clears them
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace FutbolChapas
{
    public class JobTests
    {
        /// <summary>
        /// The values these tests expect in the match's own estado field: planning shots, then caps
        /// moving.
        /// </summary>
        const int PLANIFICAR = 0, ACCION = 1;

        // fingers away from every button and cap
        static Vector2[] Dedos(int n)
        {
            return Enumerable.Range(0, n).Select(i => new Vector2(600 + 20 * i, 440)).ToArray();
        }

        /// <summary>
        /// The match's phase is a non-public field of Juego, apart from the static Game1.estado
        /// that picks the screen.
        /// </summary>
        static int Estado(Partida p) { return Partida.Campo<int>(p.juego, "estado"); }
        static bool Pausa(Partida p) { return Partida.Campo<bool>(p.juego, "pausa"); }
        static int[] Puntuacion(Partida p) { return Partida.Campo<int[]>(p.juego, "puntuacion"); }

        // the ball put just inside the left goal mouth, heading in, while the blue caps shoot away
        static void GolRojo(Partida p)
        {
            // The ball is the only piece with dueno 0, the blue caps have 1 and the red ones 2.
            Chapa balon = p.chapas.Single(c => c.dueno == 0);
            balon.posicion = new Vector2(30, 180);
            balon.velocidad = new Vector2(-10, 0);
            // Dragging each blue cap by (10, 0) finishes the blue plan, so the match moves on to
            // movement and the next two frames carry the ball into the mouth.
            p.Tira(1, new Vector2(10, 0));
            p.Frame();
            p.Frame();
        }

        [Fact]
        public void Start_ShowsTheMenuButtons()
        {
            using (Partida p = Partida.Nueva())
            {
                Assert.Equal(Game1.MENU, Game1.estado);
                // Picks the Menu component whose own miestado is MENU.
                Menu menu = p.Components.OfType<Menu>().Single(m => Partida.Campo<int>(m, "miestado") == Game1.MENU);
                Assert.Equal(new[] { "start", "opciones", "howto", "creditos" },
                    Partida.Campo<List<BotonTexto>>(menu, "botones").Select(b => b.nombre));
                // The default porteria setting of 2, written by Nueva, gives a goal mouth 150
                // wide.
                Assert.Equal(150, Juego.porteria);
            }
        }

        [Fact]
        public void StartAMatch_ThreeCapsASideAndTheBall()
        {
            using (Partida p = Partida.Nueva())
            {
                // A tap at (240, 60) hits the start button; options, how-to and credits sit below
                // it at y 130, 200 and 270.
                p.Pulsa(240, 60);
                Assert.Equal(Game1.JUEGO, Game1.estado);
                Assert.Equal(new[] { 60f, 60, 60 }, p.chapas.Where(c => c.dueno == 1).Select(c => c.posicion.X));
                Assert.Equal(new[] { 740f, 740, 740 }, p.chapas.Where(c => c.dueno == 2).Select(c => c.posicion.X));
                Assert.Equal(new Vector2(400, 240), p.chapas.Single(c => c.dueno == 0).posicion);
                Assert.Equal(new[] { 0, 0 }, Puntuacion(p));
            }
        }

        [Fact]
        public void AimAndShoot_OnePlayer_TheComputerAimsAtTheBall()
        {
            using (Partida p = Partida.Nueva())
            {
                p.Pulsa(240, 60);
                List<Chapa> azules = p.chapas.Where(c => c.dueno == 1).ToList();
                p.Frame(azules[0].posicion);
                p.Frame(azules[0].posicion + new Vector2(100, 50));
                // While a team is still planning, the drag offset is stored raw as the cap's
                // velocity.
                Assert.Equal(new Vector2(100, 50), azules[0].velocidad);
                p.Frame();
                p.Arrastra(azules[1], azules[1].posicion + new Vector2(100, 0));
                Assert.Equal(PLANIFICAR, Estado(p));
                p.Arrastra(azules[2], azules[2].posicion + new Vector2(100, 0));

                Assert.Equal(ACCION, Estado(p));
                // Once the third cap is set, the stored offsets are scaled down: a drag of (100,
                // 50) becomes (20, 10), a fifth.
                Assert.Equal(new Vector2(20, 10), azules[0].velocidad);
                Vector2 balon = p.chapas.Single(c => c.dueno == 0).posicion;
                foreach (Chapa roja in p.chapas.Where(c => c.dueno == 2))
                {
                    Vector2 direccion = Vector2.Normalize(balon - roja.posicion);
                    // In one-player mode each red cap is sent straight at the ball at speed 60.
                    Assert.True(Vector2.Distance(direccion * 60, roja.velocidad) < 0.01f);
                }
            }
        }

        [Fact]
        public void TwoPlayers_RedAimsAfterBlue()
        {
            using (Partida p = Partida.Nueva(multiplayer: true))
            {
                p.Pulsa(240, 60);
                p.Tira(1, new Vector2(100, 0));
                // With two players, finishing blue's plan only hands the turn to red, and the red
                // caps keep zero velocity until they are dragged.
                Assert.Equal(PLANIFICAR, Estado(p));
                Assert.All(p.chapas.Where(c => c.dueno == 2), c => Assert.Equal(Vector2.Zero, c.velocidad));
                p.Tira(2, new Vector2(-50, 0));
                Assert.Equal(ACCION, Estado(p));
                // Red's drag of (-50, 0) scales by the same fifth to (-10, 0).
                Assert.All(p.chapas.Where(c => c.dueno == 2), c => Assert.Equal(new Vector2(-10, 0), c.velocidad));
            }
        }

        [Fact]
        public void Movement_CapsHitEachOtherAndStop_ThenPlayerOnePlans()
        {
            using (Partida p = Partida.Nueva())
            {
                p.Pulsa(240, 60);
                List<Chapa> chapas = p.chapas;
                List<Chapa> azules = chapas.Where(c => c.dueno == 1).ToList();
                p.Arrastra(azules[0], azules[0].posicion + new Vector2(0, 150));   // at the middle cap
                p.Arrastra(azules[1], azules[1].posicion + new Vector2(10, 0));
                p.Arrastra(azules[2], azules[2].posicion + new Vector2(10, 0));
                // Cap 0 starts with velocity (0, 30) toward cap 1; a positive Y velocity on cap 1
                // shows it was pushed down by the hit.
                bool golpeada = false;
                // Bounded at 200 frames so that a match that never settles fails the assertions
                // instead of hanging.
                for (int i = 0; i < 200 && Estado(p) == ACCION; i++)
                {
                    p.Frame();
                    golpeada |= azules[1].velocidad.Y > 0;
                }
                Assert.True(golpeada);
                Assert.Equal(PLANIFICAR, Estado(p));
                // The same list is kept after movement: the caps are not rebuilt when the turn
                // ends.
                Assert.Same(chapas, p.chapas);
                Assert.All(chapas, c => Assert.Equal(Vector2.Zero, c.velocidad));
                // The ball has been moved off the centre spot by the collisions.
                Assert.NotEqual(new Vector2(400, 240), chapas.Single(c => c.dueno == 0).posicion);
                p.Arrastra(azules[2], azules[2].posicion + new Vector2(10, 0));
                // After the movement the turn is back with blue, and a new drag is stored raw
                // again.
                Assert.Equal(new Vector2(10, 0), azules[2].velocidad);
            }
        }

        [Theory]
        [InlineData(0, 20, 240, -10, 0, 2)]     // the ball into the left goal mouth: red scores
        [InlineData(0, 780, 240, 10, 0, 1)]     // into the right one: blue scores
        [InlineData(0, 20, 100, -10, 0, 0)]     // the left edge outside the mouth
        [InlineData(1, 30, 240, -10, 0, 0)]     // a cap is no ball
        [InlineData(0, 400, 20, 0, -10, 0)]     // the top edge
        [InlineData(1, 400, 450, 0, 10, 0)]     // the bottom edge
        public void Edges_BounceAndOnlyTheBallInTheMouthScores(int dueno, float x, float y, float vx, float vy, int gol)
        {
            // Set directly because porteria and gol are static and may hold values left by other
            // tests.
            Juego.porteria = 150;
            Juego.gol = 0;
            // A bare Chapa with null arguments, updated on its own, with no game around it.
            Chapa chapa = new Chapa(new Vector2(x, y), null, Color.White, dueno, null);
            chapa.velocidad = new Vector2(vx, vy);
            chapa.update();
            // gol holds the team that scored: 2 when the ball crosses the left edge inside the
            // mouth, 1 for the right edge, 0 otherwise.
            Assert.Equal(gol, Juego.gol);
            // A negative dot product with the starting velocity shows the piece bounced back,
            // whether or not it scored.
            Assert.True(Vector2.Dot(chapa.velocidad, new Vector2(vx, vy)) < 0);
            // Cleared so that a goal does not remain visible to the next test.
            Juego.gol = 0;
        }

        [Fact]
        public void Friction_SlowsACapUntilItStops()
        {
            Chapa chapa = new Chapa(new Vector2(400, 240), null, Color.White, 1, null);
            chapa.velocidad = new Vector2(30, 0);
            // Starting at speed 30, the speed must fall on every update and reach exactly zero in
            // fewer than 20 updates.
            for (int i = 0; chapa.velocidad != Vector2.Zero; i++)
            {
                float antes = chapa.velocidad.Length();
                chapa.update();
                Assert.True(chapa.velocidad.Length() < antes);
                Assert.True(i < 20);
            }
        }

        [Fact]
        public void Goal_ScoresAndPutsThePiecesBack()
        {
            using (Partida p = Partida.Nueva())
            {
                p.Pulsa(240, 60);
                GolRojo(p);
                // The score lists blue first, so a red goal gives { 0, 1 }.
                Assert.Equal(new[] { 0, 1 }, Puntuacion(p));
                Assert.Equal(new Vector2(400, 240), p.chapas.Single(c => c.dueno == 0).posicion);
                Assert.Equal(0, p.juego.ganador);
                // After a goal the ball goes back to the centre and the game returns to planning
                // without naming a winner.
                Assert.Equal(PLANIFICAR, Estado(p));
            }
        }

        [Fact]
        public void Winning_AtTheSetGoals_ThenTwoFingersStartAgain()
        {
            using (Partida p = Partida.Nueva(goles: 2))
            {
                p.Pulsa(240, 60);
                GolRojo(p);
                Assert.Equal(0, p.juego.ganador);
                GolRojo(p);
                // With goles set to 2, the second red goal ends the match: ganador is 2 and the
                // game pauses.
                Assert.Equal(2, p.juego.ganador);
                Assert.True(Pausa(p));
                // Two fingers on a finished match start a new one, with no winner and the score
                // back to zero.
                p.Frame(Dedos(2));
                Assert.Equal(0, p.juego.ganador);
                Assert.False(Pausa(p));
                Assert.Equal(new[] { 0, 0 }, Puntuacion(p));
            }
        }

        [Fact]
        public void Pause_ThreeFingersPauseTwoResumeFourLeave()
        {
            using (Partida p = Partida.Nueva())
            {
                p.Pulsa(240, 60);
                p.Tira(1, new Vector2(100, 0));
                Chapa chapa = p.chapas[0];
                Vector2 donde = chapa.posicion;
                // The cap's position is read before the three-finger frame and must be unchanged
                // after the frame that follows it.
                p.Frame(Dedos(3));
                p.Frame();
                Assert.True(Pausa(p));
                Assert.Equal(donde, chapa.posicion);
                p.Frame(Dedos(2));
                p.Frame();
                Assert.False(Pausa(p));
                Assert.NotEqual(donde, chapa.posicion);
                // Four fingers leave for the menu only while the game is paused, so three fingers
                // come first.
                p.Frame(Dedos(3));
                p.Frame(Dedos(4));
                Assert.Equal(Game1.MENU, Game1.estado);
            }
        }

        [Fact]
        public void Options_StepAndWrapRound_AndLastIntoTheNextRun()
        {
            using (Partida p = Partida.Nueva())
            {
                p.Pulsa(240, 130);
                Assert.Equal(Game1.OPCIONES, Game1.estado);
                // Each tap at (100, 110) toggles multiplayer; the third tap leaves it on for the
                // next run.
                p.Pulsa(100, 110);
                Assert.True(p.multiplayer);
                p.Pulsa(100, 110);
                Assert.False(p.multiplayer);
                p.Pulsa(100, 110);
                List<int> goles = new List<int>();
                List<int> porterias = new List<int>();
                for (int i = 0; i < 6; i++)
                {
                    p.Pulsa(100, 180);
                    goles.Add(p.juego.golesporpartido);
                }
                for (int i = 0; i < 4; i++)
                {
                    p.Pulsa(100, 250);
                    porterias.Add(Juego.porteria);
                }
                // Goals per match step 6 through 10 from the default 5, then wrap around to 1.
                Assert.Equal(new[] { 6, 7, 8, 9, 10, 1 }, goles);
                // From setting 2 (width 150), the goal-mouth steps give 3 (200), wrap to 1 (100),
                // then 2 (150) and 3 (200).
                Assert.Equal(new[] { 200, 100, 150, 200 }, porterias);
                // The tap at (100, 320) returns to the menu.
                p.Pulsa(100, 320);
                Assert.Equal(Game1.MENU, Game1.estado);
            }
            // Abre opens a second game without rewriting the settings, so it must read back what
            // the options screen saved.
            using (Partida p = Partida.Abre())
            {
                Assert.True(p.multiplayer);
                Assert.Equal(1, p.juego.golesporpartido);
                Assert.Equal(3, Juego.nporteria);
                Assert.Equal(200, Juego.porteria);
            }
        }

        [Theory]
        [InlineData(200, Game1.HOWTO)]
        [InlineData(270, Game1.CREDITOS)]
        public void HowToAndCredits_ThreeFingersGoBackToTheMenu(int y, int pantalla)
        {
            using (Partida p = Partida.Nueva())
            {
                p.Pulsa(240, y);
                Assert.Equal(pantalla, Game1.estado);
                // Two fingers are ignored on these screens; three are needed to go back.
                p.Frame(Dedos(2));
                Assert.Equal(pantalla, Game1.estado);
                p.Frame(Dedos(3));
                Assert.Equal(Game1.MENU, Game1.estado);
            }
        }

        [Fact]
        public void BackKey_ToTheMenu_ThenExits()
        {
            using (Partida p = Partida.Nueva())
            {
                bool salio = false;
                p.Exiting += (s, e) => salio = true;
                p.Pulsa(240, 60);
                Juego juego = p.juego;
                p.Back();
                Assert.Equal(Game1.MENU, Game1.estado);
                // Back from the options screen also lands on the menu.
                p.Pulsa(240, 130);
                p.Back();
                Assert.Equal(Game1.MENU, Game1.estado);
                p.Pulsa(240, 60);
                // Starting again after Back resumes the same unfinished match.
                Assert.Same(juego, p.juego);
                juego.ganador = 1;
                // A match with a winner is not kept: going back from it and starting again gives a
                // new Juego.
                p.Back();
                Assert.NotSame(juego, p.juego);
                Assert.False(salio);
                // Back on the menu closes the game, which raises Exiting.
                p.Back();
                Assert.True(salio);
            }
        }

        [Fact]
        public void Deactivated_WritesTheMatchAndTheOptions()
        {
            using (Partida p = Partida.Nueva())
            {
                p.Pulsa(240, 60);
                p.juego.golesporpartido = 9;
                Juego.nporteria = 3;
                p.multiplayer = true;
                p.Desactiva();
                Assert.True((bool)p.datos["desactivado"]);
                Assert.Same(p.juego, p.datos["partida"]);
                Assert.Equal(9, p.datos["goles"]);
                // The saved porteria is the mouth setting (3), not its width.
                Assert.Equal(3, p.datos["porteria"]);
                Assert.True((bool)p.datos["multiplayer"]);
            }
        }
    }
}
