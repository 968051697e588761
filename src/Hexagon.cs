/*
 * Enemy that moves diagonally at a constant speed scaled by elapsed time and bounces off the
 * screen edges. The scalar velocity is the speed, and the Velocity vector holds its signed
 * components. Edge checks and block collisions set a component to plus or minus that speed. A
 * "blue" color raises the speed, and GetRadius and GetCenter give size-dependent geometry for
 * collision code.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    class Hexagon : Enemy
    {
        private float radius = 54;
        private Vector2 position;
        public Vector2 Velocity;
        /// <summary>
        /// Speed in pixels per second; each Velocity component is set to plus or minus this value.
        /// </summary>
        public float velocity=100f;
        private float backupVelocityX;
        private float backupVelocityY;
        public string color="red";

        public Hexagon(Texture2D texture, Vector2 position, int rows,
            int columns, int origin, int destination, int framesperSec,
            bool loopAnimation)
            : base(texture, position, rows,
            columns, origin, destination, framesperSec,
            loopAnimation)
        {
            // Starts moving down and right at 100 px/s on each axis.
            Velocity = new Vector2(velocity, velocity);
        }

        public override void Move(TimeSpan elapsedGameTime)
        {
            // The else-if chain handles only the first edge that matches. A hexagon at both the
            // left wall and the roof has its vertical bounce put off until it is clear of the
            // wall.
            if (spritePos.X <= Constants.LEFT_SCREEN) 
            {
                Velocity.X = this.velocity;
            }
            else
                if (spritePos.X + Width >= Constants.RIGHT_SCREEN) 
                {
                    Velocity.X = -velocity;
                }
                else
                    if (spritePos.Y <= Constants.ROOF_SCREEN) 
                    {
                        Velocity.Y = this.velocity;
                    }
                    else
                        if (spritePos.Y + Height >= Constants.GROUND_SCREEN) 
                        {
                            Velocity.Y = -velocity;
                        }
            // Time-scaled: at about 0.0167 s per frame, 100 px/s moves about 1.67 px per axis.
            spritePos += Velocity * (float)elapsedGameTime.TotalSeconds;
        }

        /// <summary>
        /// Sets the components directly; the next edge or block collision replaces them with plus
        /// or minus velocity.
        /// </summary>
        public override void SetVelocity(float vX, float vY)
        {
            Velocity.X = vX;
            Velocity.Y = vY;
        }
        public override void CollisionLevelRectangle(string str)
        {
            // "left" sends it left, "right" right, "top" up and "down" down, each at the current
            // speed.
            if (str.Equals("left"))
            {
                Velocity.X = -velocity;
            }
            else
                if (str.Equals("right"))
                {
                    Velocity.X = velocity;
                }
                else
                    if (str.Equals("top"))
                    {
                        Velocity.Y = -velocity;
                    }
                    else
                        if (str.Equals("down"))
                        {
                            Velocity.Y = velocity;
                        }

        }


        public override void SetColor(string str)
        {
            if(str.Equals("blue")){
                this.color="blue";
                // Only the scalar speed changes, so Velocity keeps its old components until the
                // next edge or collision sets them.
                this.velocity = 115f;
            }
        }
        public float TextureDivisor()
        {
            if (size == Size.big) return 1f;
            else
                if (size == Size.medium) return 2f;
                else
                    if (size == Size.small) return 4f;

            return 6f;

        }
        /// <summary>
        /// Same scaling as Circle: 54, 27, 13.5 and 9 from big to tiny.
        /// </summary>
        public float GetRadius()
        {
            if (size == Size.big) return this.radius;
            else
                if (size == Size.medium) return this.radius / 2;
                else
                    if (size == Size.small) return this.radius / 4;
            return this.radius / 6;
        }
        public Vector2 GetCenter()
        {
            // Uses integer Width / 2, so a big hexagon's center is 64 px from its corner, while
            // its radius is 54.
            Vector2 center = new Vector2(spritePos.X + Width / 2, spritePos.Y + Height / 2);
            return center; 
        }

        public override void SetPause(bool _pause)
        {
            pause = _pause;
        }

        public override void CreateCollisionFigure()
        {
           
        }
    }
}
