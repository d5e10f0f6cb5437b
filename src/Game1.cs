/*
 * Runs a touch game where the player steers a lifeguard to catch swimmers rising from the bottom
 * of the screen before they reach the ocean rectangle at the top. After a splash phase, each
 * Update spawns swimmers on a shrinking interval and moves the player toward the last touch.
 * EnemyHandler then moves the swimmers, scores catches and counts escapes. When EnemyHandler
 * reports game over, a new high score goes to isolated storage and about four seconds later the
 * round resets in place. Draw paints the floor, swimmers and player, then either the splash text
 * or the score display.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System.IO.IsolatedStorage;

using LifeGuard.GameClasses;

namespace LifeGuard
{
    public class Game1 : Game
    {
        #region Variables
        #region Variables - Graphics
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;

        private Player player;
        private EnemyHandler enemyHandler;
        /// <summary>
        /// Splash length in seconds, compared against total game time in both Update and Draw so
        /// the two agree on when the splash ends.
        /// </summary>
        private int splashTimer = 5;

        /// <summary>
        /// Milliseconds accumulated since the last swimmer was spawned, not a score.
        /// </summary>
        private int scoreTimer = 0;
        /// <summary>
        /// Amount taken off the 1000 ms spawn interval; it grows by 20 per spawn and is capped at
        /// 600.
        /// </summary>
        private int scoreTimerAdjust = 0;

        private Texture2D floor;
        private SpriteFont font;
        private SpriteFont bigFont;
        #endregion

        #region Variables - Util
        private bool unTouched = true;
        /// <summary>
        /// Persistent key-value settings, read for "highScore" in Initialize and written when a
        /// round ends with a better score.
        /// </summary>
        IsolatedStorageSettings store = IsolatedStorageSettings.ApplicationSettings;
        private int highScore;
        /// <summary>
        /// Seconds the game-over text stays up before the round resets.
        /// </summary>
        private int GOTextLinger = 4;
        /// <summary>
        /// Game-over reset deadline in seconds; 0 means no game-over has been handled yet.
        /// </summary>
        private int GOTextTimeout = 0;
        #endregion
        #endregion

        #region Constructors
        public Game1()
        {
            this.graphics = new GraphicsDeviceManager(this);
            this.Content.RootDirectory = "Content";

            // 333333 ticks of 100 ns is about 33.3 ms, so Update runs about 30 times a second.
            TargetElapsedTime = TimeSpan.FromTicks(333333);
            InactiveSleepTime = TimeSpan.FromSeconds(1);

            player = new Player(this);
            enemyHandler = new EnemyHandler(this);
        }
        #endregion

        #region Methods - Initialization, Loading content, GameOver check, Unloading
        protected override void Initialize()
        {
            try
            {
                // On the first run the key is absent and the lookup throws, so the catch below
                // starts the high score at 0.
                highScore = Convert.ToInt32(store["highScore"]);
            }
            catch (Exception)
            {
                highScore = 0;
            }
            enemyHandler.Initialize();
            // Player.Initialize loads the player texture here, before LoadContent runs.
            player.Initialize();

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            player.LoadContent();

            font = Content.Load<SpriteFont>("SpriteFont1");
            bigFont = Content.Load<SpriteFont>("SpriteFont2");
            floor = Content.Load<Texture2D>("floor");
        }

        private bool GameOver()
        {
            return enemyHandler.GameOver;
        }

        protected override void UnloadContent()
        {
            
        }
        #endregion

        protected override void Update(GameTime gameTime)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                this.Exit();
            }

            // The splash lasts the first 5 seconds of the total time or until the first touch. No
            // swimmers spawn meanwhile.
            if (gameTime.TotalGameTime.TotalSeconds < splashTimer && unTouched)
            {
                if (TouchPanel.GetState().Count > 0) { unTouched = false; }
            }
            else
            {
                // Spawn interval worked through: the first swimmer comes after 1000 ms, the next
                // after 980 ms, then 960 ms. After 30 spawns the cap holds the interval at 400 ms.
                this.scoreTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (this.scoreTimer >= (1000 - this.scoreTimerAdjust))
                {
                    this.scoreTimer = 0;
                    this.scoreTimerAdjust += 20;
                    if (this.scoreTimerAdjust > 600)
                    {
                        this.scoreTimerAdjust = 600;
                    }
                    enemyHandler.AddEnemy();
                }
                TouchCollection touchState = TouchPanel.GetState();

                // With several touches, the last one in the collection sets the target.
                foreach (TouchLocation tl in touchState)
                {
                    // Subtracting 32 centres the 64 by 64 box that EnemyHandler uses for catches
                    // on the finger.
                    player.Target = new Vector2(tl.Position.X - 32, tl.Position.Y - 32);
                }

                // The handler receives a copy of the player position from before this frame's
                // move.
                enemyHandler.Update(gameTime, player.Position);
                player.Update(gameTime);

                if (this.GameOver())
                {
                    // Runs once per game over because GOTextTimeout becomes nonzero. A later frame
                    // with the same flag skips the high-score save.
                    if (this.GOTextTimeout == 0)
                    {
                        // The deadline is a 1-60 second value, matched to Seconds modulo 60, so it
                        // wraps around (57 s plus 4 becomes 1) and never hits the zero above.
                        this.GOTextTimeout = gameTime.TotalGameTime.Seconds + this.GOTextLinger;
                        if (this.GOTextTimeout > 60) { this.GOTextTimeout -= 60; }
                        if (this.highScore < enemyHandler.Score)
                        {
                            this.highScore = enemyHandler.Score;
                            store["highScore"] = highScore;
                        }
                    }
                    // A deadline of 60 gives 0 here, which matches Seconds 0 of the next minute.
                    if (this.GOTextTimeout % 60 == gameTime.TotalGameTime.Seconds)
                    {
                        // Clear also resets the handler's game-over flag, which ends the game-over
                        // branch and the game-over text on the next frame.
                        enemyHandler.Clear();
                        enemyHandler.Score = 0;
                        enemyHandler.Lives = 5;
                        // Puts the spawn interval back to 1000 ms. Spawning itself never paused
                        // during game over.
                        scoreTimerAdjust = 0;
                        GOTextTimeout = 0;
                    }
                }
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            #region SpriteBatch
            spriteBatch.Begin();
            // Draw order sets layering: floor first, then swimmers, then the player on top, then
            // the text.
            spriteBatch.Draw(floor, new Vector2(), Color.White);
            enemyHandler.Draw(gameTime, spriteBatch, font);
            player.Draw(gameTime, spriteBatch);

            // Uses the same test as Update, so the splash text shows exactly while spawning is
            // held back.
            if (gameTime.TotalGameTime.TotalSeconds < splashTimer && unTouched)
            {
                spriteBatch.DrawString(
                    bigFont, "Oh no!", new Vector2(280, 110), Color.Red);
                spriteBatch.DrawString(
                    bigFont, "Sharks in the water!", new Vector2(110, 170), Color.Black);
                spriteBatch.DrawString(
                    bigFont, "Lifeguard!", new Vector2(245, 230), Color.Red);
                spriteBatch.DrawString(
                    bigFont, "Stop the swimmers!", new Vector2(130, 290), Color.Black);

            }
            else
            {
                #region Game Hud
                spriteBatch.DrawString(
                    font, "Highscore: " + highScore, new Vector2(445, 0), Color.LightBlue);
                spriteBatch.DrawString(
                    font, "Score: " + enemyHandler.Score, new Vector2(60, 0), Color.LightBlue);
                spriteBatch.DrawString(
                    font, "Lives: " + enemyHandler.Lives, new Vector2(250, 35), Color.LightCoral);
                #endregion

                #region Displaying Game Over text when game over
                // GOTextTimeout is set in the same Update that first sees game over, so the text
                // appears from the next Draw until the reset.
                if (GameOver() && GOTextTimeout > 0)
                {
                    spriteBatch.DrawString(
                        bigFont, "5 dead already!?", new Vector2(170, 170), Color.Black);
                    spriteBatch.DrawString(
                        bigFont, "You're FIRED!", new Vector2(210, 230), Color.Red);
                }
                #endregion
            }
            
            spriteBatch.End();
            #endregion

            base.Draw(gameTime);
        }


    }
}
