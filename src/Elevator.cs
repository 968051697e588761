/*
 * Holds an elevator sprite with a direction string, a destiny_y value and a roof rectangle. The
 * constructor builds the roof once from the starting position and the texture size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    //For representing elevators
    class Elevator : Sprite
    {
        public string direction = "";

        private Rectangle rectangle;

        public float destiny_y;

        public Rectangle roof;

        //Constructor: direction and roof rectangle are assigned
        public Elevator(Vector2 _position, Texture2D _texture, string _direction) : base(_position, _texture)
        {
            direction = _direction;
            // The roof is set only here, so moving the sprite later leaves it at the spawn spot.
            roof = new Rectangle((int)_position.X, (int)Position.Y, _texture.Width, _texture.Height);
        }
    }
}
