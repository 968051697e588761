/*
 * Drives a pickup that drops 1.2 units per update until its bottom reaches the ground line. It
 * then counts seconds on the ground, tints red at 9 seconds and flags itself expired after 10.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    //Coffee or Shield class
    public class Item : TiledSprite
    {
        public string type;
        public bool timeExpired;

        //Constructor: item is active and visible
        public Item(Texture2D _texture, Vector2 _position, int rows, int columns) : base(_texture, rows, columns, _position)
        {
            Active = true;
            Visible = true;
        }
        public bool falling = true;

        private float elapsed = 0;

        public void Update(GameTime gameTime)
        {
            // The fall moves a fixed amount on each call rather than per second.
            if (falling && Position.Y + frameHeight < Constants.GROUND_SCREEN) Position.Y += 1.2f;
            if (Position.Y + frameHeight >= Constants.GROUND_SCREEN)
            {
                falling = false;
            }

            if (!falling && !timeExpired)
            {
                elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (elapsed >= 9)
                {
                    color = Color.Red;
                }
                if (elapsed > 10)
                {
                    timeExpired = true;
                    // Once timeExpired is set, the timing block above stops running.
                    elapsed = 0;
                }
            }

            // Only the collision rectangle's Y follows the fall; X is not touched here.
            rectangle.Y = (int)Position.Y;
        }
    }
}
