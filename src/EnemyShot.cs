/*
 * Enemy projectile that moves down 1.5 px on every unpaused update. Once other code clears
 * falling, the shot counts elapsed seconds, turns red after 9 and becomes inactive after more than
 * 10. Init re-arms a shot at a new position. GetCollisionRectangle builds its hitbox from Position
 * and Scale.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    public class EnemyShot : TiledSprite
    {
        public String type;
        private String size;
        private Rectangle collisionRectangle;
        private bool pause;
        public bool falling=true;
        private float elapsed;
        public bool timeExpired;
        public EnemyShot(Texture2D _texture, Vector2 _position, int rows, int columns)
            : base(_texture, rows, columns, _position)
        {
            this.Active = true;
            this.Visible = true;
            this.collisionRectangle = Rectangle.Empty;
        }

        public void Update(GameTime gameTime)
        {
            if (!pause)
            {
                // Runs whenever unpaused, whether or not falling is set; the falling flag only
                // controls the timer below.
                Position.Y += 1.5f;
               
                // The timer runs only once falling is false and timeExpired is false.
                if (!falling && !timeExpired)
                {
                    elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (elapsed >= 9)
                    {
                        this.color=Color.Red;
                    }
                    // elapsed is reset so a reused shot starts its countdown from zero.
                    if (elapsed > 10)
                    {
                        this.Active = false;
                        elapsed = 0;
                    }
                }
                rectangle.Y = (int)this.Position.Y;
            }
        }

        public void SetPause(bool value)
        {
            pause = value;
        }

        public void Init(Vector2 _position)
        {
            // Makes the shot active and white again, but leaves falling as it is.
            this.Position = _position;
            this.rectangle.X = (int)this.Position.X;
            this.rectangle.Y = (int)this.Position.Y;
            this.Active = true;
            this.color = Color.White;
        }

        public Rectangle GetCollisionRectangle()
        {
            // A 33 by 37 box set 7 px in from the corner, all scaled. At Scale 1 and Position
            // (100, 200) it is (107, 207, 33, 37).
            collisionRectangle.Width = (int)(33f*this.Scale);
            collisionRectangle.Height = (int)(37f * this.Scale);
            collisionRectangle.X = (int)(Position.X + 7*this.Scale);
            collisionRectangle.Y = (int)(Position.Y + 7*this.Scale);
           
            return collisionRectangle;
        }

        /// <summary>
        /// Only "big" sets up the rectangle; "medium" and "small" just record the name, and other
        /// strings change nothing.
        /// </summary>
        public void ApplySize(String _size)
        {
            if (_size.Equals("big"))
            {
                rectangle.X = (int)(Position.X + 3f);
                rectangle.Y = (int)(Position.Y + 7f);
                rectangle.Width = 23;
                rectangle.Height = 44;
                size = "big";
            }
            else
                if (_size.Equals("medium"))
                {
                    size = "medium";
                }
                else
                    if (_size.Equals("small"))
                    {
                        size = "small";
                    }
        }
    }
}
