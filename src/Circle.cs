/*
 * Enemy that bounces in arcs. Each Move steps a fixed horizontal amount and adds gravity to the
 * vertical speed. The steps are per call, not scaled by time. It turns around at the side walls,
 * has its upward speed cancelled at the roof, and leaps again at the ground with a size-dependent
 * jump. isShooting is raised on the single call where the arc passes its top, and Shoot reports
 * that for every size but tiny. Colors set through SetColor change gravity and speed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    public class Circle:Enemy
    {
        public enum Direction
        {
            left,
            right
        }
        /// <summary>
        /// Radius for a big circle; GetRadius divides it for the smaller sizes.
        /// </summary>
        private float radius = 54;
        /// <summary>
        /// Move advances this copy, not spritePos, and hands it to SetPosition each call.
        /// </summary>
        private Vector2 position;
        public string color;
        /// <summary>
        /// Added to the vertical speed once per Move call, so the arc depends on frame rate, not on
        /// elapsed time.
        /// </summary>
        private float gravity=0.1f;
        public Vector2 velocity;
        public Direction direction;
        public Shot shot;
        public bool isShooting;

        public Circle(Texture2D texture, Vector2 position, int rows,
            int columns, int origin, int destination, int framesperSec,
            bool loopAnimation)
            : base(texture, position, rows,
            columns, origin, destination, framesperSec,
            loopAnimation) 
        {
            this.velocity = new Vector2(1f, 1.3f);
            this.direction = Direction.right;
            this.color = "zombie";
            this.position = position;
        }

        /// <summary>
        /// elapsedGameTime is not used; every step below is per call.
        /// </summary>
        public override void Move(TimeSpan elapsedGameTime)
        {
            if (direction == Direction.left)
            {
                position.X -= velocity.X;
            }
            else
            {
                position.X += velocity.X;
            }

            // Kept so the apex check below can compare the speed before and after gravity is
            // added.
            float oldVelocityY = velocity.Y;
            position.Y += velocity.Y;
            velocity.Y += gravity;
            SetPosition(position);

       
            // True only on the call where the vertical speed goes from negative to zero or
            // positive, which is the top of the arc. After a big Jump to -8 with gravity 0.1, that
            // comes about 80 calls later.
            if ( (oldVelocityY < 0) && velocity.Y >=0)
            {
               isShooting=true;
            }
            else
            {
                isShooting=false;
            }
            // The walls are checked after the move, so the circle can pass a wall by up to one
            // step before it turns around.
            if (position.X <= Constants.LEFT_SCREEN) 
            {
                direction = Direction.right;
            }
            if (position.X + Width >= Constants.RIGHT_SCREEN) 
            {
                direction = Direction.left;
            }
            // At the roof any upward speed is replaced by one gravity step, so the circle starts
            // falling at once.
            if (position.Y <= Constants.ROOF_SCREEN)
            {
                velocity.Y = 0f;
                velocity.Y += gravity;
            }
            // Jump sets a negative speed, so the next Move carries the circle up off the ground.
            if (position.Y + Height >= Constants.GROUND_SCREEN) 
            {
                Jump();
            }
        }
        
        private void MoveHorizontall(TimeSpan elapsedGameTime)
        {
            
        }

        public bool Shoot()
        {
            // Compares the enemySize string, so ApplySize must have been called first; a tiny
            // circle never shoots.
            if (isShooting == true && !this.enemySize.Equals("tiny"))
            {
                return true;
            }
            return false;
        }
        public void Jump()
        {

            // Jump speeds are -8 for big, -6 for medium, -5 for small and -4.5 for any other size,
            // so bigger circles bounce higher.
            if (size == Size.medium)
             {
                 velocity.Y = -6.0f;
             }
             else if (size == Size.big)
             {
                 velocity.Y = -8.0f;
             }
             else if (size == Size.small)
             {
                 velocity.Y = -5.0f;
             }
             else
             {
                 velocity.Y = -4.5f;
             } 
                     
        }
        /// <summary>
        /// Half of each Jump speed: -4, -3, -2.5 and -2.25, for a smaller hop.
        /// </summary>
        public void JumpExplode()
        {

            if (size == Size.medium)
            {
                velocity.Y = -3f;
            }
            else if (size == Size.big)
            {
                velocity.Y = -4f;
            }
            else if (size == Size.small)
            {
                velocity.Y = -2.5f;
            }
            else
            {
                velocity.Y = -2.25f;
            }
        }
        
        /// <summary>
        /// With radius 54: big 54, medium 27, small 13.5 and tiny 9.
        /// </summary>
        public float GetRadius()
        {
            if(size==Size.big) return this.radius;
        	else
            if(size==Size.medium) return this.radius/2;
        	else
            if(size==Size.small) return this.radius/4;	
            return this.radius/6;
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
        public Vector2 GetCenter()
        {
            // Offsets by the radius, not by Width / 2, so a big circle's center is 54 px from its
            // corner, not 64.
            Vector2 center = new Vector2(spritePos.X + this.GetRadius(), spritePos.Y + this.GetRadius());
            return center; 
        }

        public override void SetPause(bool _pause)
        {
            pause = _pause;
        }

        /// <summary>
        /// "left" and "right" set the horizontal direction, "top" makes the circle jump off a
        /// block's top, and "down" replaces its vertical speed with one gravity step so it falls
        /// after hitting a block from below.
        /// </summary>
        public override void CollisionLevelRectangle(string str)
        {
            if (str.Equals("left"))
            {
                direction = Direction.left; 
            }
            else
                if (str.Equals("right"))
                {
                    direction = Direction.right; 
                }
                else
                    if (str.Equals("top"))
                    {
                        Jump();
                    }
                    else
                        if (str.Equals("down"))
                        {
                            velocity.Y = 0f;
                            velocity.Y += gravity;
                        }
        }

        public override void SetColor(string str)
        {
            this.color = str;
            // Replacing velocity wholesale also resets the current vertical speed, so a color
            // change mid-arc restarts the vertical motion. Frankenstein gets the weakest gravity,
            // 0.08, with a starting downward speed of 2.8.
            if (str.Equals("radioactive") || str.Equals("dracula"))
            {
                this.gravity = 0.09f;
                this.velocity = new Vector2(1.3f, 1.6f);
            }
                else
                    if (str.Equals("frankenstein"))
                    {
                        this.gravity = 0.08f;
                        this.velocity = new Vector2(1.3f, 2.8f);
                    }
        }

        public override void CreateCollisionFigure()
        {
        }

        public override void SetVelocity(float pX, float pY)
        {
        }
    }
}
