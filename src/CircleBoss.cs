/*
 * Boss version of the bouncing circle. It has a fixed radius of 85, gravity of 0.13 and a jump
 * speed of -8. Each Move reads spritePos, steps it per call without time scaling, and writes it
 * back. The life bars are kept 10 px above the boss's top-left corner. Hit removes 3 life points
 * and marks the boss destroyed once they run out.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    public class CircleBoss : Boss
    {
        enum Direction
        {
            left,
            right
        }
        private float radius = 85;
        private Vector2 position;
        private float gravity=0.13f;

        private Vector2 velocity;
        private Direction direction;

        public CircleBoss(Texture2D texture, Texture2D textureRedBossLifeBar, Texture2D textureYellowBossLifeBar, Vector2 position, int rows, int columns, int origin, int destination, int framesperSec, bool loopAnimation)
            : base(texture,textureRedBossLifeBar,textureYellowBossLifeBar, position, rows, columns, origin, destination, framesperSec, loopAnimation)
        {
            // 196 points at 3 per Hit means 65 hits leave 1 point, and the 66th hit goes to -2, is
            // clamped to 0 and destroys the boss.
            this.livePoints = 196;
            this.velocity = new Vector2(1.6f, 2.1f);
            direction = Direction.right;
            // Only a placeholder; Move reloads it from spritePos at the start of every call.
            this.position = new Vector2(0, 0);
        }

        public override void Move(TimeSpan elapsedGameTime)
        {
            this.position = new Vector2(spritePos.X, spritePos.Y);
            if (direction == Direction.left)
            {
                position.X -= velocity.X;
            }
            else
            {
                position.X += velocity.X;
            }
            position.Y += velocity.Y;
            velocity.Y = velocity.Y + gravity;
            spritePos = this.position;
           
            if (spritePos.X <= Constants.LEFT_SCREEN) 
            {
                direction = Direction.right;
            }
            if (spritePos.X + Width >= Constants.RIGHT_SCREEN) 
            {
                direction = Direction.left;
            }
            // At the roof the vertical speed becomes 0.7 plus one gravity step, 0.83, so the boss
            // is pushed down rather than only stopped.
            if (spritePos.Y <= Constants.ROOF_SCREEN)
            {
                velocity.Y = 0.7f;
                velocity.Y += gravity;
            }

            if (spritePos.Y + Height >= Constants.GROUND_SCREEN) 
            {
                Jump();
            }
            // Both bars follow the boss 10 px above it; their widths are not changed here.
            redLiveBar.X =(int) this.position.X;
            redLiveBar.Y = (int)this.position.Y - 10;

            yellowLiveBar.X = (int)this.position.X;
            yellowLiveBar.Y = (int)this.position.Y - 10;
        }

        internal void Jump()
        {
           velocity.Y=-8.0f;       
        }
        
        public float GetRadius()
        {
            return this.radius;
        }
       
        public override void Hit()
        {
            this.livePoints -= 3;
            if (this.livePoints <= 0)
            {
                this.livePoints = 0;
                this.destroyed = true;
            }
        }
        
        public bool IsDestroyed()
        {
            return this.destroyed;
        }
        /// <summary>
        /// Sets the flag directly, so passing false can clear a destroyed state without restoring
        /// life points.
        /// </summary>
        public void Destroyed(bool _destroyed)
        {
            this.destroyed = _destroyed;
        }
    }
}
