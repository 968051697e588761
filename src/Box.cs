/*
 * Enemy that bounces straight up and down. It falls at velocityDown until its bottom passes the
 * ground line, then rises at velocityUp until it is back above the Y where it was created, then
 * falls again. Speeds are pixels per second, scaled by the frame's elapsed time. RectangleBox
 * mirrors its position and size for collision checks, and a "pink" color makes it faster both
 * ways.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    class Box :Enemy
    {
        public enum Direction
        {
            up,
            down
        }
        /// <summary>
        /// Pixels per second; Move multiplies them by the elapsed seconds, so at about 0.0167 s per
        /// frame the box rises about 1.67 px per frame and falls about 3.33 px.
        /// </summary>
        float velocityUp = 100f;
        float velocityDown = 200f;
        /// <summary>
        /// Top of the bounce, taken from the constructor's position; rising stops once the box goes
        /// above it.
        /// </summary>
        public float initPositionY;
        private float backupVelocityX;
        private float backupVelocityY;
        public string color = "blue";
        public Rectangle RectangleBox;
        public Direction direction;

        public Box(Texture2D texture, Vector2 position, int rows,
            int columns, int origin, int destination, int framesperSec,
            bool loopAnimation)
            : base(texture, position, rows,
            columns, origin, destination, framesperSec,
            loopAnimation) 
        {
            this.initPositionY = position.Y;
            // Starts with zero size; SetRectangleBox, SetRectangle or GetRectangle copy in Width
            // and Height after ApplySize has set them.
            RectangleBox = new Rectangle((int)position.X, (int)position.Y, 0, 0);
            direction = Direction.down;
        }

        public override void Move(TimeSpan elapsedGameTime)
        {
            // Checked before moving, so a box that has sunk past the ground turns upward in the
            // same call.
            if (spritePos.Y + Height> Constants.GROUND_SCREEN)
            {
                direction = Direction.up;
            }
            if (direction == Direction.up)
            {
                spritePos.Y += -velocityUp * (float)elapsedGameTime.TotalSeconds;
            }
            else
                if (direction == Direction.down)
                {
                    spritePos.Y += velocityDown * (float)elapsedGameTime.TotalSeconds;
                }
            // Checked after moving, so the box can overshoot its start height by one frame's step
            // before turning down.
            if (spritePos.Y < this.initPositionY)
            {
                direction = Direction.down;
            }    
            RectangleBox.Y = (int)spritePos.Y;
        }

        /// <summary>
        /// Ignores its arguments; box speeds change only through SetColor.
        /// </summary>
        public override void SetVelocity(float pX, float pY)
        {
           
        }

        public override void SetPause(bool _pause)
        {
            if (_pause) pause = true;
            else pause = false;
        }

        public override void SetColor(string str)
        {
            this.color = str;
            // Only "pink" changes the speeds, to 125 up and 225 down; any other string just
            // records the color.
            if (str.Equals("pink"))
            {
                velocityUp = 125;
                velocityDown = 225;
            }

        }

        public void SetRectangleBox()
        {
            RectangleBox.Width = Width;
            RectangleBox.Height = Height;
        }

        public float TextureDivisor()
        {
            // Big, medium and small give 1, 2 and 4; tiny falls through to 6.
            if (size == Size.big) return 1f;
            else
                if (size == Size.medium) return 2f;
                else
                    if (size == Size.small) return 4f;

            return 6f;

        }

        /// <summary>
        /// Refreshes all four fields from the current position and size before returning, so the
        /// result is current even if Move only updated Y.
        /// </summary>
        public Rectangle GetRectangle()
        {
           RectangleBox.X=(int)this.spritePos.X;
           RectangleBox.Y = (int)this.spritePos.Y;
           RectangleBox.Height = Height;
           RectangleBox.Width = Width;
           return this.RectangleBox;
        }

        public void SetRectangle()
        {
            this.RectangleBox.X = (int)this.spritePos.X;
            this.RectangleBox.Y = (int)this.spritePos.Y;
            this.RectangleBox.Height = Height;
            this.RectangleBox.Width = Width;
        }

        /// <summary>
        /// "top" sends the box up and "down" sends it down; any other string leaves the direction
        /// as it is.
        /// </summary>
        public override void CollisionLevelRectangle(string str)
        {
            if (str.Equals("top"))
            {
                direction = Direction.up; 
            }
            else
                if (str.Equals("down"))
                {
                    direction = Direction.down; 
                }
        }

        public override void CreateCollisionFigure()
        {
        }

        public Vector2 GetCenter()
        {
            // Width / 2 is integer division, so a tiny box of 22 adds 11 and a big one of 128 adds
            // 64.
            Vector2 center = new Vector2(spritePos.X + Width / 2, spritePos.Y + Height / 2);
            return center;
        }
    }
}
