/*
 * Base class for the regular enemies. Update animates and then calls the subclass's Move, but only
 * while the enemy is not paused. ApplySize turns a size name into pixel dimensions, the Size enum,
 * a matching string and a scale relative to a 128 px frame. Subclasses supply movement, colors,
 * velocity and their reaction to level rectangles.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    public abstract class Enemy : AnimatedSprite
    {
        public enum Size
        {
            tiny,
            small,
            medium,
            big
        }
        
        public Size size;
        /// <summary>
        /// Holds the same size as the enum, as text; Circle.Shoot compares against it.
        /// </summary>
        public string enemySize { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public bool destroyed = false; 

        /// <summary>
        /// Starts false, so enemies move from their first update, unlike bosses, which start
        /// paused.
        /// </summary>
        protected bool pause=false;
        private Rectangle rectangle;
        public Enemy(Texture2D texture, Vector2 position, int rows,
            int columns, int origin, int destination, int framesperSec,
            bool loopAnimation)
            : base(texture, position, rows, columns, origin, destination, framesperSec, loopAnimation) 
        { 
        
        }
        public abstract void SetColor(string color);
        
        /// <summary>
        /// The animation advances before Move, and neither runs while paused.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (!pause)
            {
                base.Update(gameTime);
                Move(gameTime.ElapsedGameTime);
            }
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 ratio)
        {
            base.Draw(spriteBatch, ratio);
        }


        /// <summary>
        /// Any string other than "big", "medium" or "small", including a misspelling, gives a tiny
        /// enemy.
        /// </summary>
        public void ApplySize(string _size)
        {
            if (_size.Equals("big"))
            {
                this.Height = 128;
                this.Width = 128;
                this.size = Size.big;
                this.enemySize = "big";
            }
            else 
                if (_size.Equals("medium"))
                {
                    this.Height = 64;
                    this.Width = 64;
                    this.size = Size.medium;
                    this.enemySize = "medium";
                }
                else 
                    if (_size.Equals("small"))
                    {
                        this.Height = 32;
                        this.Width = 32;
                        this.size = Size.small;
                        this.enemySize = "small";
                    }
                    else
                {
                        this.Height = 22;
                        this.Width = 22;
                        this.size = Size.tiny;
                        this.enemySize = "tiny";
                    }
            // Medium gives 64 / 128 = 0.5 and tiny gives 22 / 128 = 0.171875.
            this.Scale.X= ((float)this.Width)/128;
            this.Scale.Y = ((float)this.Height) / 128;
        }

        public abstract void Move(TimeSpan elapsedGameTime);
        public abstract void SetVelocity(float pX,float pY);
        public abstract void SetPause(bool _pause);
        public abstract void CreateCollisionFigure();
        public abstract void CollisionLevelRectangle(String str);
        
    }
}
