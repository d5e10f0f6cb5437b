/*
 * Moves the lifeguard sprite toward a target point set from touch input. It steps each axis
 * separately at a fixed speed and snaps to the target once within 5 pixels. The target cannot go
 * above y 65, which keeps the player below the ocean rectangle that ends at y 50.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LifeGuard.GameClasses
{
    public class Player : DrawableGameComponent
    {
        #region Constructors
        public Player(Game game)
            : base(game)
        {
            // The start position equals the target, so the player stays still until the first
            // touch.
            position.X = 350;
            position.Y = 65;
            target.X = 350;
            target.Y = 65;
        }
        #endregion

        #region Variables
        Texture2D texture;
        Vector2 position;
        Vector2 target;

        public Vector2 Target
        {
            get { return target; }
            set { target = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        #endregion

        #region Methods
        public override void Initialize()
        {
            // The texture is loaded here rather than in LoadContent, so Initialize must run before
            // Draw.
            texture = Game.Content.Load<Texture2D>("player");
            base.Initialize();
        }
        public void LoadContent()
        {
            base.LoadContent();
        }
        #endregion

        #region GameComponent methods
        public override void Update(GameTime gameTime)
        {
            // The clamp is on the target rather than the position, so the player cannot be pulled
            // higher than y 65.
            if (target.Y < 65)
            {
                target.Y = 65;
            }
            // At 0.3 px/ms the player moves about 10 pixels per 33 ms frame. Closing 150 pixels
            // takes about 500 ms, and a small overshoot lands inside the 5-pixel band, which snaps
            // to the target on the next frame.
            if (position.X < target.X - 5)
            {
                position.X += gameTime.ElapsedGameTime.Milliseconds * 0.3f;
            }
            else if (position.X > target.X + 5)
            {
                position.X -= gameTime.ElapsedGameTime.Milliseconds * 0.3f;
            }
            else
            {
                position.X = target.X;
            }

            // Each axis moves at full speed on its own, so diagonal moves are faster than straight
            // ones.
            if (position.Y < target.Y - 5)
            {
                position.Y += gameTime.ElapsedGameTime.Milliseconds * 0.3f;
            }
            else if (position.Y > target.Y + 5)
            {
                position.Y -= gameTime.ElapsedGameTime.Milliseconds * 0.3f;
            }
            else
            {
                position.Y = target.Y;
            }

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
        #endregion

    }
}
