/*
 * Models one swimmer. It starts at a random x at y 485 and moves up at a random speed chosen when
 * it is constructed, until its handler calls Stop. The points it is worth come from that speed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LifeGuard.GameClasses
{
    public class Enemy : DrawableGameComponent
    {
        #region Constructors
        public Enemy(Game game): base(game)
        {
            Random r = new Random();

            position = new Vector2(r.Next(0, 750), 485);
            // Next(2, 15) returns 2 to 14, so speed is 0.02 to 0.14 pixels per millisecond. For
            // example, 7 gives speed 0.07 and worth 7.
            speed = r.Next(2, 15) / 100.0f;
            worth = Convert.ToInt32(speed * 100.0f);

            LoadContent();
        }
        #endregion

        #region Variables
        Texture2D texture;
        Vector2 position;

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        public int worth;
        float speed;
        #endregion

        #region Methods
        public void Initialize()
        {
            base.Initialize();
        }

        public void LoadContent()
        {
            Random r = new Random();
            // Picks one of the textures swimmer1 to swimmer4, since Next(1, 5) excludes 5.
            texture = Game.Content.Load<Texture2D>("swimmer" + r.Next(1, 5));
            base.LoadContent();
        }

        /// <summary>
        /// Freezes the swimmer and moves it far below its start row so later collision tests miss
        /// it. It stays in its handler's list.
        /// </summary>
        public void Stop()
        {
            speed = 0;
            position.Y = 1000;
        }
        #endregion

        #region GameComponent methods
        public override void Update(GameTime gameTime)
        {
            // Y decreases, so the swimmer moves up. At 0.07 px/ms and a 33 ms frame that is about
            // 2.3 pixels per frame.
            position.Y -= gameTime.ElapsedGameTime.Milliseconds * speed;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, Color.White);
            base.Draw(gameTime);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, SpriteFont font)
        {
            // Puts a "P:" label 20 pixels left of the sprite and then draws the sprite.
            spriteBatch.DrawString(font, "P:", new Vector2(position.X - 20, position.Y), Color.Red);
            Draw(gameTime, spriteBatch);
        }
        #endregion

    }
}
