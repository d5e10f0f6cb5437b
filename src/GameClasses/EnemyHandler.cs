/*
 * Owns the active swimmers and the round's scoring state. Game1 adds swimmers through AddEnemy and
 * resets the round through Clear, Score and Lives. Each Update moves every swimmer and tests its
 * 32 by 32 box against the player's 64 by 64 box and the ocean rectangle. A swimmer is either
 * caught for points or counted as an escape, and is then stopped. Swimmers leave the list only
 * through Clear.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LifeGuard.GameClasses
{
    public class EnemyHandler : DrawableGameComponent
    {
        #region Variables
        List<Enemy> enemies = new List<Enemy>();

        /// <summary>
        /// Covers y from -100 to 50, so a swimmer starting at 485 escapes once its top is above 50.
        /// At 0.07 px/ms, that 435-pixel climb takes about 6.2 seconds.
        /// </summary>
        Rectangle ocean = new Rectangle(-100, -100, 1500, 150);

        #region Variables - Scoring
        private int score;
        public int Score 
        { 
            get {return score;}
            set { score = value; }
        }
        /// <summary>
        /// Five escapes end the round. Game1 restores this to 5 on reset.
        /// </summary>
        private int lives = 5;
        public int Lives
        {
            get { return lives; }
            set { lives = value; }
        }
        private bool gameOver = false;
        public bool GameOver
        {
            get { return gameOver; }
            set { gameOver = value; }
        }
        #endregion

        #endregion

        #region Constructors
        public EnemyHandler(Game game) : base(game)
        {

        }
        #endregion

        #region Methods
        public void AddEnemy()
        {
            enemies.Add(new Enemy(Game));
        }
        public override void Initialize()
        {
            base.Initialize();
        }

        public void Clear()
        {
            gameOver = false;
            enemies.Clear();
        }
        #endregion

        #region GameComponent methods
        public void Update(GameTime gameTime, Vector2 playerpos)
        {
            foreach (Enemy e in enemies)
            {
                e.Update(gameTime);
                Rectangle playerBounds = new Rectangle((int)playerpos.X, (int)playerpos.Y, 64, 64);
                Rectangle enemyBounds = new Rectangle((int)e.Position.X, (int)e.Position.Y, 32, 32);
                // During game over, catches score nothing and a touching swimmer falls through to
                // the escape test.
                if (playerBounds.Intersects(enemyBounds) && !gameOver)
                {
                    score += e.worth;
                    // Stop parks the swimmer at y 1000, so it never meets the water later; the
                    // else below keeps the escape test from also firing for it this frame.
                    e.Stop();
                }
                else if (ocean.Intersects(enemyBounds))
                {
                    e.Stop();
                    // The floor at 0 means escapes during game over leave lives at 0 while
                    // gameOver stays true.
                    if (lives > 0)
                    {
                        lives--; 
                    }
                    if (lives == 0)
                    {
                            gameOver = true;
                    }
                }

            }
            base.Update(gameTime);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, SpriteFont font)
        {
            foreach (Enemy e in enemies)
            {
                // The font argument is not passed on, so swimmers are drawn as plain sprites
                // without their label.
                e.Draw(gameTime, spriteBatch);
            }
            base.Draw(gameTime);
        }
        #endregion


    }
}
