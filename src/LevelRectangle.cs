/*
 * A level platform sprite with two collision boxes fixed at construction: roof, a one-unit strip
 * along the top edge, and rectangle, the full width by height body. SetColor stores a color
 * string, which Player.Move compares with "red", and tints the sprite. Size turns a pixel size
 * into a scale against a 96 by 16 base and swaps the axes when Rotation is nonzero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Geometry_Pang
{
    //Rectangle of level for collisions
    class LevelRectangle : AnimatedSprite
    {
        private bool breakable;
        public string item;
        public string color;
        public Rectangle roof, rectangle;

        //Constructor
        public LevelRectangle(Texture2D texture, Vector2 position, int width, int height, int rows, int columns, int origin, int destination, int framesperSec, bool loopAnimation) : base(texture, position, rows, columns, origin, destination, framesperSec, loopAnimation)
        {
            roof = new Rectangle((int)position.X, (int)position.Y, width, 1);
            rectangle = new Rectangle((int)position.X, (int)position.Y, width, height);

            item = "";
        }

        //Setting color of rectangle
        public void SetColor(string _color)
        {
            color = _color;

            // Any other color string still replaces color but keeps the current ColorSprite.
            if (color.Equals("yellow")) ColorSprite = Color.Yellow;
            else if (color.Equals("red")) ColorSprite = Color.Red;
            else if (color.Equals("blue")) ColorSprite = Color.Blue;
        }

        //Setting size
        public void Size(int width, int height)
        {
            // Size(192, 32) gives a 2 by 2 scale when unrotated; rotated, it gives 12 by about
            // 0.33. Only the drawn scale changes, and roof and rectangle keep their constructor
            // sizes.
            if (Rotation == 0)
            {
                Scale.X = width / 96f;
                Scale.Y = height / 16f;
            }
            else
            {
                Scale.X = width / 16f;
                Scale.Y = height / 96f;
            }
        }

        //Drawing up with other display parameters
        public override void Draw(SpriteBatch spriteBatch, Vector2 ratio)
        {
            RatioResize = ratio;

            // Position and scale are both multiplied by ratio so they grow together. Rotation is
            // passed as 0, so Rotation is never applied when drawing.
            spriteBatch.Draw(
                           texture,
                           spritePos * RatioResize,
                           animationRectangles[currentFrame],
                           ColorSprite,
                           0.0f,
                           originVector,
                           Scale * RatioResize,
                           SpriteEffects.None,
                           0.0f);
        }
    }
}
