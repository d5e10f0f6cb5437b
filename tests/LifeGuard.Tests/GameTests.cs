/*
 * Drives Game1 through TestGame. Each test starts a game that has already run one frame, then
 * reaches its private player, enemyHandler, enemy list and high score by reflection through Field.
 * Time moves either through Step, which advances the test clock and calls Update, or through
 * direct calls to Player.Update and EnemyHandler.Update. The assertions pin down the lifeguard's
 * speed and limits, the swimmer spawn schedule, scoring, lives, game over and restart, and the
 * high score kept in IsolatedStorageSettings. Tests that use the store share its single
 * ApplicationSettings instance and its file.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using LifeGuard.GameClasses;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using static LifeGuard.Tests.TestGame;

namespace LifeGuard.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Default GameTime, with zero total and zero elapsed time, for handler updates that check
        /// positions without letting time pass.
        /// </summary>
        private static readonly GameTime Still = new GameTime();
        /// <summary>
        /// A lifeguard position that none of the swimmers these tests place can touch, so nothing
        /// is caught.
        /// </summary>
        private static readonly Vector2 FarAway = new Vector2(600, 300);

        private static EnemyHandler Handler(TestGame game)
        {
            return (EnemyHandler)Field(game, "enemyHandler");
        }

        private static List<Enemy> Enemies(TestGame game)
        {
            return (List<Enemy>)Field(Handler(game), "enemies");
        }

        /// <summary>
        /// AddEnemy creates the swimmer with its own worth, the test takes it as the list's last
        /// item, and then only its position is overridden.
        /// </summary>
        private static Enemy AddEnemyAt(TestGame game, float x, float y)
        {
            Handler(game).AddEnemy();
            Enemy enemy = Enemies(game).Last();
            enemy.Position = new Vector2(x, y);
            return enemy;
        }

        [Fact]
        public void StartLoadsTheFontsAndAllArt()
        {
            // The first frame runs Initialize, LoadContent and Draw of the splash.
            using (TestGame game = Start())
            {
                // The test has no assert: it fails only if Start or one of these loads throws.
                for (int i = 1; i <= 4; i++)
                {
                    game.Content.Load<Texture2D>("swimmer" + i);
                }
            }
        }

        [Fact]
        public void LifeguardGlidesSnapsAndStaysBelowTheWater()
        {
            using (TestGame game = Start())
            {
                Player player = (Player)Field(game, "player");
                // 33 ms frames: at the 0.3 px per ms the asserts use, the lifeguard moves 9.9 px
                // per frame.
                GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(33));
                player.Target = new Vector2(400, 0);
                player.Update(frame);
                // The expected values show the lifeguard starting at x 350, y 65, and the target's
                // y of 0 raised to 65.
                Assert.Equal(new Vector2(350 + 33 * 0.3f, 65), player.Position);
                Assert.Equal(65, player.Target.Y);
                // After the first frame 40.1 px remain to x 400. Four frames would cover only 39.6
                // px and five would cover 49.5 px, so the assert expects the fifth frame to stop
                // exactly on the target.
                for (int i = 0; i < 5; i++)
                {
                    player.Update(frame);
                }
                Assert.Equal(new Vector2(400, 65), player.Position);

                // The diagonal move is expected to shift each axis by the full 9.9 px, not by 9.9
                // px split along the diagonal.
                player.Target = new Vector2(300, 200);
                player.Update(frame);
                Assert.Equal(new Vector2(400 - 33 * 0.3f, 65 + 33 * 0.3f), player.Position);
            }
        }

        [Fact]
        public void SwimmersComeOnlyAfterTheSplashWithAShrinkingGap()
        {
            using (TestGame game = Start())
            {
                // With this many lives, swimmers that escape during the long run never end the
                // game.
                Handler(game).Lives = 1000;
                for (int i = 0; i < 5; i++)
                {
                    game.Step(999);
                }
                Assert.Empty(Enemies(game));

                List<int> gaps = new List<int>();
                int sinceLast = 0;
                // Gaps are measured to the nearest 20 ms step, and the 2000-step cap ends the loop
                // if spawning stops.
                for (int i = 0; i < 2000 && gaps.Count < 33; i++)
                {
                    game.Step(20);
                    sinceLast += 20;
                    if (Enemies(game).Count > gaps.Count)
                    {
                        gaps.Add(sinceLast);
                        sinceLast = 0;
                        // A new swimmer starts at y 485 and rises worth / 100 px a ms.
                        Enemy newest = Enemies(game).Last();
                        // The new swimmer has already risen for one 20 ms step, so a worth of 10
                        // is expected at y 483.
                        Assert.Equal(485 - 20 * (newest.worth / 100.0f), newest.Position.Y, 3);
                    }
                }
                // The expected gaps are 1000, 980, … ms, falling 20 ms per swimmer down to 400 ms
                // at the 31st gap and staying there for the 32nd and 33rd.
                Assert.Equal(Enumerable.Range(0, 33).Select(k => 1000 - 20 * Math.Min(k, 30)), gaps);
            }
        }

        [Fact]
        public void CatchScoresTheWorthOnceAndNothingAfterGameOver()
        {
            using (TestGame game = Start())
            {
                EnemyHandler handler = Handler(game);
                // This swimmer touches the lifeguard and the water strip at once.
                Enemy caught = AddEnemyAt(game, 40, 40);
                handler.Update(Still, new Vector2(10, 20));
                // The catch adds the worth to the zero score, sends the swimmer to y 1000 and
                // costs no life, even though the swimmer also touched the strip.
                Assert.InRange(caught.worth, 2, 14);
                Assert.Equal(caught.worth, handler.Score);
                Assert.Equal(1000, caught.Position.Y);
                Assert.Equal(5, handler.Lives);

                handler.GameOver = true;
                // This swimmer has the same 30 px and 20 px offsets from the lifeguard as the
                // first one, but with GameOver set it scores nothing.
                AddEnemyAt(game, 40, 200);
                handler.Update(Still, new Vector2(10, 180));
                Assert.Equal(caught.worth, handler.Score);
            }
        }

        [Fact]
        public void EscapesCostALifeEachDownToZeroAndEndTheGame()
        {
            using (TestGame game = Start())
            {
                EnemyHandler handler = Handler(game);
                // A box that starts at y 50 is still out of the water strip.
                AddEnemyAt(game, 100, 50);
                handler.Update(Still, FarAway);
                Assert.Equal(5, handler.Lives);

                // Lives are expected to go 4, 3, 2, 1, 0 and then stay 0, and GameOver turns true
                // from i = 4 on. Since each update costs only one life, swimmers that escaped
                // earlier are not counted again.
                for (int i = 0; i < 6; i++)
                {
                    AddEnemyAt(game, 100, 49);
                    handler.Update(Still, FarAway);
                    Assert.Equal(Math.Max(4 - i, 0), handler.Lives);
                    Assert.Equal(i >= 4, handler.GameOver);
                }
            }
        }

        [Fact]
        public void GameOverSavesABeatenHighScoreAndRestartsFourSecondsLater()
        {
            IsolatedStorageSettings store = IsolatedStorageSettings.ApplicationSettings;
            using (TestGame game = Start())
            {
                EnemyHandler handler = Handler(game);
                int best = (int)Field(game, "highScore") + 10;
                // Game over comes at 6.01 s, after the 4995 ms in which the spawn test sees no
                // swimmer.
                game.Now = TimeSpan.FromSeconds(6);
                handler.Score = best;
                handler.Lives = 1;
                AddEnemyAt(game, 100, 0);
                game.Step(10);
                Assert.True(handler.GameOver);
                // Convert.ToInt32 accepts the value both as a stored number and as a string read
                // back from the settings file.
                Assert.Equal(best, Convert.ToInt32(store["highScore"]));

                // Seven steps reach 9.51 s, 3.5 s after the game over, and the game still shows
                // it. The eighth step reaches 4 s and resets the game.
                for (int i = 0; i < 7; i++)
                {
                    game.Step(500);
                }
                Assert.Equal(0, handler.Lives);
                game.Step(500);
                Assert.Empty(Enemies(game));
                Assert.Equal(0, handler.Score);
                Assert.Equal(5, handler.Lives);
                Assert.False(handler.GameOver);
                Assert.Equal(0, Field(game, "scoreTimerAdjust"));

                // A game over below the best leaves the saved high score alone.
                handler.Score = best - 1;
                handler.Lives = 1;
                AddEnemyAt(game, 100, 0);
                game.Step(10);
                Assert.True(handler.GameOver);
                Assert.Equal(best, Convert.ToInt32(store["highScore"]));
            }
        }

        [Fact]
        public void InitializeReadsTheSavedHighScoreOrZero()
        {
            IsolatedStorageSettings store = IsolatedStorageSettings.ApplicationSettings;
            ((Dictionary<string, object>)Field(store, "values")).Remove("highScore");
            // Because ApplicationSettings reads the file only once per process, removing the key
            // from its dictionary is enough for a game started afterwards.
            using (TestGame game = Start())
            {
                Assert.Equal(0, Field(game, "highScore"));
            }
            store["highScore"] = 42;
            using (TestGame game = Start())
            {
                Assert.Equal(42, Field(game, "highScore"));
            }
        }
    }
}
